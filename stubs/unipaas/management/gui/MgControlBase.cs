// Stand-in for the maker's control base class (com.torrimex.unipaas.management.gui.MgControlBase): a form's
// control built from the task XML's control element: its type, field, picture and properties.
using System;
using System.Collections.Generic;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.data;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.util;

namespace com.torrimex.unipaas.management.gui
{
    public partial class MgControlBase : GuiMgControl
    {
        private readonly PropertyTable _props;
        private MgFormBase _form;
        private int _parentIdx = -1, _fieldIdx = -1;
        private string _picture;
        private ImeParam _imeParam;

        public MgControlType Type { get; private set; }
        public string ControlName { get; private set; }
        internal string Name { get; set; }
        internal int Index { get; set; }
        /// <summary>the value the control shows</summary>
        public string Text { get; set; }
        public bool ModifiedByUser { get; set; }
        public bool KeyStrokeOn { get; set; }
        public bool InControl { get; set; }
        public bool ClipBoardDataExists { get; set; }
        public object DNObjectReferenceField { get; private set; }

        public MgControlBase()
        {
            _props = new PropertyTable(this);
        }

        public MgControlBase(MgControlType type, TaskBase task, int parentControl)
            : this(type, task.getForm(), parentControl)
        {
        }

        public MgControlBase(MgControlType type, MgFormBase parentMgForm, int parentControlIdx)
            : this()
        {
            Type = type;
            _form = parentMgForm;
            _parentIdx = parentControlIdx;
        }

        internal static MgControlType TypeByName(string name)
        {
            return (MgControlType)Enum.Parse(typeof(MgControlType), "CTRL_TYPE_" + (name == "richedit" ? "RICH_EDIT" : name.ToUpperInvariant()));
        }

        /// <summary>the control element's attributes: name, field (numbered from 1), picture, value and properties</summary>
        internal void fillData(Dictionary<string, string> attributes)
        {
            string value;
            if (attributes.TryGetValue("name", out value)) ControlName = value;
            if (attributes.TryGetValue("field", out value)) _fieldIdx = int.Parse(value) - 1;
            if (attributes.TryGetValue("picture", out value)) _picture = value;
            if (attributes.TryGetValue("value", out value)) Text = value;
            if (attributes.TryGetValue("dnfield", out value)) DNObjectReferenceField = value;
            _props.FillFrom(attributes);
        }

        public override string ToString()
        {
            return Name ?? "ctrl:" + (_form != null ? _form.Id : "") + "." + (Index + 1);
        }

        public MgFormBase getForm() { return _form; }
        public MgFormBase getTopMostForm() { return _form.getTopMostForm(); }
        public int getDitIdx() { return Index + 1; }
        public MgControlBase getParent() { return _parentIdx >= 0 ? _form.getCtrl(_parentIdx) : null; }
        internal void RemoveRefs() { }

        public FieldDef getField()
        {
            return _fieldIdx >= 0 && _form.getTask() != null ? _form.getTask().getField(_fieldIdx) : null;
        }

        public int GetVarIndex() { return _fieldIdx + 1; }

        public string Picture { get { return _picture ?? (getField() != null ? getField().getPicture() : null); } }

        public override bool IsTableChild
        {
            get
            {
                MgControlBase parent = getParent();
                return parent != null && (parent.Type == MgControlType.CTRL_TYPE_COLUMN || parent.Type == MgControlType.CTRL_TYPE_TABLE);
            }
        }

        public bool IsRepeatable { get { return IsTableChild; } }

        public int getDisplayLine(bool useLineZeroForNonRepeatable)
        {
            return IsRepeatable ? _form.DisplayLine : useLineZeroForNonRepeatable ? 0 : _form.DisplayLine;
        }

        // ---- properties ----
        public void setProp(int propId, string value) { _props.Set(propId, value); }
        public Property getProp(int propId) { return _props.Get(propId); }

        /// <summary>the property with its value computed; null when the control has none</summary>
        public Property GetComputedProperty(int propId)
        {
            Property prop = getProp(propId);
            if (prop != null)
                prop.Compute();
            return prop;
        }

        public bool GetComputedBooleanProperty(int propId, bool defaultValue)
        {
            Property prop = getProp(propId);
            return prop != null ? prop.ComputeBoolean() : defaultValue;
        }

        /// <summary>computes the property; its value stays for the state queries</summary>
        public bool checkProp(int propId, bool defaultValue)
        {
            return GetComputedBooleanProperty(propId, defaultValue);
        }

        /// <summary>the property's last computed value (computed now when it never was)</summary>
        private bool BooleanProp(int propId, bool defaultValue)
        {
            Property prop = getProp(propId);
            if (prop == null)
                return defaultValue;
            if (prop.Value == null)
                prop.Compute();
            return prop.Value == "1" || prop.Value == "Y" || prop.Value == "true";
        }

        internal void RefreshProps()
        {
            foreach (Property prop in _props.Values)
                prop.RefreshDisplay(true);
        }

        public bool isVisible() { return BooleanProp(PropInterface.PROP_CODE_IS_VISIBLE, true); }
        public bool isEnabled() { return BooleanProp(PropInterface.PROP_CODE_IS_ENABLED, true); }
        public bool isModifiable() { return BooleanProp(PropInterface.PROP_CODE_IS_MODIFIABLE, true); }

        public bool IsParkable(bool moveByTab)
        {
            return Type != MgControlType.CTRL_TYPE_LABEL && Type != MgControlType.CTRL_TYPE_TABLE && Type != MgControlType.CTRL_TYPE_COLUMN
                   && isVisible() && isEnabled() && BooleanProp(PropInterface.PROP_CODE_IS_PARKABLE, true);
        }

        // ---- value ----
        /// <summary>shows the value of the control's field as the task reads it</summary>
        public void ComputeAndRefreshDisplayValue(bool forceRefresh)
        {
            FieldDef field = getField();
            if (field == null)
                return;
            string value = null;
            bool isNull = false;
            _form.getTask().getFieldDisplayValue(field, ref value, ref isNull);
            if (forceRefresh || value != Text)
            {
                Text = value;
                Commands.addAsync(CommandType.SET_VALUE, this, getDisplayLine(false), value);
            }
        }

        // ---- kinds ----
        public bool isChoiceControl() { return Type == MgControlType.CTRL_TYPE_COMBO || Type == MgControlType.CTRL_TYPE_LIST || Type == MgControlType.CTRL_TYPE_RADIO || Type == MgControlType.CTRL_TYPE_TAB; }
        public bool isRichEditControl() { return Type == MgControlType.CTRL_TYPE_RICH_EDIT; }
        public bool IsDotNetControl() { return Type == MgControlType.CTRL_TYPE_DOTNET; }
        public bool isTextOrTreeEdit() { return Type == MgControlType.CTRL_TYPE_TEXT || Type == MgControlType.CTRL_TYPE_TREE; }

        // ---- focus ----
        public void SetFocus(MgControlBase ctrl, int line, bool focusNeedsToBeSet, bool activateForm)
        {
            if (focusNeedsToBeSet)
                Commands.addAsync(CommandType.CONTROL_SET_FOCUS, ctrl, line, activateForm ? 1 : 0);
        }

        // ---- editing ----
        public PIC getPIC() { return new PIC(Picture ?? "", getField() != null ? getField().getType() : StorageAttribute.ALPHA, 0); }
        public ImeParam GetImeParam(int imeMsg) { return _imeParam; }
        public void SaveImeParam(ImeParam imeParam) { _imeParam = imeParam; }
    }
}
