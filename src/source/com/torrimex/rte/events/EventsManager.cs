/*
 * Turns GUI-layer events into calls on RTEmanager.CoreExecutor, which receives each one as an
 * action or keyboard event keyed by context ID, task tag and a control index. Every control-based
 * method resolves that index the same way: a wide control reports its top-most form's wide parent
 * control instead of itself. The addGuiTriggeredEvent overloads funnel into a few AddAction calls,
 * filling defaults for line, modifiers, raisedBy and onMultiMark. Construction also hooks
 * GetEventTime onto Events.GetEventTimeEvent, so event timing follows whether the executor is
 * waiting.
 */
using System;
using com.torrimex.unipaas;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.events;
  using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.util;

namespace com.torrimex.rte.events
{
  class EventsManager : IEventsManager
  {
    /// <summary>
    /// Event and property codes shared with the core executor; the methods below branch on them by
    /// value.
    /// </summary>
    private const int ACT_RUNTIME = 461;
    private const int EVENT_CODE_CHGVAL = 242;
    private const int EVENT_CODE_HELP = 14;
    private const int EVENT_CODE_TIMEOUT = 59;
    private const int EVENT_CODE_RCLK = 409;
    private const int EVENT_EXTERNALEVENTCODE = 560;
    private const int PROP_TYPE_FILL_MODIFY = 315;

    public void addInternalEvent(MgControlBase ctrl, int displayLine, int eventCode)
    {
      RTEmanager.CoreExecutor.WriteExceptionToLog(ctrl.getForm().getTask().ContextID, "addInternalEvent: //TODO: re-implement this stub");
    }

    /// <summary>
    /// Takes one of three routes. An ACT_RUNTIME code becomes an action for the control. A control
    /// on a help window becomes a help action for the parent form's task. Anything else becomes a
    /// keyboard event carrying the first character of text.
    /// </summary>
    public void AddKeyboardEvent(MgFormBase form, MgControlBase ctrl, Modifiers modifier, int keyCode, int start, int end, String text, ImeParam im, bool isActChar , string suggestedValue , int code)
    {
      int selectedIndex = 0;
      long ctxId = 0;
      int ctrlTagIdx = -1;
      if(ctrl != null)
      {
        // A wide control is reported through its top-most form's wide parent control, so the
        // executor sees one index for the whole wide control.
        if(ctrl.isWideControl())
            ctrlTagIdx = ctrl.getTopMostForm().getWideParentControl().getDitIdx();
        else
            ctrlTagIdx = ctrl.getDitIdx();
      }
      // The passed form's task wins; the control's form is used only when no form is passed.
      TaskBase task = (form != null) ? form.getTask() : ctrl.getForm().getTask();
      if(task != null)
      {
          ctxId = task.ContextID;
      }
      else if(ctrl.getForm() != null)
      {
          // Fallback when the task is null: the context ID is taken from the parent form's task
          // instead.
          ctxId = ctrl.getForm().ParentForm.getTask().ContextID; 
      }

      //If code passed is RunTime Action
      if (code == ACT_RUNTIME)
      {
        int ctrlLine = ctrl.getForm().DisplayLine;
        // suggestedValue must hold an integer, or int.Parse throws. For example, "2" gives
        // selectedIndex 2.
        selectedIndex = int.Parse(suggestedValue);

        //If Radio button then add selected index of the radio along with the key code
        if (ctrl.Type != com.torrimex.util.MgControlType.CTRL_TYPE_RADIO)
        {
            // For any control that is not a radio button, the code is rewritten to
            // EVENT_CODE_CHGVAL, and the FILL_MODIFY property (default true) is passed along.
            code = EVENT_CODE_CHGVAL;
            //Item is selected from combo or list box and cell is modified from editor
            RTEmanager.CoreExecutor.AddAction(ctxId, task.getTaskTag(), ctrlTagIdx, code, selectedIndex, ctrlLine, ctrl.isWideControl(), ctrl.GetComputedBooleanProperty(PROP_TYPE_FILL_MODIFY, true), false);
            return;
        }
        // Radio buttons keep ACT_RUNTIME and send the key code alongside the selected index.
        RTEmanager.CoreExecutor.AddAction(ctxId, task.getTaskTag(), ctrlTagIdx, code, selectedIndex, ctrlLine, keyCode, ctrl.isWideControl(), false);
        return;
      }
      else if(ctrl!=null && ctrl.getForm().IsHelpWindow)
      {
          // Help-window events are addressed to the parent form's task, not the help window's own
          // task, under EVENT_CODE_HELP.
          RTEmanager.CoreExecutor.AddAction(ctxId, ctrl.getForm().ParentForm.getTask().getTaskTag(), ctrlTagIdx, EVENT_CODE_HELP, selectedIndex, keyCode, ctrl.isWideControl(), true, false);
          return;
      }
      // IME parameters are stored on the control before the key event is queued. Their Msg value
      // is forwarded too, or 0 when there are none.
      if(im != null)
        ctrl.SaveImeParam(im);

      // Only the first character of text is sent; null text sends '\0'.
      char chr = (text != null) ? text[0] : '\0';
      RTEmanager.CoreExecutor.AddKeyboardEvent(ctxId, modifier, keyCode, isActChar, chr, "", start, end, im == null ? 0 : im.Msg);
    }

