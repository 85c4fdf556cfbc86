// Stand-in for the maker's form base class (com.torrimex.unipaas.management.gui.MgFormBase): a task's form
// built from the task XML's form element (its attributes and control elements, see README), its properties,
// status bar, table and tree, as the runtime's forms use them.
using System;
using System.Collections.Generic;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.util;
using com.torrimex.util.Xml;

namespace com.torrimex.unipaas.management.gui
{
    public partial class MgFormBase : GuiMgForm
    {
        private static int _serial;
        private readonly PropertyTable _props;
        private MgStatusBar _statusBar;
        private MgControlBase _subFormCtrl;
        private bool _isFrame, _isHelpWindow;
        internal MgTreeBase _mgTree;
        protected TaskBase _task;

        public ControlTable CtrlTab { get; private set; }
        public MgFormBase ParentForm { get; set; }
        public bool Opened { get; set; }
        public bool FormRefreshed { get; set; }
        public bool ErrorOccured { get; set; }
        public int DisplayLine { get; set; }
        public string Title { get; private set; }
        /// <summary>the size the person gave the form: WIDTH,HEIGHT</summary>
        public string UserSize { get; set; }
        public bool LayoutSuspended { get; private set; }
        public DVControlManager DVControlManager { get; private set; }

        public MgFormBase()
        {
            Id = "#" + (++_serial);
            _props = new PropertyTable(this);
            CtrlTab = new ControlTable();
            DVControlManager = new DVControlManager(this);
        }

        /// <summary>the form's id in the names of it and its objects: its task's id, else #N</summary>
        internal string Id { get; private set; }

        public override string ToString() { return "form:" + Id; }

        public TaskBase getTask() { return _task; }

        /// <summary>reads the form element at the parser's index: window, title, frame, help, statusbar, rows, then its controls</summary>
        internal void fillData(TaskBase task, MgFormBase parentForm)
        {
            _task = task;
            Id = task.getTaskTag();
            ParentForm = parentForm ?? (task.isMainProg() ? Manager.FindMDIFrame() : null);
            XmlParser parser = Manager.GetCurrentRuntimeContext().Parser;
            Dictionary<string, string> attributes = parser.ReadAttributes();
            bool empty = parser.WasEmptyTag();
            string value;
            if (attributes.TryGetValue("window", out value)) setProp(358, ((int)Enum.Parse(typeof(WindowType), value)).ToString());
            if (attributes.TryGetValue("title", out value)) Title = value;
            if (attributes.TryGetValue("frame", out value)) _isFrame = value == "Y";
            if (attributes.TryGetValue("help", out value)) _isHelpWindow = value == "Y";
            if (attributes.TryGetValue("statusbar", out value)) _statusBar = new MgStatusBar(this, int.Parse(value));
            if (attributes.TryGetValue("rows", out value)) setRowsInPage(int.Parse(value));
            _props.FillFrom(attributes);

            string tag;
            while (!empty && (tag = parser.getNextTag()) != null && tag != "/form")
            {
                if (tag == "control")
                {
                    Dictionary<string, string> controlAttributes = parser.ReadAttributes();
                    string parent;
                    int parentIdx = controlAttributes.TryGetValue("parent", out parent) ? int.Parse(parent) - 1 : -1;
                    MgControlType type = MgControlBase.TypeByName(controlAttributes["type"]);
                    MgControlBase ctrl = ConstructMgControl(type, this, parentIdx);
                    CtrlTab.addControl(ctrl);
                    ctrl.fillData(controlAttributes);
                }
                else
                    parser.setCurrIndex2EndOfTag();
            }
            if (!empty)
                parser.setCurrIndex2EndOfTag();
        }

        public virtual MgControlBase ConstructMgControl() { return new MgControlBase(); }
        public virtual MgControlBase ConstructMgControl(MgControlType type, TaskBase task, int parentControl) { return new MgControlBase(type, task, parentControl); }
        protected virtual MgControlBase ConstructMgControl(MgControlType type, MgFormBase parentMgForm, int parentControlIdx) { return new MgControlBase(type, parentMgForm, parentControlIdx); }

