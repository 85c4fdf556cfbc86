/*
 * Runs a gateway request against a WCF client proxy class loaded by reflection and always hands
 * back the response as an XML string. ExecuteRequest gets a proxy from a per-instance cache keyed
 * by assembly hash, class name and endpoint element. It then inspects the named method's first
 * parameter and return type, and either passes the raw XML through or deserializes it into the
 * request type first. Null or empty responses, responses starting with "Error:" and any thrown
 * exception are all turned into a Response/Error document; exceptions are also written to the log.
 */
namespace com.torrimex.rte.gateway
{
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using com.torrimex.unipaas;
  using com.torrimex.unipaas.util;

  internal class WebsGWInvoker
  {
    /// <summary>
    /// Proxies created by CreateOrGetWcfClientProxy; each is reused for every later request with
    /// the same key for the life of this invoker.
    /// </summary>
    Dictionary<String, Object> _wcfClientProxyCollection = new Dictionary<String, Object>();

    internal string ExecuteRequest(int assemblyHashCode, String wcfClientProxyClassName, String methodName, String wcfEndpointElementName, String request,
                                   String createMember, String updateMember, String deleteMember)
    {
      string response = null;

      try
      {
        object wcfClientInstance = CreateOrGetWcfClientProxy(assemblyHashCode, wcfClientProxyClassName, wcfEndpointElementName);

        response = ExecuteWebsMethod(assemblyHashCode, wcfClientInstance, methodName, request, createMember, updateMember, deleteMember);
        // A null or empty result becomes "Invalid response". A result starting with "Error:"
        // becomes the description text, prefix included.
        if (response == null || response.Length == 0 || response.StartsWith("Error:"))
        {
          if (response == null || response.Length == 0)
          {
            response = CreateResponseXMLWithError("Invalid response");
          }
          else
          {
            response = CreateResponseXMLWithError(response);
          }
        }
      }
      catch (Exception ex)
      {
          // Exceptions from proxy creation or from the call are logged under the current context
          // and converted into error XML, so this method does not throw on them.
          RTEmanager.CoreExecutor.WriteExceptionToLog(Manager.GetCurrentContextID(), ex.Message);
        response = CreateResponseXMLWithError(ex.Message);        
      }
      return response;
    }

    /// <summary>
    /// Builds
    /// &lt;Response&gt;&lt;Error&gt;&lt;errorCode/&gt;&lt;description/&gt;&lt;/Error&gt;&lt;/Response&gt;
    /// with the message as the description text. Serializing through a StringWriter makes the XML
    /// declaration name utf-16.
    /// </summary>
    private string CreateResponseXMLWithError(string errorMessage)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(XmlNode));
        XmlDocument xdoc = new XmlDocument();
        XmlNode node = xdoc.CreateElement("Response");
        XmlNode erModel = xdoc.CreateElement("Error");
        XmlNode erCode = xdoc.CreateElement("errorCode");
        erCode.InnerText = "55";
        XmlNode desc = xdoc.CreateElement("description");
        desc.InnerText = errorMessage;
        erModel.AppendChild(erCode);
        erModel.AppendChild(desc);
        node.AppendChild(erModel);
        using (TextWriter textWriter = new StringWriter())
        {
            serializer.Serialize(textWriter, node);            
            return textWriter.ToString();
        }
    }

    private object CreateOrGetWcfClientProxy(int assemblyHashCode, String className, String wcfConfigurationElementName)
    {
      // Example: hash 123, class "ClientA" and endpoint "Ep" give the key "123/ClientA/Ep". A null
      // and an empty endpoint both give "123/ClientA/", which matches the shared
      // parameterless-constructor branch below.
      String proxyKey = assemblyHashCode + "/" + className + "/" + wcfConfigurationElementName;
      object wcfClientProxy = _wcfClientProxyCollection.ContainsKey(proxyKey) ? _wcfClientProxyCollection[proxyKey] : null;

      if (wcfClientProxy == null)
      {
        Type type = ReflectionServices.GetType(assemblyHashCode, className);
        if (type == null)
        {
          // Thrown before anything is cached, so a later call repeats the lookup.
          throw new Exception("Type <" + className + "> not found. Please check if assembly for wcf service is loaded.");
        }

        System.Reflection.ConstructorInfo constructorInfo = null;

        // A null or empty element name selects the parameterless constructor; a non-empty name
        // requires a constructor taking one string.
        if (wcfConfigurationElementName == null || wcfConfigurationElementName.Length <= 0)
        {
          constructorInfo = (System.Reflection.ConstructorInfo) ReflectionServices.GetMethodInfo(type, ".ctor", Type.EmptyTypes, true);
          wcfClientProxy = ReflectionServices.CreateInstance(type, constructorInfo, Type.EmptyTypes);
        }
        else
        {
          constructorInfo = (System.Reflection.ConstructorInfo) ReflectionServices.GetMethodInfo(type, ".ctor", new Type[] { typeof(string) }, true);
          wcfClientProxy = ReflectionServices.CreateInstance(type, constructorInfo, new object[] { wcfConfigurationElementName });
        }

        _wcfClientProxyCollection.Add(proxyKey, wcfClientProxy);
      }

      return wcfClientProxy;
    }

    private static Object Deserialize(String xml, Type type)
    {
      //If the xml string is null then we cannot deserialize it
      if (String.IsNullOrEmpty(xml))
        return null;

      //Initialize the object which will serialize the object
      XmlSerializer serializer = new XmlSerializer(type);

      XmlReaderSettings settings = new XmlReaderSettings();
      //Isolate reading an xml from a stream, StringBuilder object
      using (StringReader textReader = new StringReader(xml))
      {
        using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
        {
          return serializer.Deserialize(xmlReader);
        }
      }
    }

    private string ExecuteWebsMethod(int assemblyHashCode, object wcfClientProxy, string methodName, string request,
                                     string createMember, string updateMember, string deleteMember)
    {
      string response = null;

      Type requestType,
    responseType;

      GetRequestMethodDetails(wcfClientProxy, methodName, out requestType, out responseType);

      WebSRequest webSRequest = new WebSRequest(requestType, responseType);
      // The XML passes through unchanged only when both the request parameter and the return type
      // are string. Any other pair first deserializes the XML into the request type, using the
      // create, update and delete member names, and then invokes the method.
      if (requestType == typeof(String) && responseType == typeof(String))
      {
        response = webSRequest.InvokeXMLRequest(wcfClientProxy, methodName, request);
      }
      else
      {
        object requestObject = webSRequest.Deserialize(request, createMember, updateMember, deleteMember);
        response = webSRequest.Invoke(wcfClientProxy, methodName, requestObject);
      }

      return response;
    }

    /// <summary>
    /// Takes the first parameter's type as the request type and the return type as the response
    /// type. Both stay null when the member is not a method or no parameter list is returned.
    /// </summary>
    private void GetRequestMethodDetails(object wcfClientProxy, String methodName, out Type requestType, out Type responseType)
    {
      requestType = null;
      responseType = null;

      MemberInfo memberInfo = ReflectionServices.GetMemeberInfo(wcfClientProxy.GetType(), methodName, false, null);
      if (memberInfo is MethodInfo)
      {
        MethodInfo methodInfo = (MethodInfo)memberInfo;
        System.Reflection.ParameterInfo[] methodParameters = ReflectionServices.GetParameters(methodInfo);

        if (methodParameters != null)
        {
          requestType = methodParameters[0].ParameterType;
          responseType = methodInfo.ReturnType;
        }
      }
    }
   }
}
