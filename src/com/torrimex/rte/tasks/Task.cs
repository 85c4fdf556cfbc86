using System;
using System.Collections.Generic;
using com.torrimex.unipaas;
using com.torrimex.util;
using com.torrimex.util.Xml;
using com.torrimex.unipaas.management.data;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.unipaas.management.tasks.taskTags;
using com.torrimex.unipaas.management.tasks.events;
using com.torrimex.unipaas.management.gui;
using com.torrimex.rte.events;
using com.torrimex.rte.gui;
using com.torrimex.rte.data;
using com.torrimex.rte.utils;
using com.torrimex.rte.exp;


namespace com.torrimex.rte.tasks
{
  /// <summary>
  /// This class represents a task - executable code object
  /// </summary>
  internal class Task : TaskBase
  {
    /// <summary>
    /// Set by TasksManager.OpenPartiallyLoadedTask and cleared by LoadIfPartiallyLoaded before
    /// loading starts.
    /// </summary>
    internal bool IsPartiallyLoaded { get; set; }
    // This flag indicates whether the task  started its close process.
    // It indicates that the task object is invalid and may be accessed
    // from the methods that are excecuted as the result of the close process
    internal bool IsClosing { get; set; }


    internal Task(long contextID)
    {
      ContextID = contextID;
      ActionManager = new ActionManager(this);
      DataView = new DataView(this);
    }


    internal void SetForm(MgForm form)
    {
      base.Form = form;
    }

    /// <summary>
    /// Given the generation, return the ancestor task
    /// </summary>
    /// <param name="generation"></param>
    /// <returns></returns>
    public override ITask GetTaskAncestor(int generation)
    {
      // Int32.Parse throws when the task tag is not numeric. The other lookups here use TryParse
      // and fall back to task 0.
      int taskID = Int32.Parse(getTaskTag());
      TasksManager.DebugAssertNoCircularAncestors(taskID);

      int ancestorTaskID = RTEmanager.CoreExecutor.GetAncestorTaskID(ContextID, taskID, generation);
      return RTEmanager.TasksManager.GetTaskByID(ancestorTaskID);
    }

    public override bool isAborting()
    {
      return IsClosing;
    }

    /// <summary>
    /// Return triggerring task
    /// </summary>
    /// <returns></returns>
    public override ITask GetContextTask()
    {
      int taskId;
      // TryParse leaves taskId at 0 when the tag is not numeric, so the core is asked about task
      // 0.
      int.TryParse(getTaskTag(), out taskId);

      taskId = RTEmanager.CoreExecutor.GetTriggeringTaskID(ContextID, taskId);
      return RTEmanager.TasksManager.GetTaskByID(taskId);
    }


    public override int GetTaskDepth()
    {
      int taskId;
      int.TryParse(getTaskTag(), out taskId);
      return RTEmanager.CoreExecutor.GetTaskDepth(ContextID, taskId);
    }


    /// <summary>
    /// Set the DNObjectReferenceField.AssignedValue to null.
    /// The null mean the runtime has to decided the value itself. It can be api or the databas.
    /// </summary>
    /// <param name="ditIdx">the index in dit of the control</param>
    public override void OnDNControlCreate(int ditIdx)
    {
      if (getCtrl(ditIdx).DNObjectReferenceField != null)
      {
        RTEmanager.CoreExecutor.ResetDNFieldNullVal(ContextID, ditIdx);
      }
    }


    /// <summary>
    /// Retrieves the event names and objects collection key of DnControl
    /// for calling its Destructor and Error events if required.
    /// </summary>
    /// <param name="ditIdx"></param>
    public override void GetDNControlEventsDetails(int ditIdx, out int dnObjectsCollectionKey, out List<string> allTasksDNEventsNames)
    {
      string sAllTasksDNEventsNames;
      RTEmanager.CoreExecutor.GetDNControlEventsDetails(ContextID, ditIdx, out dnObjectsCollectionKey, out sAllTasksDNEventsNames);
      // The core returns a comma-separated list. "a,b" gives ["a", "b"], null gives an empty list,
      // and an empty string gives one empty entry.
      allTasksDNEventsNames = sAllTasksDNEventsNames != null ? new List<string>(sAllTasksDNEventsNames.Split(new char[] { ',' })) : new List<string>();
    }

    /// <summary>
    /// Refresh pixel sires and controls positions in UI objects.
    /// </summary>
    public override void RefreshDisplay()
    {
      getForm().refreshProps();
      getForm().refreshControls(false);
      this._refreshType = 'N';
    }


