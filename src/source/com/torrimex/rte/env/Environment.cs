/*
 * Supplies the GUI layer with environment settings. Nearly every query is forwarded to
 * RTEmanager.CoreExecutor on each call, so results follow the executor's current state rather than
 * a snapshot. The only state kept on this object is the code page cached by GetEncoding and the
 * four Special* auto-properties, which are plain settable flags. Two static helpers load the font
 * and color tables from text content. AddExtraGengo gathers extra gengo strings from the executor
 * and hands them to UtilDateJpn.
 */
using System;
using System.Text;
using com.torrimex.util;
using com.torrimex.unipaas;
using com.torrimex.unipaas.management.env;

namespace com.torrimex.rte.env
{
#pragma warning disable 109
  internal class Environment : IEnvironment
  {
    /// <summary>
    /// Code page cached by GetEncoding. 0 means not yet fetched, so if the executor itself reports
    /// 0 it is asked again on every call.
    /// </summary>
    private int _codePage;

    /// <summary>
    /// Gives the same value as GetLanguage; both query the executor on every read.
    /// </summary>
    public char Language                      { get { return RTEmanager.CoreExecutor.GetLanguage(); }}
    public bool SpecialNumpadPlusChar        { get; set; }
    /// <summary>
    /// Kept only on this object. Setting it does not change what GetSpecialOldZorder returns,
    /// because that method always asks the executor.
    /// </summary>
    public bool SpecialOldZorder             { get; set; }
    public bool SpecialRestoreMaximizedForm  { get; set; }
    public bool SpecialIgnoreBGinModify      { get; set; }

    public char GetDateMode(int compIdx)
    {
        return RTEmanager.CoreExecutor.GetDateMode(compIdx);
    }

    public int GetCentury(int compIdx)
    {
        return RTEmanager.CoreExecutor.GetCentury(compIdx);
    }

    public char GetDate()
    {
        return RTEmanager.CoreExecutor.GetDate();
    }

    public char GetTime()
    {
        return RTEmanager.CoreExecutor.GetTime();
    }

    public char GetDecimal()
    {
        return RTEmanager.CoreExecutor.GetDecimal();
    }

    public bool CanReplaceDecimalSeparator()
    {
        return RTEmanager.CoreExecutor.CanReplaceDecimalSeparator();
    }

    public char GetThousands()
    {
        return RTEmanager.CoreExecutor.GetThousands();
    }

    public int GetDefaultColor()
    {
        return RTEmanager.CoreExecutor.GetDefaultColor();
    }

    public int GetDefaultFocusColor()
    {
        return RTEmanager.CoreExecutor.GetDefaultFocusColor();
    }

    public System.String GetGUID()
    {
        return RTEmanager.CoreExecutor.GetGUID();
    }

    public System.String GetControlsPersistencyPath()
    {
        return RTEmanager.CoreExecutor.GetControlsPersistencyPath();
    }

    public bool GetImeAutoOff()
    {
        return RTEmanager.CoreExecutor.GetImeAutoOff();
    }

    public int GetTooltipTimeout()
    {
        return RTEmanager.CoreExecutor.GetTooltipTimeout();
    }

    public bool GetSpecialEditLeftAlign()
    {
        return RTEmanager.CoreExecutor.GetSpecialEditLeftAlign();
    }

    public bool GetLocalAs400Set()
    {
        // Same as GetLocalFlag('4'): any nonzero value the executor returns for the flag counts as
        // set.
        return RTEmanager.CoreExecutor.GetLocalMagicFlag('4', 0) != 0;
    }
    
    public bool GetLocalFlag(char f)
    {
      return RTEmanager.CoreExecutor.GetLocalMagicFlag(f, 0) != 0; 
    }

    public int GetSignificantNumSize()
    {
        return RTEmanager.CoreExecutor.GetSignificantNumSize();
    }

    public int GetDebugLevel()
    {
      return RTEmanager.CoreExecutor.GetDebugLevel();
    }

