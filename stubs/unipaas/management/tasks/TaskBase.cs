// Stand-in for the maker's task base class (com.torrimex.unipaas.management.tasks.TaskBase): a task built
// from the task XML the engine hands over (its own plainest format, see README): attributes, fields, form.
using System;
using System.Collections.Generic;
using com.torrimex.unipaas.management.data;
using com.torrimex.unipaas.management.events;
using com.torrimex.unipaas.management.gui;
using com.torrimex.util;
using com.torrimex.util.Xml;

namespace com.torrimex.unipaas.management.tasks
{
    public abstract class TaskBase : ITask
    {
        private string _taskTag;
        private int _ctlIdx, _compIdx;
        private bool _isMainProg;
        private string _menusFileURL;
        private byte[] _menusContent = new byte[0];
        private MgControlBase _lastParkedCtrl;
        protected char _refreshType;

        public long ContextID { get; set; }
        public IActionManager ActionManager { get; set; }
        public DataViewBase DataView { get; set; }
        public MgFormBase Form { get; set; }
        public bool IsInteractive { get; set; }
        public bool IsSubForm { get; set; }
        public TaskBase StudioParentTask { get; set; }
        public bool TaskPrefixExecuted { get; set; }
        public bool DataViewWasRetrieved { get; set; }
        public MgControlBase CurrentEditingControl { get; set; }
        public bool IsBlockingBatch { get; private set; }
        public string IconFileName { get; private set; }

        protected TaskBase()
        {
            IsInteractive = true;
        }

        public string getTaskTag() { return _taskTag; }
        public void setTaskId(string taskTag) { _taskTag = taskTag; }
        public int getCtlIdx() { return _ctlIdx; }
        public int getCompIdx() { return _compIdx; }
        public bool isMainProg() { return _isMainProg; }
        public string getMenusFileURL() { return _menusFileURL; }
        public byte[] getMenusContent() { return _menusContent; }
        public void setMenusContent(byte[] content) { _menusContent = content; }
        public MgFormBase getForm() { return Form; }
        public MgFormBase getTopMostForm() { return Form != null ? Form.getTopMostForm() : null; }
        public MgControlBase getCtrl(int idx) { return Form != null ? Form.getCtrl(idx) : null; }
        public MgControlBase getLastParkedCtrl() { return _lastParkedCtrl; }
        public void setLastParkedCtrl(MgControlBase ctrl) { _lastParkedCtrl = ctrl; }

        public void SetActiveHighlightRowState(bool state)
        {
            if (Form != null)
                Form.SetActiveRowState(state);
        }

        /// <summary>the task's mode (the engine's letter); the flow monitor gets the change</summary>
        public void setMode(char mode)
        {
            if (Manager.FlowMonitor != null)
                Manager.FlowMonitor.addTaskCngMode(ContextID, mode);
        }

        public virtual FieldDef getField(int fldId)
        {
            return DataView.GetFieldsTab().getField(fldId);
        }

        /// <summary>reads the attributes of the task element at the parser's index</summary>
        public void fillAttributes()
        {
            Dictionary<string, string> attributes = Manager.GetCurrentRuntimeContext().Parser.ReadAttributes();
            string value;
            if (attributes.TryGetValue("id", out value)) _taskTag = value;
            if (attributes.TryGetValue("ctl", out value)) _ctlIdx = int.Parse(value);
            if (attributes.TryGetValue("comp", out value)) _compIdx = int.Parse(value);
            if (attributes.TryGetValue("main", out value)) _isMainProg = value == "Y";
            if (attributes.TryGetValue("interactive", out value)) IsInteractive = value == "Y";
            if (attributes.TryGetValue("blocking", out value)) IsBlockingBatch = value == "Y";
            if (attributes.TryGetValue("icon", out value)) IconFileName = value;
            if (attributes.TryGetValue("menus", out value)) _menusFileURL = value;
        }

        /// <summary>reads the task element's inner element at the parser's index; false at the task's end</summary>
        public bool initInnerObjects(string foundTagName, MgFormBase parentForm)
        {
            XmlParser parser = Manager.GetCurrentRuntimeContext().Parser;
            switch (foundTagName)
            {
                case null:
                case "/task":
                    return false;
                case "field":
                    DataView._fieldsTab.AddField(DataView);
                    break;
                case "form":
                    bool alreadySetParentForm = false;
                    Form = ConstructMgForm(ref alreadySetParentForm);
                    Form.fillData(this, parentForm);
                    break;
                case "menus":
                    int start = parser.getXMLdata().IndexOf("<menus", parser.getCurrIndex());
                    int end = parser.getXMLdata().IndexOf("</menus>", start);
                    _menusContent = System.Text.Encoding.Unicode.GetBytes(parser.getXMLdata().Substring(start, end + 8 - start));
                    parser.setCurrIndex(end + 8);
                    break;
                default:
                    parser.setCurrIndex2EndOfTag();
                    break;
            }
            return true;
        }

        /// <summary>prepares the form on the task's data view</summary>
        public virtual ITask InitForm()
        {
            DataView.GetFieldsTab();
            if (Form != null)
                Form.InitForm();
            return this;
        }

        public abstract string CalculateExpression(int expId, StorageAttribute resType, int length, bool contentTypeUnicode, StorageAttribute resCellType);
        public abstract MgFormBase ConstructMgForm(ref bool alreadySetParentForm);
        public abstract ITask GetContextTask();
        public abstract void GetDNControlEventsDetails(int ditIdx, out int dnObjectsCollectionKey, out List<string> allTasksDNEventsNames);
        public abstract int GetDVControlPosition();
        public abstract void getFieldDisplayValue(FieldDef fieldDef, ref string value, ref bool isNull);
        public abstract void getFieldValue(FieldDef fieldDef, ref string value, ref bool isNull);
        public abstract ITask GetTaskAncestor(int generation);
        public abstract int GetTaskDepth();
        public abstract bool isAborting();
        public abstract bool IsFieldNull(FieldDef fieldDef);
        public abstract void OnDNControlCreate(int ditIdx);
        public abstract void RefreshDisplay();
        public abstract void UpdateFieldValueAndStartRecompute(FieldDef fieldDef, string value, bool isNull);

        public override string ToString() { return "task:" + _taskTag; }
    }
}
