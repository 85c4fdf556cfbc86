/*
 * Parses an Update request. A Row element supplies the new column values and a Where element
 * supplies the selection values. Both become objects stored in the request's Record and Where
 * fields, alongside the Database and Datasource fields set by the base class.
 */
using com.torrimex.util.Xml;
using System;

namespace com.torrimex.rte.gateway {
    class WebSUpdateRequest : WebSRequestBase {

        private WebSRecord record;
        private WebSRecord whereRecord;

        internal WebSUpdateRequest(Type classTypeParam): base(classTypeParam) {

        }

        /// <summary>
        /// Handles one tag per call: null or /Update ends the loop in Deserialize, Row and Where
        /// are read as records, and any other tag is skipped past its '&gt;'.
        /// </summary>
        internal override Boolean InitInnerObjects(XmlParser parser, String foundTagName) {
            if (foundTagName == null || foundTagName.StartsWith("/Update")) {
                return false;
            } else if (foundTagName == "Row") {
                record = new WebSRecord();
                parser.setCurrIndex2EndOfTag();
                record.InitializeRecord(parser);
            } else if (foundTagName == "Where") {
                whereRecord = new WebSRecord();
                parser.setCurrIndex2EndOfTag();
                whereRecord.InitializeRecord(parser);
            } else {
                parser.setCurrIndex(parser.getXMLdata().IndexOf(">", parser.getCurrIndex()) + 1);
            }
            return true;
        }

        internal override Object CreateRequestObject() {

            // The base object is built first because Record's and Where's member types are looked
            // up on it. Both Row and Where must have been parsed before this runs.
            Object updateRequestObj = base.CreateRequestObject();

            Object recordObj = record.CreateRecordObject(updateRequestObj, false);
            WebSRequestBase.SetRequestObjectMember(updateRequestObj, updateRequestObj.GetType(), "Record", recordObj, false);
            recordObj = whereRecord.CreateRecordObject(updateRequestObj, true);
            WebSRequestBase.SetRequestObjectMember(updateRequestObj, updateRequestObj.GetType(), "Where", recordObj, false);
            return updateRequestObj;
        }
    }
}
