// Stand-in for the maker's control base class (see MgControlBase.cs): its focus and choice-control members.
// A choice control's items are the data-control values (DcValues) of its task's data view that its DC value id names.
using System.Collections.Generic;
using System.Linq;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.data;
using com.torrimex.util;

namespace com.torrimex.unipaas.management.gui
{
    public partial class MgControlBase
    {
        internal int DcValId { get; set; } = -1;

        /// <summary>the items the GUI shows selected (indices from 0, comma separated); null while it shows the value's item</summary>
        internal string GuiSelection { get; set; }

        internal IEnumerable<Property> Properties { get { return _props.Values; } }

        // ---- focus ----
        /// <summary>a button that gets the focus is its form's default button; another control leaves the form none</summary>
        public void refreshDefaultButton()
        {
            MgControlBase button = Type == MgControlType.CTRL_TYPE_BUTTON ? this : null;
            if (_form.DefaultButton != button)
            {
                _form.DefaultButton = button;
                Commands.Invoke("SET_DEFAULT_BUTTON", _form, button);
            }
        }

        /// <summary>a combo or list box with a property given by an expression shows its value afresh on enter</summary>
        public bool ShouldRefreshOnControlEnter()
        {
            return (Type == MgControlType.CTRL_TYPE_COMBO || Type == MgControlType.CTRL_TYPE_LIST) && Properties.Any(prop => prop.isExpression());
        }

        // ---- choice controls ----
        internal DcValues getDcVals() { return _form.getTask().DataView.getDcValues(DcValId); }

        internal string[] DisplayValues { get { DcValues dcVals = getDcVals(); return dcVals != null && dcVals.DisplayValues != null ? dcVals.DisplayValues : new string[0]; } }

        public int getMaxDisplayItems()
        {
            DcValues dcVals = getDcVals();
            return dcVals != null && dcVals.LinkValues != null ? dcVals.LinkValues.Length : 0;
        }

        /// <summary>the items whose link value is the control's value (a null field: the items with a null link value); -1 for none</summary>
        public int[] getCurrentIndexOfChoice()
        {
            DcValues dcVals = getDcVals();
            bool isNull = getField() != null && _form.getTask().IsFieldNull(getField());
            var indices = new List<int>();
            for (int i = 0; dcVals != null && dcVals.LinkValues != null && i < dcVals.LinkValues.Length; i++)
                if (isNull ? dcVals.NullFlags != null && i < dcVals.NullFlags.Length && dcVals.NullFlags[i] : dcVals.LinkValues[i] == Text)
                    indices.Add(i);
            return indices.Count > 0 ? indices.ToArray() : new[] { -1 };
        }

        /// <summary>the GUI gets the control's items</summary>
        internal void RefreshItems(int line) { Commands.Invoke("SET_ITEMS", this, line, DisplayValues); }

        /// <summary>the combo's list is dropping down: it shows the items as they are now</summary>
        public void processComboDroppingdown(int line) { RefreshItems(line); }
    }
}
