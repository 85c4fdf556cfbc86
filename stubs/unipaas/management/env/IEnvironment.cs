// Stand-in for the maker's environment interface (com.torrimex.unipaas.management.env.IEnvironment):
// the engine's settings as the library reads them.
using System.Text;

namespace com.torrimex.unipaas.management.env
{
    public interface IEnvironment
    {
        char Language { get; }
        bool SpecialNumpadPlusChar { get; set; }
        bool SpecialOldZorder { get; set; }
        bool SpecialRestoreMaximizedForm { get; set; }
        bool SpecialIgnoreBGinModify { get; set; }
        string ForwardSlashUsage { get; }
        char GetDateMode(int compIdx);
        int GetCentury(int compIdx);
        char GetDate();
        char GetTime();
        char GetDecimal();
        bool CanReplaceDecimalSeparator();
        char GetThousands();
        int GetDefaultColor();
        int GetDefaultFocusColor();
        string GetGUID();
        string GetControlsPersistencyPath();
        bool GetImeAutoOff();
        int GetTooltipTimeout();
        bool GetSpecialEditLeftAlign();
        bool GetLocalAs400Set();
        bool GetLocalFlag(char f);
        int GetSignificantNumSize();
        int GetDebugLevel();
        Encoding GetEncoding();
        string GetDropUserFormats();
        bool GetSpecialEngLogon();
        bool GetSpecialIgnoreButtonFormat();
        bool GetSpecialTextSizeFactoring();
        bool GetSpecialFlatEditOnClassicTheme();
        char GetLanguage();
        bool GetSpecialSwfControlNameProperty();
        bool GetSpecialLogInternalExceptions();
        bool GetSpecialSwipeFlickeringRemoval();
        bool GetSpecialOldZorder();
        void AddExtraGengo();
        bool GetSpecialDisableMouseWheel();
        bool GetSpecialLegacyTrimRange();
    }
}
