// Stand-in for the maker's control base class (com.torrimex.unipaas.management.gui.MgControlBase), its part
// for the column events: a table column's child control.
namespace com.torrimex.unipaas.management.gui
{
    public partial class MgControlBase
    {
        /// <summary>the control the column holds (the first whose parent it is); null when none</summary>
        public MgControlBase getColumnChildControl()
        {
            return _form.CtrlTab.Controls.Find(ctrl => ctrl.getParent() == this);
        }
    }
}
