// Stand-in for the maker's form base class, its table part: the table's rows (whether each shows), the rows a
// page shows, the table's items count, and the columns of the table's controls.
using System.Collections.Generic;
using com.torrimex.unipaas.gui;
using com.torrimex.util;

namespace com.torrimex.unipaas.management.gui
{
    public partial class MgFormBase
    {
        private int _rowsInPage;

        /// <summary>the table's rows, from the first shown</summary>
        public List<TableRow> Rows { get; } = new List<TableRow>();

        public int getRowsInPage() { return _rowsInPage; }
        public void setRowsInPage(int rows) { _rowsInPage = rows; }

        /// <summary>the form's table control; null when it has none</summary>
        public MgControlBase getTableCtrl()
        {
            return CtrlTab.Controls.Find(ctrl => ctrl.Type == MgControlType.CTRL_TYPE_TABLE);
        }

        /// <summary>the table gets count rows: rows are added or removed at its end (all removed first when removeAll)</summary>
        public void SetTableItemsCount(int count, bool removeAll)
        {
            if (removeAll)
                Rows.Clear();
            if (Rows.Count > count)
                Rows.RemoveRange(count, Rows.Count - count);
            while (Rows.Count < count)
                Rows.Add(new TableRow());
            Commands.Invoke("SET_TABLE_ITEMS_COUNT", getTableCtrl(), count, removeAll);
        }

        /// <summary>the column that holds the control; null for none</summary>
        public MgControlBase getControlColumn(MgControlBase ctrl)
        {
            MgControlBase parent = ctrl != null ? ctrl.getParent() : null;
            return parent != null && parent.Type == MgControlType.CTRL_TYPE_COLUMN ? parent : null;
        }

        /// <summary>the table shows its highlighted row as active or not</summary>
        internal void SetActiveRowState(bool state)
        {
            Commands.Invoke("SET_ACTIVE_ROW_STATE", getTableCtrl(), state);
        }
    }

    /// <summary>a row of a form's table</summary>
    public class TableRow
    {
        public bool Visible { get; set; } = true;
    }
}
