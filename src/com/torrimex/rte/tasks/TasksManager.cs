using System;
using System.Collections.Generic;
using com.torrimex.unipaas;
using com.torrimex.util;
using com.torrimex.util.Xml;
using com.torrimex.unipaas.management.data;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.unipaas.management.tasks.modelManager;
using com.torrimex.rte;
using com.torrimex.rte.gui;
using com.torrimex.unipaas.gui;


namespace com.torrimex.rte.tasks
{
  /// <summary>
  /// The task and main program tables are static and shared by all contexts, each guarded by its
  /// own lock. The orphan form table is ThreadStatic, so each thread has its own, created on the
  /// first orphaned form.
  /// </summary>
  internal class TasksManager : IMGDataTable
  {
    // A collection of all tasks - keyed by taskID
    static private Dictionary<string, Task> _tasksCollection = new Dictionary<string, Task>();
    static private Object _tasksCollectionLock = new Object();

    // A collection of the main programs - keyed by a struct of ctlIdx and contextID
    static private Dictionary<MainPrgKey, string> _mainPrgsCollection = new Dictionary<MainPrgKey, string>();
    static private Object _mainPrgsCollectionLock = new Object();

    // A collection of all forms associated with no longer active tasks (WithHold, Suspended, or blocked by no-wait end)
    // Keyed by the TaskID
    [ThreadStatic]
    static private Dictionary<int, MgForm> _orphansMgFormsCollection;

    // Maintains the last focused task in the application
    internal Task LastFocusedTask { get; set; }

    /// <summary>
    /// Empty ctor
    /// </summary>
    internal TasksManager()
    {
    }


    /// <summary>
    /// Adds the mainProgram to hashTable.
    /// </summary>
    /// <param name="contextID"></param>
    /// <param name="ctlID"></param>
    /// <param name="taskID"></param>
    static internal void AddMainProgram(long contextID, int ctlID, string taskID)
    {
      MainPrgKey mainPrgKey = new MainPrgKey(contextID, ctlID);
      lock (_mainPrgsCollectionLock)
      {
        // Removing first lets a second registration for the same context and ctlIdx replace the
        // tag instead of throwing.
        if (_mainPrgsCollection.ContainsKey(mainPrgKey))
        {
          _mainPrgsCollection.Remove(mainPrgKey);
        }

        _mainPrgsCollection.Add(mainPrgKey, taskID);
      }
    }


    /// <summary>
    /// Removes the mainProgram from the hashTable
    /// </summary>
    /// <param name="contextID"></param>
    /// <param name="ctlIdx"></param>
    static internal void RemoveMainProgram(long contextID, int ctlIdx)
    {
      MainPrgKey mainPrgKey = new MainPrgKey(contextID,  ctlIdx);
      lock (_mainPrgsCollectionLock)
      {
        // Removing a key that is not present does nothing.
        _mainPrgsCollection.Remove(mainPrgKey);
      }
    }


    /// <summary>
    /// Add the task to the tasks collection
    /// </summary>
    /// <param name="taskID"></param>
    /// <param name="task"></param>
    static internal void AddTask(string taskID, Task task)
    {
      lock (_tasksCollectionLock)
      {
        // Add throws ArgumentException on a duplicate tag. int.Parse below throws on a non-numeric
        // tag after the task is already stored.
        _tasksCollection.Add(taskID, task);
      DebugAssertNoCircularAncestors(int.Parse(taskID));
    }
    }


    /// <summary>
    /// Remove the task from the tasks collection
    /// </summary>
    /// <param name="taskID"></param>
    static internal void RemoveTask(string taskID)
    {
      lock (_tasksCollectionLock)
      {
        _tasksCollection.Remove(taskID);
      }
    }

    /// <summary>
    /// Retrieve the list of keys from _tasksCollection
    /// (for debugging)
    /// </summary>
    /// <returns></returns>
    static internal List<string> GetKeysFromTasksCollection()
    {
      List<string> keys = null;
      lock (_tasksCollectionLock)
      {
        // A copy is returned, so callers can iterate without holding the lock.
        keys = new List<string>(_tasksCollection.Keys);
      }
      return keys;
    }

    /// <summary>
    /// Check point for the ancestors of a task; performs no check
    /// </summary>
    /// <param name="taskID"></param>
    static internal void DebugAssertNoCircularAncestors(int taskID)
    {
    }