    /// <summary>
    /// Fetches the code page lazily, then maps it to a .NET Encoding. An unknown or unsupported
    /// code page makes Encoding.GetEncoding throw (ArgumentException or NotSupportedException, both
    /// SystemException). That failure is returned as null instead of propagating, so callers must
    /// cope with a null encoding.
    /// </summary>
    public Encoding GetEncoding()
    {
       if (_codePage == 0)
          _codePage = RTEmanager.CoreExecutor.GetCodePage();
       try
       {
          return Encoding.GetEncoding(_codePage);
       }
       catch (SystemException)
       {
          return null;
       }
    }

    public string ForwardSlashUsage
    {
       get { return string.Empty; }
    }

    public string GetDropUserFormats()
    {
      // The formats are looked up for the context that is current at call time, not for a task
      // held by this object.
      return RTEmanager.CoreExecutor.GetDropUserFormats(Manager.GetCurrentContextID());
    }

    internal static void FillFontsTable(String content)
    {
        // The table loads from a byte array, so the text is first encoded as UTF-8;
        // FillColorsTable follows the same path for the colors table.
        byte[] result = Encoding.UTF8.GetBytes(content);
        Manager.GetFontsTable().FillFrom(result);
    }

    internal static void FillColorsTable(String content)
    {
        byte[] result = Encoding.UTF8.GetBytes(content);
        Manager.GetColorsTable().FillFrom(result);
    }

    internal bool GetAccessTest()
    {
        return RTEmanager.CoreExecutor.GetAccessTest();
    }

    internal bool GetWindowsXPThemes()
    {
        return RTEmanager.CoreExecutor.GetWindowsXPThemes();
    }

    internal bool GetBackgroundMode()
    {
        return RTEmanager.CoreExecutor.GetBackgroundMode();
    }

    public bool GetSpecialEngLogon()
    {
        return RTEmanager.CoreExecutor.GetSpecialEngLogon();
    }

    public bool GetSpecialIgnoreButtonFormat()
    {
        return RTEmanager.CoreExecutor.GetSpecialIgnoreButtonFormat();
    }

    public bool GetSpecialTextSizeFactoring()
    {
        return RTEmanager.CoreExecutor.GetSpecialTextSizeFactoring();
    }

    public bool GetSpecialFlatEditOnClassicTheme()
    {
        return RTEmanager.CoreExecutor.GetSpecialFlatEditOnClassicTheme();
    }

    public char GetLanguage()
    {
        return RTEmanager.CoreExecutor.GetLanguage();
    }

    public bool GetSpecialSwfControlNameProperty()
    {
        return RTEmanager.CoreExecutor.GetSpecialSwfControlNameProperty();
    }

    public bool GetSpecialLogInternalExceptions()
    {
        return RTEmanager.CoreExecutor.GetSpecialLogInternalExceptions();
    }

    public bool GetSpecialSwipeFlickeringRemoval()
    {
        return RTEmanager.CoreExecutor.GetSpecialSwipeFlickeringRemoval();
    }
    
    public bool GetSpecialOldZorder()
    {
      return RTEmanager.CoreExecutor.GetSpecialOldZorder();
    }
    
    /// <summary>
    /// Collects at most three entries (indices 0 to 2), stops at the first empty one, and joins
    /// them with ';'. For example, entries "A", "B", "" give "A;B". If entry 0 is already empty,
    /// nothing is appended and the joined string is empty.
    /// </summary>
    public void AddExtraGengo()
    {
      string extraGengo;
      var sb = new StringBuilder();
      for (var i = 0; i < 3; i++ )
      {
        extraGengo = RTEmanager.CoreExecutor.GetExtraGengo(i);
        if (extraGengo.Length == 0) 
        	break;
        // The separator is written before every entry after the first, so the result never ends
        // with ';'.
        if (i > 0) 
          sb.Append(";");
        sb.Append(extraGengo);
      }
      UtilDateJpn.getInstance().addExtraGengo(sb.ToString());
    }

    public bool GetSpecialDisableMouseWheel()
    {
        return RTEmanager.CoreExecutor.GetSpecialDisableMouseWheel();
    }

    public bool GetSpecialLegacyTrimRange()
    {
        return RTEmanager.CoreExecutor.GetSpecialLegacyTrimRange();
    }
  }
}
