/*
 * Entry point for the web-service gateway. Deserialize scans request XML for the first Read,
 * Create, Update, Delete or Manipulate tag and hands the parser to the matching request class
 * built from RequestType. Invoke calls a proxy method by reflection with that request object and
 * serializes the result to XML using ResponseType. InvokeXMLRequest instead passes raw XML text to
 * a method that takes a single string and returns its string result unchanged.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Xml;
using com.torrimex.util.Xml;
using com.torrimex.unipaas.util;

namespace com.torrimex.rte.gateway {
    class WebSRequest {
        internal WebSRequest() { }

        /// <summary>
        /// When RequestType is null, Deserialize builds nothing and returns null.
        /// </summary>
        internal Type RequestType { get; set; }
        internal Type ResponseType { get; set; }

        internal WebSRequest(Type requestType, Type responseType) {
            RequestType = requestType;
            ResponseType = responseType;
        }

        /// <summary>
        /// Returns the first request object built, or null if no known tag is found. The three
        /// member names are used only for a Manipulate request, to name its create, update and
        /// delete list members.
        /// </summary>
        public Object Deserialize(String xmlRequest, String createMemberName, String updateMemberName, String deleteMemberName) {
            XmlParser parser = new XmlParser(xmlRequest);
            String foundTagName;
            Object webRequestObject = null;
            Boolean hasNotYetFoundRequestedObject = true;
            // The tag is read before the flag is checked, so one more tag is read after success,
            // and then the loop ends.
            while ((foundTagName = parser.getNextTag()) != null && hasNotYetFoundRequestedObject) {
                if (foundTagName.StartsWith("Read")) {
                    if (RequestType != null) {
                        var webRequest = new WebSReadRequest(RequestType);
                        webRequestObject = webRequest.Deserialize(parser);
                        hasNotYetFoundRequestedObject = false;
                    }
                } else if (parser.getNextTag().StartsWith("Create")) {
                    if (RequestType != null) {
                        var webRequest = new WebSCreateRequest(RequestType);
                        webRequestObject = webRequest.Deserialize(parser);
                        hasNotYetFoundRequestedObject = false;
                    }
                } else if (parser.getNextTag().StartsWith("Update")) {
                    if (RequestType != null) {
                        var webRequest = new WebSUpdateRequest(RequestType);
                        webRequestObject = webRequest.Deserialize(parser);
                        hasNotYetFoundRequestedObject = false;
                    }
                } else if (parser.getNextTag().StartsWith("Delete")) {
                    if (RequestType != null) {
                        var webRequest = new WebSDeleteRequest(RequestType);
                        webRequestObject = webRequest.Deserialize(parser);
                        hasNotYetFoundRequestedObject = false;
                    }
                } else if (parser.getNextTag().StartsWith("Manipulate")) {
                    if (RequestType != null) {
                        var webRequest = new WebSTransactionRequest(RequestType, createMemberName,
                                                                    updateMemberName, deleteMemberName);
                        webRequestObject = webRequest.Deserialize(parser);
                        hasNotYetFoundRequestedObject = false;
                    }
                }
                // Moves the parser one past the next '>' from the current index. Example: in
                // "<Read>" at index 0, IndexOf returns 5 and the index becomes 6.
                parser.setCurrIndex(parser.getXMLdata().IndexOf(">",
                                                                parser.getCurrIndex()) + 1);
            }
            return webRequestObject;
        }

        /// <summary>
        /// The method must take exactly the request object's runtime type. If the lookup fails, an
        /// exception naming the method is thrown. A null result serializes to a null string.
        /// </summary>
        public String Invoke(Object wcfClientProxy, String methodName, Object requestObject) {
            var methodInfo = ReflectionServices.GetMethodInfo(ReflectionServices.GetType(wcfClientProxy),
                methodName, new Type[] { requestObject.GetType() }, false);

            if (methodInfo == null) {
                throw new Exception("Method <" + methodName + "> not found in " + wcfClientProxy);
            }

            return Serialize(
                ReflectionServices.InvokeMethod(methodInfo, wcfClientProxy, new object[] { requestObject }, false),
                ResponseType);
        }

        public String InvokeXMLRequest(Object wcfClientProxy, String methodName, String xmlRequest) {
            System.Reflection.MethodInfo methodInfo = null;
            try {
                methodInfo = (System.Reflection.MethodInfo)ReflectionServices.GetMethodInfo(ReflectionServices.GetType(wcfClientProxy),
                       methodName, new Type[] { typeof(String) }, false);
            } catch {
                throw new Exception("Method <" + methodName + "> not found in " + wcfClientProxy);
            }
            if (methodInfo == null) {
                throw new Exception("Method <" + methodName + "> not found in " + wcfClientProxy);
            }

            return (String)ReflectionServices.InvokeMethod(methodInfo, wcfClientProxy, new Object[] { xmlRequest }, false);
        }

        /// <summary>
        /// Returns null for a null value. The XML declaration is kept, and the inner writer is
        /// disposed before the builder is read so all output has been flushed.
        /// </summary>
        static string Serialize(object value, Type type) {
            if (value == null) {
                return null;
            }

            var serializer = new XmlSerializer(type);
            var writerSettings = new XmlWriterSettings { OmitXmlDeclaration = false };
            using (var output = new StringWriterWithEncoding(new StringBuilder(), Encoding.GetEncoding("utf-16"))) {
                using (var writer = XmlWriter.Create(output, writerSettings)) {
                    serializer.Serialize(writer, value);
                }

                return output.ToString();
            }
        }

        /// <summary>
        /// Overrides Encoding so that XmlWriter writes the chosen encoding's name in the XML
        /// declaration.
        /// </summary>
        class StringWriterWithEncoding : StringWriter {
            private Encoding _encoding;

            public StringWriterWithEncoding(StringBuilder builder, Encoding encoding)
                : base(builder) {
                _encoding = encoding;
            }

            public override Encoding Encoding {
                get { return _encoding; }
            }
        }
    }
}
