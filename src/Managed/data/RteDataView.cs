using System.Collections.Generic;
using com.torrimex.unipaas.management.data;
using com.torrimex.unipaas.management.exp;
using com.torrimex.unipaas.util;

namespace com.torrimex.rte.data
{
    using global::com.torrimex.unipaas;
    using Tasks = rte.tasks;
    using global::com.torrimex.util;
    using System;
    using global::com.torrimex.rte.gui;

    /// <summary>
    /// derived class of DATA_VIEW
    /// </summary>
    internal sealed class DataView : DataViewBase
    {
        // contains latest scrollbar values sent to the gui
        private int _vScrollThumbPos, _maxVScrollValue;

        /// <summary>
        /// Class' constructor.
        /// </summary>
        /// <param name="task">Owner task</param>
        internal DataView(Tasks.Task task)
        {
            _task = task;
            _fieldsTab = new FieldsTable();
            // -1 makes the first value set, including 0, always reach the form.
            _vScrollThumbPos = -1; _maxVScrollValue = -1;
        }

        public override global::com.torrimex.unipaas.management.data.FieldsTable GetFieldsTab()
        {
            ((Tasks.Task) _task).LoadIfPartiallyLoaded();
            return base.GetFieldsTab();
        }

        internal void SetDcValues(int dcValId, char attr, int isVector, String dispData, String linkData, String linkedFldNulls) {

            DcValues dcValues = new RteDcValuesBuilder(dcValId, attr, isVector, dispData, linkData, linkedFldNulls).Build();

            // dcValId is equal to the owner task's id, and is supposed to be unique and constant. But since it can change by 
            // a snippet, there is no reason it wont be changed to some existing id, causing overwrite
            if (_dcValsCollection.ContainsKey(dcValId)) {
                _dcValsCollection.Remove(dcValId);
            }

            // Add throws on an existing key, which is why any old entry is removed first.
            _dcValsCollection.Add(dcValId, dcValues);
        }

        /// <summary>
        /// Update value of table's vertical scrollbar.
        /// </summary>
        /// <param name="index">Scrollbar value</param>
        internal void SetVScrollThumbPos(int index)
        {
            // The form is updated only when the position changes. The cache holds only if the
            // form's scrollbar is not changed elsewhere.
            if (_vScrollThumbPos != index)
            {
                _vScrollThumbPos = index;
                gui.MgForm form = (gui.MgForm) getTask().getForm();
                form.SetVScrollThumbPos(index);
            }
        }

        /// <summary>
        /// Update maximum scroll value of the task's vertical scrollbar.
        /// </summary>
        /// <param name="count">New value</param>
        internal void SetMaxVScrollValue(int count)
        {
            // Same rule as the thumb position: only a changed count reaches the form.
            if (_maxVScrollValue != count)
            {
                _maxVScrollValue = count;
                gui.MgForm form = (gui.MgForm)getTask().getForm();
                form.SetTableVirtualItemsCount(count);
            }
        }

        /// <summary>
        /// Returns Task object
        /// </summary>
        /// <returns></returns>
		public Tasks.Task getTask()
		{
			return (Tasks.Task) _task;
		}
    }
}
