// Stand-in for the maker's control base class, its table part: a column's child control.
namespace com.torrimex.unipaas.management.gui
{
    public partial class MgControlBase
    {
        /// <summary>the control the column holds; null for none</summary>
        public MgControlBase getColumnChildControl()
        {
            return getForm().CtrlTab.Controls.Find(ctrl => ctrl.getParent() == this);
        }
    }
}