    /// <summary>
    /// Retrieve the position of the getDataView execution
    /// </summary>
    /// <returns></returns>
    public override int GetDVControlPosition()
    {
      int taskId;
      int.TryParse(getTaskTag(), out taskId);

      return RTEmanager.CoreExecutor.GetDVControlPosition(ContextID, taskId);
    }


    /// <summary>
    /// Retrieve field value from native level (core) along with its null status.
    /// </summary>
    public override void getFieldValue(FieldDef fieldDef, ref string value, ref bool isNull)
    {
      int taskId;
      int.TryParse(getTaskTag(), out taskId);

      // Core field numbers are one-based, so field id 0 is requested as 1.
      RTEmanager.CoreExecutor.GetFieldValue(ContextID, taskId, fieldDef.getId() + 1, ref value, ref isNull);

      // for a null field return its null value, or its default value when it has none
      if (isNull && (fieldDef.getType() != StorageAttribute.DOTNET))
      {
        value = fieldDef.getNullValue() != null ? fieldDef.getNullValue() : fieldDef.getMagicDefaultValue();
        return;
      }

      // DOTNET fields skip the null substitution above and are deserialized even when isNull is
      // set.
      int hasDotDecPartAccordingToSchema;
      // BLOB_VECTOR fields are returned in the XML string format.
      if ((fieldDef.getType() == StorageAttribute.BLOB) || (fieldDef.getType() == StorageAttribute.BLOB_VECTOR) ||
          (fieldDef.getType() == StorageAttribute.DOTNET))
      {
        value = RecordUtils.deSerializeItemVal(value, fieldDef.getType(), fieldDef.getSize(), false, fieldDef.getCellsType(), out hasDotDecPartAccordingToSchema);
      }
      else
      {
        // Other types are deserialized with true and no cells type. The
        // hasDotDecPartAccordingToSchema result is discarded.
        value = RecordUtils.deSerializeItemVal(value, fieldDef.getType(), fieldDef.getSize(), true, StorageAttribute.NONE, out hasDotDecPartAccordingToSchema);
      }
    }




    /// <summary>
    /// This GetField() loads the task if it is partialy loaded, before calling the base.GetField.
    /// For a non partially loaded task it behaves as the base.GetField()
    /// </summary>
    public override FieldDef getField(int fldId)
    {
      // Loading first ensures the field table is filled before the base lookup runs.
      LoadIfPartiallyLoaded();
      return base.getField(fldId);
    }


    /// <summary>
    /// Loads the task if it is partialy loaded.
    /// The task elements are loaded from the core using Core.SerializeTask 
    ///   and are processed in ReInitInnerObjects
    /// </summary>
    internal void LoadIfPartiallyLoaded()
    {
      if (IsPartiallyLoaded)
      {
        // The flag is cleared before loading, so a getField call made during ReInitInnerObjects
        // does not start a second load.
        IsPartiallyLoaded = false;
        int taskTag = Int32.Parse(getTaskTag());
        string serializedTask = RTEmanager.CoreExecutor.SerializeTask(ContextID, taskTag);
        // ReInitInnerObjects and TasksManager.InitInnerObjects read the parser from the current
        // runtime context. It is swapped for the serialized task and restored afterwards.
        XmlParser oldCtlPrsr = Manager.GetCurrentRuntimeContext().Parser;
        XmlParser parser = new XmlParser(serializedTask);

        Manager.GetCurrentRuntimeContext().Parser = parser;

        // The loop ends when a handler returns false, for example at "/task" or "/xml".
        while ((ReInitInnerObjects(parser.getNextTag()))) { }

        Manager.GetCurrentRuntimeContext().Parser = oldCtlPrsr;
      }
    }


    /// <summary>
    /// This is the same body as TasksManger.InitInnerObjects() - with some exceptions:
    /// (1) InitInnerObjects() belongs to the TasksManager, but ReInitInnerObjects() to the task itself
    /// (2) InitInnerObjects() does not read the current task attributes,
    ///     but ReInitInnerObjects() does
    /// </summary>
    private bool ReInitInnerObjects(string currTagName)
    {
      XmlParser parser = Manager.GetCurrentRuntimeContext().Parser;
      if (currTagName == "task")
      {
        fillAttributes(); // This is similar to TasksManger.InitInnerObjects(), but here we also
                          // re-fill some attributes
        while ((initInnerObjects(parser.getNextTag(), null))) { }
      }
      else
      {
        Task t = null;
        // Tags other than "task" go to TasksManager. Its return value decides whether reading goes
        // on, and the task it may create is discarded.
        return RTEmanager.TasksManager.InitInnerObjects(currTagName, ContextID, null, ref t);
      }

      return true;
    }

