using System;
using System.Collections.Generic;
using System.Drawing;
using com.torrimex.rte.gui;
using com.torrimex.unipaas;
using com.torrimex.util;
using com.torrimex.unipaas.management.data;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.unipaas.management.tasks.modelManager;
using com.torrimex.rte.tasks;
using com.torrimex.unipaas.gui;

namespace com.torrimex.rte.gui
{
  /// <summary>
  /// Asynchronous progress-style screen
  /// Form area: one " Counter: [value] "
  /// Origin: upper-left corner of window. conforms to Windows geometry (screen geometry)
  /// </summary>
  class CounterProgressScreen : MgFormBase
  {
    /// <summary>
    /// Width, Height and the label constants below are form units. Open passes them through
    /// uom2pix, with true for horizontal values and false for vertical ones.
    /// </summary>
    const int FactorX = 4;
    const int FactorY = 8;
    const int FontIndex = 1;
    const WindowType WinType = WindowType.SDI_DOC;
    const WinUom UOM = WinUom.PIX;
    const WindowPosition WinPosition = WindowPosition.TOP_LEFT;
    const int Width = 106;
    const int Height = 38;
    const int LabelWidth = 52;
    const int LabelHeight = 10;
    const int LabelX = 27;
    const int LabelY = 14;
    const bool ShowTitleBar = true;
    const bool ShowSystemMenu = false;
    const BorderType BorderStyle = BorderType.DOUBLE;

    /// <summary>
    /// The one label is added to CtrlTab here, so Open and Update can reach it as control 0.
    /// </summary>
    internal CounterProgressScreen()
    {
      // Note: Studio works with 4 points per pixel only.  8 points per pixel in a vertical screen
      // (2 points per pixel in a horizontal screen) does not compile
      NUM_TYPE numType = new NUM_TYPE();
      MgControlBase label = ConstructMgControl(MgControlType.CTRL_TYPE_LABEL, this, -1);
      CtrlTab.addControl(label);

      // One NUM_TYPE is reused for every property. Each value is serialized with toXMLrecord
      // before the next NUM_4_LONG overwrites it, so each set and serialize pair must stay
      // together.
      numType.NUM_4_LONG(FactorX);
      setProp(35, numType.toXMLrecord());

      numType.NUM_4_LONG(FactorY);
      setProp(34, numType.toXMLrecord());

      numType.NUM_4_LONG(FontIndex);
      setProp(33, numType.toXMLrecord());

      numType.NUM_4_LONG((int)UOM);
      setProp(50, numType.toXMLrecord());

      numType.NUM_4_LONG((int)WinType);
      setProp(358, numType.toXMLrecord());

      numType.NUM_4_LONG((int)WinPosition);
      setProp(275, numType.toXMLrecord());
    }


