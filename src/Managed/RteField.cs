#region Using Directives
using System;
using com.torrimex.unipaas.management.data;
using com.torrimex.unipaas.management.exp;
using com.torrimex.unipaas.management.gui;
using com.torrimex.util;

#endregion
namespace com.torrimex.rte.data
{
    using Tasks = rte.tasks;

	/// <summary> Field in data view.
	/// 
	/// </summary>
	internal class Field : global::com.torrimex.unipaas.management.data.Field
	{
		internal Field(int id, DataView dataview):base(id)
		{
			_dataview = dataview;

            // Every Field construction overwrites the static FieldDef._default_date, so the last
            // field created decides its value for all fields.
            FieldDef._default_date = DisplayConvertor.Instance.disp2mg("693961", null, new PIC("6", StorageAttribute.NUMERIC, getTask().getCompIdx()), getTask().getCompIdx(), BlobType.CONTENT_TYPE_UNKNOWN);
		}

        /// <summary>
        /// RTE can't use this method for fields of columns in grids/subforms because it hasn't yet a context and so it can't access 
        /// to the resources to get the names.
        /// </summary>
        /// <returns></returns>
        public override String getName()
        {
            // Always writes to the exception log, then falls back to the variable name.
            RTEmanager.CoreExecutor.WriteExceptionToLog(global::com.torrimex.unipaas.Manager.GetCurrentContextID(), "getName: //TODO: re-implement this stub");
            return getVarName();
        }
	}
}