        internal MgControlBase CreateControl(MgControlType type)
        {
            return ConstructMgControl(type, this, -1);
        }

        // ---- properties ----
        public void setProp(int propId, string value) { _props.Set(propId, value); }
        public Property getProp(int propId) { return _props.Get(propId); }

        private int IntProp(int propId, int defaultValue)
        {
            Property prop = getProp(propId);
            int value;
            return prop != null && int.TryParse(prop.Compute(), out value) ? value : defaultValue;
        }

        /// <summary>shows the form's display properties (not its window and geometry settings)</summary>
        public void refreshProps()
        {
            foreach (Property prop in _props.Values)
                if (PropInterface.ByName.ContainsValue(prop.Id))
                    prop.RefreshDisplay(true);
        }

        public void refreshPropsOnExpression()
        {
            foreach (Property prop in _props.Values)
                if (prop.isExpression())
                    prop.RefreshDisplay(false);
        }

        public void refreshControls(bool onlyRepeatable)
        {
            foreach (MgControlBase ctrl in CtrlTab.Controls)
                if (!onlyRepeatable || ctrl.IsRepeatable)
                    ctrl.ComputeAndRefreshDisplayValue(true);
        }

        internal void InitForm()
        {
        }

        // ---- window ----
        public WindowType ConcreteWindowType { get { return (WindowType)IntProp(358, (int)WindowType.SDI_DOC); } }
        public bool IsSDIFrame { get { return _isFrame && ConcreteWindowType == WindowType.SDI_DOC; } }
        /// <summary>the application's MDI frame: a top-level MDI parent form</summary>
        public bool IsMDIFrame { get { return ConcreteWindowType == WindowType.MDIP && ParentForm == null; } }
        /// <summary>an SDI or MDI frame, or its context's frame (a parallel context's is on the mediator form)</summary>
        internal bool IsFrame
        {
            get
            {
                RuntimeContextBase context = _task != null ? Manager.GetRuntimeContext(_task.ContextID) : null;
                return IsSDIFrame || IsMDIFrame || (context != null && context.FrameForm == this);
            }
        }
        public bool IsHelpWindow { get { return _isHelpWindow; } }
        public bool IsFloatingToolOrModal { get { return ConcreteWindowType == WindowType.MODAL || ConcreteWindowType == WindowType.FLOATING || ConcreteWindowType == WindowType.TOOL; } }
        public bool IsValidWindowTypeForWidowList { get { return !isSubForm() && !IsMDIFrame && !_isHelpWindow; } }
        public bool isDialog() { return ConcreteWindowType == WindowType.MODAL; }
        public WindowPosition GetStartupPosition() { return (WindowPosition)IntProp(275, (int)WindowPosition.CUSTOMIZED); }
        public void startupPosition() { Commands.addAsync(CommandType.SET_WINDOW_POSITION, this, 0, GetStartupPosition()); }

        /// <summary>a size in the form's unit of measure, in pixels (factor X or Y points per pixel)</summary>
        public int uom2pix(int value, bool isX)
        {
            int factor = IntProp(isX ? 35 : 34, 1);
            return (WinUom)IntProp(50, (int)WinUom.PIX) == WinUom.PIX ? value : value / Math.Max(1, factor);
        }

        public void SuspendLayout() { LayoutSuspended = true; Commands.Invoke("SUSPEND_LAYOUT", this); }
        public void ResumeLayout() { LayoutSuspended = false; Commands.Invoke("RESUME_LAYOUT", this); }

        // ---- controls ----
        public MgControlBase getCtrl(int idx) { return CtrlTab.getCtrl(idx); }

        public void removeRefsToCtrls()
        {
            foreach (MgControlBase ctrl in CtrlTab.Controls)
                ctrl.RemoveRefs();
        }