    /// <summary>
    /// The IMGDataTble method: given a taskID, return the Task
    /// Called from the core, after a call to Abort() to delete the form
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    internal Task GetTaskByID(int id)
    {
      string strId = null;
      // A negative ID becomes a null string, so the lookup returns null instead of searching for
      // "-1".
      if (id >= 0)
        strId  = id.ToString();
       return (Task)GetTaskByID(strId);
    }

    /// <summary>
    /// Returns an orphan form by taskID if such form is stored in the orphansMgFormsCollection,
    /// or null otherwise.
    /// </summary>
    internal MgForm GetOrphanForm(int taskID)
    {
      MgForm mgForm = null;
      // The table is per thread. A thread that never orphaned a form gets null.
      if (_orphansMgFormsCollection != null)
        _orphansMgFormsCollection.TryGetValue(taskID, out mgForm);

      return mgForm;
    }


    //================================================================================================
    // An implementaion of the IMGDataTble interface:
    //================================================================================================


    public ITask GetTaskByID(string id)
    {
      Task task = null;
      // A null ID returns null without taking the lock.
      if (id != null)
        lock (_tasksCollectionLock)
          _tasksCollection.TryGetValue(id, out task);

      return task;
    }


    public ITask GetMainProgByCtlIdx(long contextID, int ctlIdx)
    {
      string taskID;
      bool taskIDFound;
      lock (_mainPrgsCollectionLock)
        taskIDFound = _mainPrgsCollection.TryGetValue(new MainPrgKey(contextID, ctlIdx), out taskID);

      // The two locks are taken one after the other. If the tag is missing from _tasksCollection,
      // the indexer throws KeyNotFoundException. CloseTask removes the main program entry before
      // the task itself.
      lock (_tasksCollectionLock)
        return taskIDFound ? _tasksCollection[taskID] : null;
    }
    //================================================================================================


    /// <summary>
    /// parses run time data and initializes task and its inner structure
    /// </summary>
    /// <param name="xmlData"> xml data which was sent from the application (core) and holds the runtime changes</param>
    internal Task fillData(long contextID, String xmlData, MgFormBase parentForm)
    {
      Task task = null;
      XmlParser parser = new XmlParser(xmlData);
      // The parser is stored on the runtime context, so Task.FillData and InitInnerObjects read
      // the same one. The method returns the last task created, or null when the data holds none.
      ContextsManager.GetRuntimeContext(contextID).Parser = parser;

      while ((InitInnerObjects(parser.getNextTag(), contextID, parentForm, ref task)))
      {
        // body intentionally left empty
      }

      return task;
    }


    /// <summary>
    /// Initiates inner objects of the task by tag name
    /// </summary>
    /// <param name="currTagName"> name of the current tag</param>
    /// <returns> whether reading the tags should continue </returns>
    internal bool InitInnerObjects(String currTagName, long contextID, MgFormBase parentForm, ref Task task)
    {
      bool shouldContinueReadingTags = true;
      XmlParser parser = ContextsManager.GetRuntimeContext(contextID).Parser;
      switch (currTagName)
      {
        case "xml":
          // Moves past the declaration to just after its next '>'.
          parser.setCurrIndex(parser.getXMLdata().IndexOf(">", parser.getCurrIndex()) + 1);
          break;
        case "/xml":
          parser.setCurrIndex2EndOfTag();
          shouldContinueReadingTags = false;
          break;
        case "task":
          task = new Task(contextID);
          task.FillData(parentForm);

          break;
        case "recompute":
          // continue until end of tag - </recompute>
          // for example: <recompute status="N"/>
          parser.setCurrIndex(parser.getXMLdata().IndexOf(">", parser.getCurrIndex()) + 1);
          // After the first '>', a '/' two characters back means a self-closed tag such as
          // <recompute status="N"/>. Otherwise the parser jumps past the closing </recompute>.
          if (parser.getXMLdata()[parser.getCurrIndex() - 2] != '/')
          {
            parser.setCurrIndex(parser.getXMLdata().IndexOf("/recompute", parser.getCurrIndex()) + 1);
            parser.setCurrIndex(parser.getXMLdata().IndexOf(">", parser.getCurrIndex()) + 1);
          }
          break;
        default:
          // "/task" ends reading. Any other unknown tag is logged and skipped, and reading
          // continues.
          if (currTagName.Equals("/task"))
          {
            parser.setCurrIndex2EndOfTag(); // don't remove MG-8876
            shouldContinueReadingTags = false;
          }
          else
          {
            RTEmanager.CoreExecutor.WriteExceptionToLog(Manager.GetCurrentContextID(), "Tag " + currTagName + " was not processed");
            parser.setCurrIndex2EndOfTag();
          }

          break;
      }

      return shouldContinueReadingTags;
    }


