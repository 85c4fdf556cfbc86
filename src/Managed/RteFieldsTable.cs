/*
 * Makes the runtime field table create runtime Field objects for a data view, numbered by the
 * current field count and filled before being returned.
 */
using System;
using com.torrimex.unipaas.management.data;

namespace com.torrimex.rte.data
{
    internal class FieldsTable : global::com.torrimex.unipaas.management.data.FieldsTable {
        protected override FieldDef initField(DataViewBase dataview) {
            FieldDef field = new Field(_fields.Count, (DataView) dataview);
            field.fillData();
            return field;
        }
    }
}