    /// <summary>
    /// Only EVENT_CODE_TIMEOUT reaches the executor; every other code, and the priority argument,
    /// are ignored.
    /// </summary>
    public void addInternalEvent(MgControlBase ctrl, int eventCode, Priority priority)
    {
      int ctrlTagIdx;
      if(ctrl.isWideControl())
        ctrlTagIdx = ctrl.getTopMostForm().getWideParentControl().getDitIdx();
      else
        ctrlTagIdx = ctrl.getDitIdx();

      if (eventCode == EVENT_CODE_TIMEOUT)
        RTEmanager.CoreExecutor.AddAction(ctrl.getForm().getTask().ContextID, ctrl.getForm().getTask().getTaskTag(), ctrlTagIdx, eventCode, 0, 0, ctrl.isWideControl(), true, false);
    }

    /// <summary>
    /// Defaults to no .NET arguments and onMultiMark false; the next overload then adds
    /// default(RaisedBy).
    /// </summary>
    public void addGuiTriggeredEvent(MgControlBase ctrl, int code, int line)
    {
      addGuiTriggeredEvent(ctrl, code, line, null, false);
    }

    public void addGuiTriggeredEvent(MgControlBase ctrl, int code, int line, Modifiers modifiers)
    {
      int ctrlTagIdx;
      if (ctrl.isWideControl())
        ctrlTagIdx = ctrl.getTopMostForm().getWideParentControl().getDitIdx();
      else
        ctrlTagIdx = ctrl.getDitIdx();

      // The modifiers travel as the code from CoreExecutor.GetModifierCode, in the slot where the
      // other overloads pass -1 or 0.
      RTEmanager.CoreExecutor.AddAction(ctrl.getForm().getTask().ContextID, ctrl.getForm().getTask().getTaskTag(), ctrlTagIdx, code, CoreExecutor.GetModifierCode(modifiers), line, ctrl.isWideControl(), false, false);
    }

    public void addGuiTriggeredEvent(MgControlBase ctrl, int code, int line, Object[] dotNetArgs, bool onMultiMark)
    {
      addGuiTriggeredEvent(ctrl, code, line, dotNetArgs, default(RaisedBy), onMultiMark);
    }

    public void addGuiTriggeredEvent(MgControlBase ctrl, int code, int line, Object[] dotNetArgs, RaisedBy raisedBy, bool onMultiMark)
    {
      int ctrlTagIdx;
      if(ctrl.isWideControl())
        ctrlTagIdx = ctrl.getTopMostForm().getWideParentControl().getDitIdx();
      else
        ctrlTagIdx = ctrl.getDitIdx();

      // KeyUserEventFired and GotFocus events expects CharPos line
      if(!ctrl.IsRepeatable && !ctrl.getForm().hasTree() && code != EVENT_CODE_RCLK && code != EVENT_EXTERNALEVENTCODE)
        line = ctrl.getForm().DisplayLine;

      // The selected-index slot is fixed at -1, and FILL_MODIFY (default true) is sent together
      // with raisedBy and onMultiMark.
      RTEmanager.CoreExecutor.AddAction(ctrl.getForm().getTask().ContextID, ctrl.getForm().getTask().getTaskTag(), ctrlTagIdx, code, -1, line , ctrl.isWideControl(), ctrl.GetComputedBooleanProperty(PROP_TYPE_FILL_MODIFY, true), raisedBy, onMultiMark);
    }

    public void addGuiTriggeredEvent(ITask task, int code)
    {
      addGuiTriggeredEvent(task, code, false);
    }

    public void addGuiTriggeredEvent(ITask task, int code, bool onMultiMark)
    {
      RTEmanager.CoreExecutor.AddAction(((TaskBase)task).ContextID, task.getTaskTag(), -1, code, 0, 0, true, false, onMultiMark);
    }

    public void addGuiTriggeredEvent(ITask task, int code, RaisedBy raisedBy)
    {
      // The same task-level action, with raisedBy passed through and onMultiMark fixed to false.
      RTEmanager.CoreExecutor.AddAction(((TaskBase)task).ContextID, task.getTaskTag(), -1, code, 0, 0, 0, true, false, raisedBy, false );
    }

    public void AddColumnClickEvent(MgControlBase columnCtrl, int direction, String columnHeader)
    {
        // Forwarded only when the column's child control exists and is bound to a field; otherwise
        // the event is dropped without notice. The child's index identifies the data, and the
        // column's own index is sent separately.
        MgControlBase columnChildControl = columnCtrl.getColumnChildControl();
        if (columnChildControl != null && columnChildControl.getField() != null)
        {
            RTEmanager.CoreExecutor.AddColumnClickEvent(columnCtrl.getForm().getTask().ContextID, columnCtrl.getForm().getTask().getTaskTag(), columnChildControl.getDitIdx(), direction, columnCtrl.getDitIdx(), columnHeader);
        }
    }

    public void AddColumnFilterEvent(MgControlBase columnCtrl, String columnHeader, int x, int y, int width , int height)
    {
        // Uses the same filter as AddColumnClickEvent. The child's variable index and the given
        // rectangle are sent with the header text.
        MgControlBase columnChildControl = columnCtrl.getColumnChildControl();
        if (columnChildControl != null && columnChildControl.getField() != null)
        {
            RTEmanager.CoreExecutor.AddColumnFilterEvent(columnCtrl.getForm().getTask().ContextID, columnCtrl.getForm().getTask().getTaskTag(), columnChildControl.getDitIdx(), columnHeader, columnChildControl.GetVarIndex(), x, y, width , height);
        }
    }

    internal EventsManager()
    {
      // Registers GetEventTime as the handler that supplies event times.
      Events.GetEventTimeEvent += GetEventTime;
    }

    /// <summary>
    /// Returns 1 while the executor is not waiting and 0 while it is.
    /// </summary>
    internal long GetEventTime()
    {
       long eventTime = 0;        
       if (!RTEmanager.CoreExecutor.IsWaiting())
          eventTime = 1;
       return eventTime;
    }

  }
}