    /// <summary>
    /// Open a partially loaded task.  Called from the core before Task.Open()
    /// </summary>
    /// <param name="contextID"></param>
    /// <param name="taskID"></param>
    /// <param name="parentTaskID"></param>
    internal void OpenPartiallyLoadedTask(long contextID, int taskID, int parentTaskID)
    {
      // The task is being opened before the core serialized the data.  Therefore the full processing
      // of the open task (with the full serialized task data) will occur later, in Task.LoadIfPartiallyLoaded()
      // Here we only create a skeleton task with the taskId and the parentTaskID
      Task task = new Task(contextID);
      // Only a skeleton is created. The full data is loaded on the first getField call through
      // LoadIfPartiallyLoaded.
      task.IsPartiallyLoaded = true;
      task.IsInteractive = false; // See Task.Open(), inside: if (!pointedDisplay)

      // The table key is the numeric ID as a string. A duplicate ID throws.
      AddTask(taskID.ToString(), task);
      task.setTaskId(taskID.ToString());

      // A parentTaskID of 0 means no parent is set.
      if (parentTaskID != 0)
        task.StudioParentTask = GetTaskByID(parentTaskID);
    }


    /// <summary>
    /// Called from core after fillData() to display a new form
    /// </summary>
    /// <param name="taskID"></param>
    /// <param name="subformParentTaskTag">if created in a subform area, pass the subform's parent task</param>
    /// <param name="subformDitIdx">if created in a subform area, pass the subform index of the parent, one-based</param>
    internal void OpenForm(int taskID, int subformParentTaskTag, int subformDitIdx)
    {
      // The task must already be in the table, or the ContextID access below throws.
      Task task = GetTaskByID(taskID);
      RuntimeContext context = ContextsManager.GetRuntimeContext(task.ContextID);
      // see if we need to set subform data

      if (subformParentTaskTag != 0)
      {
        task.IsSubForm = true;
        ((MgForm)task.getForm()).SetSubformControl(GetTaskByID(subformParentTaskTag), subformDitIdx);
      }

      // InitForm runs before the form is opened, so FrameForm or the mediator form is set first.
      task.InitForm();
      Manager.OpenForm(task.getForm());

      Manager.DoFirstRefreshTable(task.getForm());

      // for SDI apps, lastFocused task is managed in runtimeContext
      context.LastFocusedTask = task;
      context.IsFirstFormOpened = true;
      task.getForm().FormRefreshed = true;
    }


    /// <summary>
    /// Forms that stay open after Task.Close() are added to the orphansMgFormsCollection.
    /// If such a Task is re-opened later, use this method instead of Task.Open() to re-initialize the form.
    /// </summary>
    /// <param name="newTaskID">TaskID of the task being re-opened</param>
    /// <param name="oldTaskID">Old TaskID of the form</param>
    internal void ActivateOrphanForm(int newTaskID, int oldTaskID)
    {
      MgForm mgForm = GetOrphanForm(oldTaskID);
      // The entry is dropped before reuse, so a later CloseForm for the old ID does not find it.
      _orphansMgFormsCollection.Remove(oldTaskID);

      Task task = GetTaskByID(newTaskID);

      // MG-9509: remove references to old form on the control side
      if (mgForm != task.getForm())
      {
        // References from the task's current form are removed only when it differs from the orphan
        // form.
        task.getForm().removeRefsToCtrls();
      }

      task.SetForm(mgForm);
      if (mgForm.isSubForm())
      {
        task.IsSubForm = true;
      }
      else
      {
        // Use added because bring to front should be after the refresh table; bug #340463
        Commands.addAsync(CommandType.BRING_WINDOW_TO_FRONT, mgForm);
        mgForm.Activate();
      }

      // SetTask and ReinitControls run after SetForm, so the controls bind to the new task.
      mgForm.SetTask(task);
      mgForm.ReinitControls();
    }