        public bool isSubForm() { return _subFormCtrl != null; }
        public MgControlBase getSubFormCtrl() { return _subFormCtrl; }

        protected void setSubFormCtrl(MgControlBase subFormCtrl)
        {
            _subFormCtrl = subFormCtrl;
            if (subFormCtrl != null)
                ParentForm = subFormCtrl.getForm();
        }

        public MgFormBase getTopMostForm()
        {
            MgFormBase form = this;
            while (form.isSubForm() && form.ParentForm != null)
                form = form.ParentForm;
            return form;
        }

        /// <summary>the frame form (MDI or SDI frame) above this form; null when there is none</summary>
        public MgFormBase getTopMostFrameForm()
        {
            for (MgFormBase form = getTopMostForm(); form != null; form = form.ParentForm)
                if (form.IsFrame)
                    return form;
            return null;
        }

        // ---- status bar ----
        public MgStatusBar GetStatusBar(bool create) { return _statusBar; }

        private MgStatusBar FindStatusBar()
        {
            MgFormBase frame = getTopMostFrameForm();
            return _statusBar ?? getTopMostForm()._statusBar ?? (frame != null ? frame._statusBar : null);
        }

        public void UpdateStatusBar(int paneIdx, string text, bool soundBeep)
        {
            MgStatusBar statusBar = FindStatusBar();
            if (statusBar != null)
                statusBar.SetPaneText(paneIdx, text, soundBeep);
        }

        internal void ClearStatusBar()
        {
            MgStatusBar statusBar = FindStatusBar();
            if (statusBar != null)
                statusBar.Clear();
        }


        // ---- tree ----
        public MgTreeBase getMgTree() { return _mgTree; }
        public bool hasTree() { return _mgTree != null; }
    }

    /// <summary>a form's controls, in the order of the task XML</summary>
    public class ControlTable
    {
        internal readonly List<MgControlBase> Controls = new List<MgControlBase>();

        public void addControl(MgControlBase ctrl)
        {
            ctrl.Index = Controls.Count;
            Controls.Add(ctrl);
        }

        public MgControlBase getCtrl(int idx) { return idx >= 0 && idx < Controls.Count ? Controls[idx] : null; }

        public int getSize() { return Controls.Count; }
    }

    /// <summary>a form's status bar: panes 0 (messages and errors) to PanesCount - 1</summary>
    public class MgStatusBar
    {
        private readonly MgFormBase _form;
        private readonly List<MgControlBase> _panes = new List<MgControlBase>();

        internal MgStatusBar(MgFormBase form, int panesCount)
        {
            _form = form;
            for (int i = 0; i < panesCount; i++)
            {
                MgControlBase pane = form.CreateControl(MgControlType.CTRL_TYPE_LABEL);
                pane.Name = "pane:" + form.Id + "." + i;
                _panes.Add(pane);
            }
        }

        public int PanesCount { get { return _panes.Count; } }

        public MgControlBase getPane(int idx) { return idx >= 0 && idx < _panes.Count ? _panes[idx] : null; }

        internal void SetPaneText(int idx, string text, bool soundBeep)
        {
            MgControlBase pane = getPane(idx);
            if (pane == null)
                return;
            pane.Text = text;
            Commands.addAsync(CommandType.SET_TEXT, pane, 0, text, 0);
            if (soundBeep)
                Commands.addAsync(CommandType.BEEP, pane);
            Commands.beginInvoke();
        }

        internal void Clear()
        {
            for (int i = 0; i < _panes.Count; i++)
                SetPaneText(i, "", false);
        }

        public void RefreshPanes()
        {
            foreach (MgControlBase pane in _panes)
                Commands.addAsync(CommandType.SET_TEXT, pane, 0, pane.Text ?? "", 0);
            Commands.beginInvoke();
        }

        public override string ToString() { return "statusbar:" + _form.Id; }
    }
}
