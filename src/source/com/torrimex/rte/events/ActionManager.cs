/*
 * Answers action-state queries and sets paste availability for one task by calling
 * RTEmanager.CoreExecutor. isEnabled and checkPasteEnable address the context ID of the task given
 * at construction rather than the current context.
 */
using com.torrimex.unipaas;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;

namespace com.torrimex.rte.events
{
  using com.torrimex.unipaas.management.events;
  using com.torrimex.rte.tasks;

  class ActionManager : IActionManager
  {
    /// <summary>
    /// The task whose ContextID routes isEnabled and the paste-enable calls to the executor; it is
    /// set once in the constructor.
    /// </summary>
    private Task _task;

    internal ActionManager(Task task)
    {
      _task = task;
    }
    public void enable(int act, bool enable)
    {
      RTEmanager.CoreExecutor.WriteWarningToLog(Manager.GetCurrentContextID(), "enable: //TODO: re-implement this stub");
    }

    public bool isEnabled(int act)
    {
      return RTEmanager.CoreExecutor.IsEnabled(_task.ContextID, act);
    }

    public int getActCount(int act)
    {
      RTEmanager.CoreExecutor.WriteExceptionToLog(Manager.GetCurrentContextID(), "getActCount: //TODO: re-implement this stub");
      return 0;
    }

    public void enableList(int[] act, bool enable, bool onlyIfChanged)
    {
      RTEmanager.CoreExecutor.WriteExceptionToLog(Manager.GetCurrentContextID(), "enableList: //TODO: re-implement this stub");
    }

    public void enableEditingActions(bool enable)
    {
      RTEmanager.CoreExecutor.WriteExceptionToLog(Manager.GetCurrentContextID(), "enableEditingActions: //TODO: re-implement this stub");
    }

    public void enableMLEActions(bool enable)
    {
      RTEmanager.CoreExecutor.WriteWarningToLog(Manager.GetCurrentContextID(), "enableMLEActions: //TODO: re-implement this stub");
    }

    public void enableRichEditActions(bool enable)
    {
      RTEmanager.CoreExecutor.WriteExceptionToLog(Manager.GetCurrentContextID(), "enableRichEditActions: //TODO: re-implement this stub");
    }

    public void enableTreeActions(bool enable)
    {
      RTEmanager.CoreExecutor.WriteExceptionToLog( Manager.GetCurrentContextID(), "enableTreeActions//TODO: re-implement this stub");
    }

    public void enableNavigationActions(bool enable)
    {
      RTEmanager.CoreExecutor.WriteExceptionToLog(Manager.GetCurrentContextID(), "enableNavigationActions: //TODO: re-implement this stub");
    }

    /// <summary>
    /// Paste is enabled only when the control exists, is a text or tree edit, is modifiable and the
    /// clipboard read returns something. If any check fails, false is sent.
    /// </summary>
    public void checkPasteEnable(MgControlBase ctrl) 
    {
      bool enabled = false;
      if ((ctrl != null) && ctrl.isTextOrTreeEdit() && ctrl.isModifiable() && Manager.ClipboardRead() != null)
      {
        enabled = true;
      }

      // With a control, the executor gets the owning task's tag and the control's dit index.
      // Without one it gets a null tag and index -1, always paired with false.
      if (ctrl != null)
      {
          RTEmanager.CoreExecutor.EnablePaste(_task.ContextID,ctrl.getForm().getTask().getTaskTag(), ctrl.getDitIdx(), enabled);
      }
      else
      {
          RTEmanager.CoreExecutor.EnablePaste(_task.ContextID, null, -1, enabled);
      }
    }
  }
}