    /// <summary>
    /// Called from CoreExecutor.Close()
    /// Invoked for each task closed
    /// </summary>
    /// <param name="taskID"></param>
    internal void CloseForm(int taskID)
    {
      Task task = GetTaskByID(taskID);
      // When the task is gone, the form is looked up among this thread's orphan forms.
      MgForm form = task != null ? (MgForm)task.getForm() : GetOrphanForm(taskID);

      // MG-23360 -  javaTask Close : extra delay before closing the window, because of the following command order: first we ask to close,
      //             then we ask to bring a window to the forefront, and in this case the desktop stays open.
      if (form.ConcreteWindowType == WindowType.DESKTOP)
      {
        System.Threading.Thread.Sleep(100);
      }

      // User state is saved before the form is aborted.
      form.SaveUserState();

      Manager.Abort(form, null);
      form.removeRefsToCtrls();

      if (task != null)
      {
        task.SetForm(null);

        // SDI
        RuntimeContext  context = ContextsManager.GetRuntimeContext(task.ContextID);;
        // Setting FrameForm to null is required in cases when there are paraller threads and the closed
        // task comes after the focused task. In such case the window of the closed task is removed but the Task is not cleared
        // MG-21242
        if (form == context.FrameForm)
        {
          context.FrameForm = null;
        }
      }
      else
      {
        // An orphan entry is removed only when the form came from the orphan table.
        _orphansMgFormsCollection.Remove(taskID);
      }
   }


    /// <summary>
    /// Called from core - invoked by recursive method closeTaskAndSubtasks()
    /// when task is aborting and is going to be deleted from core
    /// </summary>
    /// <param name="taskID"> task ID</param>
    /// <param name="currentTaskFormIsNowOrphan"></param>
    /// <param name="triggeringTaskID">The previously active form in this context</param>
    /// <param name="inSubformArea">Was the close executed in a subform area</param>
    internal void CloseTask(int taskID, bool currentTaskFormIsNowOrphan, int triggeringTaskID, bool inSubformArea)
    {
      Task currentTask = GetTaskByID(taskID);

      // An unknown task ID is ignored.
      if (currentTask == null)
        return;

      Task triggeringTask = GetTaskByID(triggeringTaskID);

      MgForm currentTaskForm = (MgForm)currentTask.getForm();
      // see if the form should be kept in the core
      if (!currentTask.isMainProg() && currentTaskFormIsNowOrphan) // For main programs, we don't deal with orphan tasks
      {
        // move to the collection of the orphan windows
        if (_orphansMgFormsCollection == null)
          _orphansMgFormsCollection = new Dictionary<int, MgForm>();
        // Add throws if this thread already holds an orphan form for taskID.
        _orphansMgFormsCollection.Add(taskID, currentTaskForm);

        // BR 33-45332: force the order in which windows are brought forward
        currentTask.DataViewWasRetrieved = false;

        // Focus mgrt of the previously active form
        if ((!currentTask.IsSubForm || inSubformArea) && triggeringTask.getForm() != null)
        {         
          // Focus goes to the closing task first. For a modal form or a subform-area close, it
          // then moves to the triggering task's last parked control.
          Manager.SetFocus(currentTask, null, -1, true);

          if ((currentTaskForm.ConcreteWindowType == WindowType.MODAL) || inSubformArea)
          {
            MgControlBase lastParkedControl = triggeringTask.getLastParkedCtrl();
            int line = lastParkedControl == null ? 0 : lastParkedControl.getDisplayLine(false);
            Manager.SetFocus(triggeringTask, lastParkedControl, line, true);
          }

          Task t = triggeringTask;
          // Walks up the subform chain, so the form activated is the outermost one containing the
          // triggering task.
          while (t.IsSubForm)
          {
            t = (Task)t.getForm().getSubFormCtrl().getForm().getTask();
          }

          ((MgForm)t.getForm()).Activate();
        }
      }

      // Focus mgrt
      // If this is the last focused task => now the focus should be on the triggering one
      if (LastFocusedTask == currentTask)
        LastFocusedTask = triggeringTask;
      // for SDI apps, lastFocused task is managed in runtimeContext      
      RuntimeContext context = ContextsManager.GetRuntimeContext(currentTask.ContextID);

      if (currentTask == context.LastFocusedTask)
        context.LastFocusedTask = null;

      // Close the main prg task handling
      if (currentTask.isMainProg())
      {
        // A partially loaded main program skips menu removal.
        if (!currentTask.IsPartiallyLoaded)
        {
          string menuFilePath = currentTask.getMenusFileURL();
          Manager.MenuManager.removeApplicationMenu(menuFilePath);
        }
        // The main program entry is removed before the task, so GetMainProgByCtlIdx never finds a
        // tag without a task through this path.
        RemoveMainProgram(currentTask.ContextID, currentTask.getCtlIdx());
      }
      RemoveTask(currentTask.getTaskTag());
    }


