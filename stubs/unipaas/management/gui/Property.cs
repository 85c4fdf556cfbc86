// Stand-in for the maker's properties (namespace com.torrimex.unipaas.management.gui): a form's or a control's
// property, given in the task XML as a value or as an expression ("exp:N", computed by the task).
using System;
using System.Collections.Generic;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.util;

namespace com.torrimex.unipaas.management.gui
{
    public static class PropInterface
    {
        public const int PROP_CODE_IS_VISIBLE = 1;
        public const int PROP_CODE_IS_ENABLED = 2;
        public const int PROP_CODE_IS_PARKABLE = 3;
        public const int PROP_CODE_IS_MODIFIABLE = 4;
        public const int PROP_CODE_ALLOW_SORT = 5;
        public const int PROP_CODE_RECOMPUTE_WHEN_HIDDEN = 6;
        public const int PROP_TYPE_CURRENT_CHOICE = 7;
        public const int PROP_TYPE_TEXT = 8;
        public const int PROP_TYPE_FILL_MODIFY = 315;
        public const int PROP_TYPE_AUTO_WIDE = 60;
        public const int PROP_TYPE_KEYBOARD_LANGUAGE = 316;

        /// <summary>the task XML's attribute names of properties ("prop.N" names any property by its number)</summary>
        internal static readonly Dictionary<string, int> ByName = new Dictionary<string, int>
        {
            { "visible", PROP_CODE_IS_VISIBLE }, { "enabled", PROP_CODE_IS_ENABLED }, { "parkable", PROP_CODE_IS_PARKABLE },
            { "modifiable", PROP_CODE_IS_MODIFIABLE }, { "allow_sort", PROP_CODE_ALLOW_SORT },
            { "recompute_when_hidden", PROP_CODE_RECOMPUTE_WHEN_HIDDEN }, { "choice", PROP_TYPE_CURRENT_CHOICE },
            { "text", PROP_TYPE_TEXT }, { "fill_modify", PROP_TYPE_FILL_MODIFY },
            { "auto_wide", PROP_TYPE_AUTO_WIDE }, { "keyboard_language", PROP_TYPE_KEYBOARD_LANGUAGE }
        };

        internal static string NameOf(int id)
        {
            foreach (KeyValuePair<string, int> entry in ByName)
                if (entry.Value == id)
                    return entry.Key;
            return "prop." + id;
        }

        internal static bool IsBoolean(int id) { return id != PROP_TYPE_TEXT && id != PROP_TYPE_CURRENT_CHOICE && id < 100; }
    }

    /// <summary>a form's or a control's properties, by id</summary>
    internal class PropertyTable
    {
        private readonly Dictionary<int, Property> _props = new Dictionary<int, Property>();
        private readonly object _owner;

        internal PropertyTable(object owner)
        {
            _owner = owner;
        }

        internal IEnumerable<Property> Values { get { return _props.Values; } }

        internal void Set(int propId, string value)
        {
            Property prop;
            if (_props.TryGetValue(propId, out prop))
                prop.SetValue(value);
            else
                _props[propId] = new Property(propId, _owner, value);
        }

        internal Property Get(int propId)
        {
            Property prop;
            return _props.TryGetValue(propId, out prop) ? prop : null;
        }

        /// <summary>the task XML's attributes that name properties</summary>
        internal void FillFrom(Dictionary<string, string> attributes)
        {
            foreach (KeyValuePair<string, string> attribute in attributes)
            {
                int id;
                if (PropInterface.ByName.TryGetValue(attribute.Key, out id) || (attribute.Key.StartsWith("prop.") && int.TryParse(attribute.Key.Substring(5), out id)))
                    Set(id, attribute.Value);
            }
        }
    }

    public class Property
    {
        private readonly int _id;
        private readonly object _owner; // MgControlBase or MgFormBase
        private string _value;

        internal Property(int id, object owner, string value)
        {
            _id = id;
            _owner = owner;
            _value = value;
        }

        public int Id { get { return _id; } }

        /// <summary>the value last given or computed</summary>
        public string Value { get; private set; }

        public bool isExpression() { return _value != null && _value.StartsWith("exp:"); }

        internal void SetValue(string value) { _value = value; }

        private TaskBase Task
        {
            get
            {
                var ctrl = _owner as MgControlBase;
                return ctrl != null ? ctrl.getForm().getTask() : ((MgFormBase)_owner).getTask();
            }
        }

        /// <summary>the property's value: an expression is computed by the task</summary>
        internal string Compute()
        {
            if (isExpression())
            {
                StorageAttribute type = PropInterface.IsBoolean(_id) ? StorageAttribute.BOOLEAN : StorageAttribute.UNICODE;
                Value = Task.CalculateExpression(int.Parse(_value.Substring(4)), type, 0, true, StorageAttribute.NONE);
            }
            else
                Value = _value;
            return Value;
        }

        internal bool ComputeBoolean()
        {
            string value = Compute();
            return value == "1" || value == "Y" || value == "true";
        }

        public void RefreshDisplay(bool forceRefresh)
        {
            RefreshDisplay(forceRefresh, int.MinValue, false);
        }

        public void RefreshDisplay(bool forceRefresh, int line, bool checkSkipRefresh)
        {
            string previous = Value;
            string value = Compute();
            if (!forceRefresh && previous == value)
                return;
            switch (_id)
            {
                case PropInterface.PROP_CODE_IS_VISIBLE:
                    Commands.addAsync(CommandType.SET_VISIBLE, _owner, ComputeBoolean());
                    break;
                case PropInterface.PROP_CODE_IS_ENABLED:
                    Commands.addAsync(CommandType.SET_ENABLE, _owner, ComputeBoolean());
                    break;
                case PropInterface.PROP_TYPE_TEXT:
                    Commands.addAsync(CommandType.SET_TEXT, _owner, 0, value, 0);
                    break;
                default:
                    Commands.addAsync(CommandType.SET_PROPERTY, _owner, PropInterface.NameOf(_id), value);
                    break;
            }
        }
    }
}