    /// <summary>
    /// Retrieve field value to be displayed. 
    /// </summary>
    public override void getFieldDisplayValue(FieldDef fieldDef, ref string value, ref bool isNull)
    {
      getFieldValue(fieldDef, ref value, ref isNull);
      // For display, a null value becomes the null display text, or the default value when there
      // is none. DOTNET values are left as read.
      if (isNull && (fieldDef.getType() != StorageAttribute.DOTNET))
      {
        value = fieldDef.getNullDisplay() != null ? fieldDef.getNullDisplay() : fieldDef.getMagicDefaultValue();
      }
    }


    /// <summary>
    /// UpdateFieldValue() sends the new value and null status to the native level (core).
    /// And initiates the recompute process.
    /// </summary>
    public override void UpdateFieldValueAndStartRecompute(FieldDef fieldDef, string value, bool isNull)
    {
      // Before the task prefix has run, the value is not sent and no recompute starts.
      if (TaskPrefixExecuted)
      { // see doc at TaskPrefixExecuted
        int taskId;
        int.TryParse(getTaskTag(), out taskId);
        bool dotDecPartAccordingToSchema = (fieldDef.getType() == StorageAttribute.BLOB ||
                                            fieldDef.getType() == StorageAttribute.BLOB_VECTOR);
        // A null value is sent as an empty string with isNull true. Only BLOB and BLOB_VECTOR are
        // serialized with the schema flag set.
        value = isNull ? String.Empty : RecordUtils.serializeItemVal(value, fieldDef.getType(), fieldDef.getCellsType(), dotDecPartAccordingToSchema);
        RTEmanager.CoreExecutor.UpdateFieldValueAndStartRecompute(ContextID, taskId, fieldDef.getId() + 1, value, isNull);
      }
    }


    /// <summary>
    /// Get field's null status from native level (core).
    /// </summary>
    public override bool IsFieldNull(FieldDef fieldDef)
    {
      int taskId;
      int.TryParse(getTaskTag(), out taskId);
      // Here the field number comes before taskId, unlike the GetFieldValue call.
      return RTEmanager.CoreExecutor.IsFieldNull(ContextID, fieldDef.getId() + 1, taskId);
    }


    /// <param name="parentForm"></param>
    internal void FillData(MgFormBase parentForm)
    {
      XmlParser parser = Manager.GetCurrentRuntimeContext().Parser;
      fillAttributes();
      // AddTask throws on a duplicate tag, and this happens before any inner object is read.
      TasksManager.AddTask(getTaskTag(), this);

      if (isMainProg())
      {
        // A main program is registered under its context and ctlIdx. An earlier entry with the
        // same key is replaced.
        TasksManager.AddMainProgram(ContextID, getCtlIdx(), getTaskTag());
      }


      while ((initInnerObjects(parser.getNextTag(), parentForm))) { }
    }


    /// <summary>
    /// Construct the proper MgForm per platform 
    /// </summary>
    /// <returns></returns>
    public override MgFormBase ConstructMgForm(ref bool alreadySetParentForm)
    {
      return new MgForm();
    }

    /// <summary>
    /// Calculate the exppression. 
    /// </summary>
    public override string CalculateExpression(int expId, StorageAttribute resType, int length, bool contentTypeUnicode, StorageAttribute resCellType)
    {
      int taskId;
      int.TryParse(getTaskTag(), out taskId);

      return new RteExpressionEvaluator().EvaluateCoreExpression(ContextID, taskId, expId, resType, contentTypeUnicode, resCellType);
    }


    /// <summary>
    /// Init form (including task prefix) 
    /// Main program task exception: when MDI parallel context is executed, form creation is made on a hidden mediator form to skip flicker
    /// </summary>
    public override ITask InitForm()
    {
      if (Form != null)
      {
        RuntimeContext context = ContextsManager.GetRuntimeContext(ContextID);
        // In a parallel context whose form has an MDI frame parent, the mediator form is used.
        // Otherwise the first SDI frame of the context becomes its FrameForm, and later SDI frames
        // do not replace it.
        if (context.IsParallel && Form.ParentForm != null && Form.ParentForm.IsMDIFrame)
        { // Mediator form
          ((MgForm)Form).InitMainProgramFormForParallelContext();
        }
        else if (Form.IsSDIFrame && context.FrameForm == null)
        { // MG-21242
          context.FrameForm = Form; 
        }
      }

      return base.InitForm();
    }
  }
}