    /// <summary>
    /// Close all orphan forms (used for ATP handling)
    /// </summary>
    internal void ClearContext()
    {
      if (_orphansMgFormsCollection != null)
      {
        // Clear runs after the loop, so the dictionary is not modified while it is enumerated.
        foreach (KeyValuePair<int, MgForm> entry in _orphansMgFormsCollection)
        {
          Manager.Abort(entry.Value, null);
        }
        _orphansMgFormsCollection.Clear();
      }
    }


    /// <summary>
    /// Retrieves all the toplavel(non-subform) task forms based on contextID provided
    /// </summary>
    /// <param name="contextID"></param>
    /// <returns>List of MgForms</returns>
    internal List<MgFormBase> GetTopMostForms(long contextID)
    {
      List<MgFormBase> mgFormList = new List<MgFormBase>();
      // Get the collection of values into List and iterate to get MgForms
      List<Task> taskCollection;
      lock (_tasksCollectionLock)
      {
        // The values are copied under the lock, and getForm is called outside it.
        taskCollection = new List<Task>(_tasksCollection.Values);
      }
      foreach (Task task in taskCollection)
      {
        if (task.ContextID == contextID)
        {
          MgFormBase mgForm = task.getForm();
          if (mgForm != null && mgForm.isSubForm() == false)
          {
            mgFormList.Add(mgForm);
          }
        }
      }
      return mgFormList;
    }


    /// <summary>
    /// Cleanup when closing the MDI frame for a non-interactive parallel context
    /// </summary>
    /// <param name="runtimeContext"></param>
    internal void CloseMDIFrameForParallelContext(RuntimeContext runtimeContext)
    {
      RuntimeContext mainRuntimeContext = ContextsManager.GetRuntimeContext(ContextsManager.GlobalcontextID);
      //Condition Check to validate whether this Exec duration is always the last MDI available
      bool isLastParallelMDIContext = ContextsManager.IsLastParallelMDIContext(runtimeContext.ContextID);
      if (runtimeContext.IsMDI || runtimeContext.IsModal)
      {
        // MG-51465
        MgMenu menu = (MgMenu)runtimeContext.FrameForm.getPulldownMenu();
        if (menu != null)
        {
          // Remove menu and its toolbar from GUI
          // release native peer in C#, MG-20959
          if (ContextsManager.LastActivatedMDICtxId == runtimeContext.ContextID || isLastParallelMDIContext)
          {
            // If this context is the last activated or only non interactive context available it's safer to get Last Activated UI
            mainRuntimeContext.RefreshMenusAndStatusBar();
          }
          // The toolbar is removed only when the frame would have created one.
          Commands.addAsync(CommandType.REMOVE_OLD_MENU_BAR, null, runtimeContext.FrameForm, MenuStyle.frameMenu, menu, true);
          // Avoid creating toolbar in case it is removed/not shown due to Mg.ini setting
          if (runtimeContext.FrameForm.ShouldCreateToolbar)
          {
            Commands.addAsync(CommandType.REMOVE_MENU_TOOLBAR, runtimeContext.FrameForm, menu.getToolbar(runtimeContext.FrameForm));
          }
          Commands.beginInvoke();
        }
      }

      runtimeContext.RemoveControlsMapEntriesForMDIFrame();
      if (isLastParallelMDIContext)
      {
        // When this was the last parallel MDI context, the main context remaps its widgets and
        // becomes the last activated one.
        mainRuntimeContext.MapWidgets();
        ContextsManager.LastActivatedMDICtxId = mainRuntimeContext.ContextID;
      }

      runtimeContext.FrameForm = null;
    }

    //This structure is used to identify a task.
    private struct MainPrgKey
    {
      /// <summary>
      /// Default struct equality compares these two fields, so keys with the same context and
      /// ctlIdx match.
      /// </summary>
      private double _contextID;
      private int _ctlIdx;
      internal MainPrgKey(long contextID, int ctlIdx)
      {
        this._contextID = contextID;
        this._ctlIdx = ctlIdx;
      }
    }
  }
}
