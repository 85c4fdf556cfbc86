// Stand-in for the maker's form base class (see MgFormBase.cs): its default button and its choice controls'
// data-control values; the lists go to the engine as items separated by commas.
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.data;

namespace com.torrimex.unipaas.management.gui
{
    public partial class MgFormBase
    {
        internal MgControlBase DefaultButton { get; set; }

        public string GetChoiceControlItemList(MgControlBase ctrl)
        {
            DcValues dcVals = ctrl.getDcVals();
            return dcVals != null && dcVals.LinkValues != null ? string.Join(",", dcVals.LinkValues) : "";
        }

        public string GetChoiceControlDisplayList(MgControlBase ctrl)
        {
            return string.Join(",", ctrl.DisplayValues);
        }

        /// <summary>the control takes its items from the data-control values of the id; a refresh shows its items and value</summary>
        public void setDCValIdOnControl(int ctrlIdx, int dcValId, bool refreshControl)
        {
            MgControlBase ctrl = getCtrl(ctrlIdx);
            ctrl.DcValId = dcValId;
            if (refreshControl)
            {
                ctrl.RefreshItems(ctrl.getDisplayLine(false));
                ctrl.ComputeAndRefreshDisplayValue(true);
                Commands.beginInvoke();
            }
        }
    }
}
