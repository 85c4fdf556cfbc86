/*
 * Base class for turning request XML into an object of ClassType. Deserialize reads Database and
 * Datasource, calls InitInnerObjects once per tag until it returns false, then calls
 * CreateRequestObject. Subclasses override the per-tag parsing and the object building. The static
 * helpers set fields or properties by name and create empty List<T> members for them.
 */
using System;
using System.Collections.Generic;
using com.torrimex.util.Xml;
using System.Reflection;
using com.torrimex.unipaas.util;

namespace com.torrimex.rte.gateway {
    class WebSRequestBase {
        internal WebSRequestBase(Type classTypeParam) {
            ClassType = classTypeParam;
        }

        internal Type ClassType { get; set; }
        internal string DatabaseName { get; set; }
        internal string DatasourceName { get; set; }

        /// <summary>
        /// Overrides handle the tag they are given and return false when the request's content
        /// ends, which stops the loop in Deserialize.
        /// </summary>
        internal virtual Boolean InitInnerObjects(XmlParser parser, String foundTagName) {
            return true;
        }

        internal virtual Object CreateRequestObject() {
            Object genericObjToReturn = ReflectionServices.CreateInstance(ClassType);
            // Database and Datasource are set as fields, not properties, and are ignored if the
            // type has no such field.
            SetRequestObjectMember(genericObjToReturn, ClassType, "Database", DatabaseName, false);
            SetRequestObjectMember(genericObjToReturn, ClassType, "Datasource", DatasourceName, false);
            return genericObjToReturn;
        }

        public virtual Object Deserialize(XmlParser parser) {
            InitDatabaseAndDatasource(parser);
            while (InitInnerObjects(parser, parser.getNextTag())) ;
            return CreateRequestObject();
        }

        /// <summary>
        /// Stops right after Datasource, so a Database tag that comes later is never read. Any
        /// other tag is skipped past its '&gt;'. Without a Datasource tag it reads until getNextTag
        /// returns null.
        /// </summary>
        internal void InitDatabaseAndDatasource(XmlParser parser) {
            String attr;
            while ((attr = parser.getNextTag()) != null) {
                switch (attr) {
                    case "Database":
                        DatabaseName = parser.GetCurrentElementValue();
                        break;
                    case "Datasource":
                        DatasourceName = parser.GetCurrentElementValue();
                        return;
                    default:
                        parser.setCurrIndex(parser.getXMLdata().IndexOf(">", parser.getCurrIndex()) + 1);
                        break;
                }
            }
        }

        /// <summary>
        /// isProperty chooses between a property (set with a null index) and a field. If no
        /// matching member exists, nothing is set.
        /// </summary>
        public static void SetRequestObjectMember(Object parentObj, Type parentType, String memberName, Object value, Boolean isProperty) {
            if (isProperty) {
                var propInfo = ReflectionServices.GetMemeberInfo(parentType, memberName) as PropertyInfo;
                if (propInfo != null) {
                    ReflectionServices.SetPropertyValue(propInfo, parentObj, null, value);
                }
            } else {
                var memberInfo = ReflectionServices.GetMemeberInfo(parentType, memberName);
                if (memberInfo != null && memberInfo is FieldInfo) {
                    ReflectionServices.SetFieldValue((FieldInfo)memberInfo, parentObj, value);
                }
            }
        }

        /// <summary>
        /// Only when the member's type is exactly List&lt;T&gt; does this create an empty list and
        /// report T. For example, List&lt;Order&gt; gives genericType Order and a new empty
        /// List&lt;Order&gt;. Any other type leaves both outputs null.
        /// </summary>
        public static void GetObjectListAndObjectType(Type classType, String memberName, out Object listObject, out Type genericType) {
            listObject = null;
            genericType = null;
            var objType = ReflectionServices.GetType(ReflectionServices.GetMemeberInfo(classType, memberName));
            if (objType.IsGenericType && objType.GetGenericTypeDefinition() == typeof(List<>)) {
                genericType = objType.GetGenericArguments()[0];
                listObject = ReflectionServices.CreateInstance(objType);
            }
        }
    }
}
