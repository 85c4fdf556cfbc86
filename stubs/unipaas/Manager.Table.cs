// Stand-in for the maker's GUI/management library entry point, its table part: a newly opened form's table.
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.unipaas
{
    public static partial class Manager
    {
        /// <summary>the opened form's table gets a page of rows; none when the task's data view is empty</summary>
        public static void DoFirstRefreshTable(MgFormBase form)
        {
            if (form.getTableCtrl() != null)
                form.SetTableItemsCount(form.getTask().DataView.IsEmptyDataview ? 0 : form.getRowsInPage(), true);
        }
    }
}
