// Stand-in for the maker's data-view control manager (com.torrimex.unipaas.management.gui.DVControlManager):
// a form's data-view control and its data table.
namespace com.torrimex.unipaas.management.gui
{
    public class DVControlManager
    {
        private readonly MgFormBase _form;

        public DVDataTable DVDataTableObj { get; private set; }

        public DVControlManager(MgFormBase form)
        {
            _form = form;
            DVDataTableObj = new DVDataTable();
        }

        public void InitiateLoadingDataTable() { }
        public void TerminateLoadingDataTable() { }
        public int InsertRow() { return 0; }
        public int DeleteRow(int rowIdx) { return 0; }
        public void ComputeColumnValue(int fldIdx) { }
        public void RejectColumnChanges(int pos, int fldIdx) { }
    }

    public class DVDataTable
    {
        public int CurrRow { get; internal set; }
    }
}
