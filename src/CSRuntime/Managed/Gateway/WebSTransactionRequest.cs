/*
 * Parses a Manipulate request that holds any number of nested Create, Update and Delete
 * sub-requests. Each one is added to the list member named for its kind. The constructor creates
 * the three lists from the member names, and InitInnerObjects fills them while stepping through
 * tags until /Manipulate. CreateRequestObject then stores the filled lists in the fields of a new
 * ClassType instance. Unlike the base class, this request does not read Database or Datasource.
 */
using com.torrimex.util.Xml;
using com.torrimex.unipaas.util;
using System;

namespace com.torrimex.rte.gateway {
    class WebSTransactionRequest : WebSRequestBase {

        private string createMemberName;
        /// <summary>
        /// Each type is left null when its member is not a List&lt;T&gt;; sub-requests of that kind
        /// are then skipped.
        /// </summary>
        private Type createType;
        private Object createListObject;

        private Type updateType;
        private string updateMemberName;
        private Object updateListObject;

        private string deleteMemberName;
        private Type deleteType;
        private Object deleteListObject;

        internal WebSTransactionRequest(Type classTypeParam,
            string creMemberName, string updMemberName, string delMemberName): base(classTypeParam) {

            createMemberName = creMemberName; updateMemberName = updMemberName; deleteMemberName = delMemberName;
            // The lists are created once per instance, so every parsed sub-request of a kind
            // collects in the same list.
            WebSRequestBase.GetObjectListAndObjectType(classTypeParam, createMemberName, out createListObject, out createType);
            WebSRequestBase.GetObjectListAndObjectType(classTypeParam, updateMemberName, out updateListObject, out updateType);
            WebSRequestBase.GetObjectListAndObjectType(classTypeParam, deleteMemberName, out deleteListObject, out deleteType);
        }

        /// <summary>
        /// Replaces the base flow: no Database/Datasource step, and a single InitInnerObjects call
        /// that consumes the whole body.
        /// </summary>
        public override Object Deserialize(XmlParser parser) {

            InitInnerObjects(parser, parser.getNextTag());
            return CreateRequestObject();
        }

        internal override Object CreateRequestObject() {
            Object genericObjToReturn = ReflectionServices.CreateInstance(ClassType);
            WebSRequestBase.SetRequestObjectMember(genericObjToReturn, ClassType, createMemberName, createListObject, false);
            WebSRequestBase.SetRequestObjectMember(genericObjToReturn, ClassType, updateMemberName, updateListObject, false);
            WebSRequestBase.SetRequestObjectMember(genericObjToReturn, ClassType, deleteMemberName, deleteListObject, false);
            return genericObjToReturn;
        }

        /// <summary>
        /// Unlike the base contract, this loop handles every tag until /Manipulate or the end of
        /// the data, and it always returns true.
        /// </summary>
        internal override Boolean InitInnerObjects(XmlParser parser, String foundTagName) {

           while (parser.getNextTag() != null) {
                if (parser.getNextTag().StartsWith("Create")) {
                    if (createType != null) {
                        var createRequest = new WebSCreateRequest(createType);
                        Object requestObject = createRequest.Deserialize(parser);
                        // Add is called by reflection because the list's element type is known
                        // only at run time.
                        createListObject.GetType().GetMethod("Add").Invoke(createListObject, new object[] { requestObject });
                    }
                } else if (parser.getNextTag().StartsWith("Update")) {
                    if (updateType != null) {
                        var updateRequest = new WebSUpdateRequest(updateType);
                        Object requestObject = updateRequest.Deserialize(parser);
                        updateListObject.GetType().GetMethod("Add").Invoke(updateListObject, new object[] { requestObject });
                    }
                } else if (parser.getNextTag().StartsWith("Delete")) {
                    if (deleteType != null) {
                        var deleteRequest = new WebSDeleteRequest(deleteType);
                        Object requestObject = deleteRequest.Deserialize(parser);
                        deleteListObject.GetType().GetMethod("Add").Invoke(deleteListObject, new object[] { requestObject });
                    }
                } else if (parser.getNextTag().StartsWith("/Manipulate")) {
                    break;
                }
                // Skips one past the next '>' so the next iteration sees the following tag.
                parser.setCurrIndex(parser.getXMLdata().IndexOf(">", parser.getCurrIndex()) + 1);
            }

            return true;
        }
    }
}
