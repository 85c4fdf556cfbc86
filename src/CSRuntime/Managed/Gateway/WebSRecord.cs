/*
 * Collects one record's columns from request XML as tag-name/value pairs. It later turns them into
 * an instance of the request object's Record or Where member type, setting each column as a
 * property.
 */
using com.torrimex.util.Xml;
using System;
using System.Collections.Generic;
using com.torrimex.unipaas.util;

namespace com.torrimex.rte.gateway {
    class WebSRecord {
        private List<WebSColumn> columnList;
        class WebSColumn {
            internal String ColumnName { get; set; }
            internal String Value { get; set; }
        }

        /// <summary>
        /// Reads child elements until /Row or /Where, then moves past that closing tag and returns.
        /// Each opening tag adds a column named after the tag, with the element's value. Other
        /// closing tags are stepped over. index always points at the last added column.
        /// </summary>
        internal void InitializeRecord(XmlParser parser) {
            columnList = new List<WebSColumn>();
            int index = -1;
            while (parser.getNextTag() != null) {
                String foundTagName = parser.getNextTag();
                if (foundTagName == "/Row" || foundTagName == "/Where") {
                    parser.setCurrIndex2EndOfTag();
                    return;
                }
                if (!foundTagName.StartsWith("/")) {
                    columnList.Add(new WebSColumn());
                    index++;
                    columnList[index].ColumnName = foundTagName;
                    columnList[index].Value = parser.GetCurrentElementValue();
                } else {
                    parser.setCurrIndex2EndOfTag();
                }
            }
        }

        internal Object CreateRecordObject(Object requestObject, Boolean isWhere) {
            Type recordObjType = null;
            Object recordObj = null;

            // isWhere selects the request type's "Where" member, otherwise "Record"; that member's
            // type is what gets instantiated.
            recordObjType = ReflectionServices.GetType(ReflectionServices.GetMemeberInfo(requestObject.GetType(), isWhere ? "Where" : "Record"));
            recordObj = ReflectionServices.CreateInstance(recordObjType);
            foreach (WebSColumn webColumn in columnList) {
                // Columns are set as properties by name. A column with no matching property is
                // skipped.
                WebSRequestBase.SetRequestObjectMember(recordObj, recordObjType, webColumn.ColumnName,
                                                       webColumn.Value, true);
            }
            return recordObj;
        }
    }
}
