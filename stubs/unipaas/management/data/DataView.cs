// Stand-in for the maker's data-view classes (namespace com.torrimex.unipaas.management.data): a task's
// data view, its fields table and field definitions read from the task XML.
using System;
using System.Collections.Generic;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.util;

namespace com.torrimex.unipaas.management.data
{
    public abstract class DataViewBase
    {
        protected internal TaskBase _task;
        protected internal FieldsTable _fieldsTab;
        protected Dictionary<int, DcValues> _dcValsCollection = new Dictionary<int, DcValues>();

        public bool IsEmptyDataview { get; private set; }

        public virtual FieldsTable GetFieldsTab() { return _fieldsTab; }

        public void setEmptyDataview(bool emptyDataview) { IsEmptyDataview = emptyDataview; }

        public DcValues getDcValues(int dcValId)
        {
            DcValues dcValues;
            return _dcValsCollection.TryGetValue(dcValId, out dcValues) ? dcValues : null;
        }
    }

    public class FieldsTable
    {
        protected List<FieldDef> _fields = new List<FieldDef>();

        /// <summary>the definition of the field element at the parser's index</summary>
        protected virtual FieldDef initField(DataViewBase dataview)
        {
            var field = new FieldDef(_fields.Count);
            field.fillData();
            return field;
        }

        internal void AddField(DataViewBase dataview) { _fields.Add(initField(dataview)); }

        public FieldDef getField(int id) { return id >= 0 && id < _fields.Count ? _fields[id] : null; }

        public int getSize() { return _fields.Count; }
    }

    public class FieldDef
    {
        public static string _default_date;

        private readonly int _id;
        private string _varName;
        private StorageAttribute _type = StorageAttribute.ALPHA, _cellsType = StorageAttribute.NONE;
        private int _size;
        private string _picture, _nullValue, _nullDisplay, _defaultValue = "";

        public FieldDef(int id)
        {
            _id = id;
        }

        /// <summary>reads the field element at the parser's index: name, type, size, picture, null_value, null_display, default, cells</summary>
        public void fillData()
        {
            Dictionary<string, string> attributes = Manager.GetCurrentRuntimeContext().Parser.ReadAttributes();
            string value;
            if (attributes.TryGetValue("name", out value)) _varName = value;
            if (attributes.TryGetValue("type", out value)) _type = (StorageAttribute)value[0];
            if (attributes.TryGetValue("cells", out value)) _cellsType = (StorageAttribute)value[0];
            if (attributes.TryGetValue("size", out value)) _size = int.Parse(value);
            attributes.TryGetValue("picture", out _picture);
            attributes.TryGetValue("null_value", out _nullValue);
            attributes.TryGetValue("null_display", out _nullDisplay);
            if (attributes.TryGetValue("default", out value)) _defaultValue = value;
        }

        public int getId() { return _id; }
        public StorageAttribute getType() { return _type; }
        public StorageAttribute getCellsType() { return _cellsType; }
        public int getSize() { return _size; }
        public string getPicture() { return _picture ?? _size.ToString(); }
        public string getNullValue() { return _nullValue; }
        public string getNullDisplay() { return _nullDisplay; }
        public string getMagicDefaultValue() { return _defaultValue; }
        public string getVarName() { return _varName; }
        public virtual string getName() { return _varName; }

        public override string ToString() { return "field:" + (_id + 1); }
    }

    public class Field : FieldDef
    {
        protected DataViewBase _dataview;

        public Field(int id) : base(id)
        {
        }

        public TaskBase getTask() { return _dataview._task; }
    }
}
