// Stand-in for the maker's data-view control manager (com.torrimex.unipaas.management.gui.DVControlManager):
// a form's data-view control and its data table: a .NET DataTable of the records the engine hands over,
// column 0 the record's position, then one column per task field (field N is column N).
using System;
using System.Data;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.data;
using com.torrimex.unipaas.management.tasks;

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

        private DataTable Table { get { return DVDataTableObj.Table; } }

        /// <summary>empties the data table, makes its columns from the task's fields and starts loading</summary>
        public void InitiateLoadingDataTable()
        {
            Table.Reset();
            Table.Columns.Add("pos", typeof(int));
            FieldsTable fields = _form.getTask().DataView.GetFieldsTab();
            for (int i = 0; i < fields.getSize(); i++)
                Table.Columns.Add(fields.getField(i).getVarName());
            DVDataTableObj.CurrRow = -1;
            Table.BeginLoadData();
            Commands.Invoke("DV_LOAD_BEGIN", _form, Table.Columns);
        }

        public void TerminateLoadingDataTable()
        {
            Table.EndLoadData();
            Commands.Invoke("DV_LOAD_END", _form, Table.Rows.Count);
        }

        /// <summary>the engine's current record (its position and fields' values) becomes a row after the current one,
        /// and the current row; returns its position</summary>
        public int InsertRow()
        {
            TaskBase task = _form.getTask();
            DataRow row = Table.NewRow();
            row[0] = task.GetDVControlPosition();
            for (int fldIdx = 1; fldIdx < Table.Columns.Count; fldIdx++)
                row[fldIdx] = FieldValue(fldIdx);
            Table.Rows.InsertAt(row, ++DVDataTableObj.CurrRow);
            row.AcceptChanges();
            Commands.Invoke("DV_INSERT_ROW", _form, DVDataTableObj.CurrRow, row.ItemArray);
            return (int)row[0];
        }

        /// <summary>removes the row; the next (else the last) becomes current. Returns its position, 0 when none is left</summary>
        public int DeleteRow(int rowIdx)
        {
            Table.Rows.RemoveAt(rowIdx);
            DVDataTableObj.CurrRow = Math.Min(rowIdx, Table.Rows.Count - 1);
            Commands.Invoke("DV_DELETE_ROW", _form, rowIdx);
            return DVDataTableObj.CurrRow >= 0 ? (int)Table.Rows[DVDataTableObj.CurrRow][0] : 0;
        }

        /// <summary>the current row's column of the field (counted from 1) takes the field's value</summary>
        public void ComputeColumnValue(int fldIdx)
        {
            SetValue(DVDataTableObj.CurrRow, fldIdx, FieldValue(fldIdx));
        }

        /// <summary>the column of the field (counted from 1) in the row at the position gets back its loaded value</summary>
        public void RejectColumnChanges(int pos, int fldIdx)
        {
            for (int rowIdx = 0; rowIdx < Table.Rows.Count; rowIdx++)
                if ((int)Table.Rows[rowIdx][0] == pos)
                    SetValue(rowIdx, fldIdx, Table.Rows[rowIdx][fldIdx, DataRowVersion.Original]);
        }

        private string FieldValue(int fldIdx)
        {
            TaskBase task = _form.getTask();
            string value = null;
            bool isNull = false;
            task.getFieldValue(task.getField(fldIdx - 1), ref value, ref isNull);
            return value;
        }

        private void SetValue(int rowIdx, int fldIdx, object value)
        {
            Table.Rows[rowIdx][fldIdx] = value;
            Commands.Invoke("DV_SET_VALUE", _form, rowIdx, Table.Columns[fldIdx].ColumnName, value);
        }
    }

    public class DVDataTable
    {
        internal readonly DataTable Table = new DataTable();

        /// <summary>the current row's index; -1 for none</summary>
        public int CurrRow { get; internal set; }
    }
}