    /// <summary>
    /// Builds the window as a queue of commands. The label is created and sized only after the form
    /// itself exists, and the form is activated last.
    /// </summary>
    internal void Open(MgFormBase parentForm, Task task, string title)
    {
      Opened = true;
      ParentForm = parentForm;
      _task = task;

      // MG-23360 Keep progress screen overlapping
      // By default if parent task is blocking - then progrss screen will be non blocking for the user
      // and not dialog will be shown, by default this behavior will disable doing operations in main task meanwhile.
      // If you want to run several progress screens in parallel - please see docs\analysis\core\009 Java - Windows GUI implementation for main flows.docx
      // MG-23360: Core support task property to cmmunicate to the client if the task requires blocking the presentation layer,
      // Presentation layer is will use this property to decide if to block the main task, note that only progress screen and encryption are supported in this stage
      Commands.addAsync(CommandType.CREATE_GUI_MG_FORM, parentForm, this, ConcreteWindowType, title, false, false, task.IsBlockingBatch);
      Commands.addAsync(CommandType.SET_TEXT, this, 0, title, 0);
      Commands.addAsync(CommandType.SET_WINDOW_BORDERS, this, 0, BorderStyle);
      WindowPosition wPos = GetStartupPosition();
      Commands.addAsync(CommandType.SET_WINDOW_POSITION, this, 0, wPos);
      Commands.addAsync(CommandType.SET_SIZE, this, 0, -999999, -999999, uom2pix(Width, true), uom2pix(Height, false), false, false);
      Commands.addAsync(CommandType.SET_FORM_CLOSABLE, this, true);
      Commands.addAsync(CommandType.SET_MIN_MAX_CLOSE_BUTTONS, this, false);

      // Create Icon property - MG-29540
      string iconFileName = _task.IconFileName != null ? RTEmanager.CoreExecutor.TranslateByMLS(_task.ContextID, _task.IconFileName) : "@Dalromex";
      Commands.addAsync(CommandType.SET_FORM_ICON, this, 0, iconFileName, 0);
      // Control 0 is the label that the constructor added to CtrlTab.
      MgControlBase ctrl = CtrlTab.getCtrl(0);
      Commands.addAsync(CommandType.CREATE_LABEL, this, ctrl, 0, 0, (List<string>)null, (List<GuiMgControl>)null, 0, false, true, 0, (Type)null, 0, null);
      Commands.addAsync(CommandType.SET_SIZE, ctrl, 0, uom2pix(LabelX, true), uom2pix(LabelY, false), uom2pix(LabelWidth, true), uom2pix(LabelHeight, false), false, false);
      Commands.addAsync(CommandType.SET_VISIBLE, ctrl, true);
      Commands.addAsync(CommandType.SET_ALIGNMENT, ctrl, 0, 2);
      startupPosition();
      Commands.addAsync(CommandType.INITIAL_FORM_LAYOUT, this, false, title);
      Commands.addAsync(CommandType.ACTIVATE_FORM, this, isDialog(), title);
      // Nothing queued above is dispatched until beginInvoke is called.
      Commands.beginInvoke();
    } // Open


    /// <summary>
    /// This method is declared with new, so a call through an MgFormBase reference does not reach
    /// it. Only the label text changes, for example 42 becomes "42".
    /// </summary>
    internal new void Update(int counter)
    {
      Commands.addAsync(CommandType.SET_TEXT, CtrlTab.getCtrl(0), 0, counter.ToString(), 0);
      Commands.beginInvoke();
    }

    /// <summary>
    /// Opened is cleared only after the destroy command is queued and dispatched.
    /// </summary>
    internal new void Close()
    {
      Commands.addAsync(CommandType.DESTROY_GUI_MG_FORM, this);
      Commands.beginInvoke();
      Opened = false;
    }

      /// <summary>
      /// These overrides make the label created in the constructor an MgControl.
      /// </summary>
      public override MgControlBase ConstructMgControl()
      {
          return new MgControl();
      }

      public override MgControlBase ConstructMgControl(MgControlType type, TaskBase task, int parentControl)
      {
          return new MgControl(type, task, parentControl);
      }

      protected override MgControlBase ConstructMgControl(MgControlType type, MgFormBase parentMgForm, int parentControlIdx)
      {
          return new MgControl(type, parentMgForm, parentControlIdx);
      }



  } // CounterProgressScreen

  /// <summary>
  /// Manager to discriminate multiple counter-type progress screens
  /// </summary>
  class CounterProgressScreenManager
  {
    /// <summary>
    /// This table is shared by all screens. IDs start at 1 and are never reused after a screen
    /// closes.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<int, CounterProgressScreen> CounterProgressScreenTable = new System.Collections.Generic.Dictionary<int, CounterProgressScreen>();
    private static int lastScreenID = 0;

    internal static int OpenScreen(MgFormBase parentForm, Task task, string title)
    {
      CounterProgressScreen screen = new CounterProgressScreen();
      // The ID is incremented before Add, so the first screen gets 1. The screen is stored before
      // Open runs.
      CounterProgressScreenTable.Add(lastScreenID = lastScreenID + 1, screen);
      screen.Open(parentForm, task, title);

      return lastScreenID;
    }

    /// <summary>
    /// An unknown or already closed ID throws KeyNotFoundException from the indexer.
    /// </summary>
    internal static void UpdateScreen(int screenID, int counter)
    {
      CounterProgressScreenTable[screenID].Update(counter);
    }

    internal static void CloseScreen(int screenID)
    {
      // Close runs before Remove. If Close throws, the entry stays in the table.
      CounterProgressScreenTable[screenID].Close();
      CounterProgressScreenTable.Remove(screenID);
    }
  } // CounterProgressScreenManager
} // com.torrimex.rte.gui
