// Stand-in for the maker's reflection services (namespace com.torrimex.unipaas.util): the assemblies the
// application registers, by hash code, and plain reflection on their types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml;

namespace com.torrimex.unipaas.util
{
    public static class ReflectionServices
    {
        private static readonly Dictionary<int, Assembly> _assemblies = new Dictionary<int, Assembly>();

        /// <summary>an in-memory assembly, kept under its name's hash code</summary>
        public static void AddAssembly(string assemblyName, byte[] content, bool isGuiThreadExecution)
        {
            AddAssembly(GetHashCode(assemblyName), Assembly.Load(content));
        }

        internal static void AddAssembly(int hashCode, Assembly assembly) { _assemblies[hashCode] = assembly; }
        public static bool ContainsAssembly(string assemblyName) { return _assemblies.ContainsKey(GetHashCode(assemblyName)); }
        public static void RemoveAssembly(int hashCode) { _assemblies.Remove(hashCode); }
        public static int GetHashCode(string assemblyName) { return assemblyName.GetHashCode(); }

        /// <summary>a type of the assembly kept under the hash code; null when either is unknown</summary>
        public static Type GetType(int assemblyHashCode, string typeName)
        {
            Assembly assembly;
            return typeName != null && _assemblies.TryGetValue(assemblyHashCode, out assembly) ? assembly.GetType(typeName) : null;
        }

        public static Type GetType(object obj) { return obj != null ? obj.GetType() : null; }
        public static Type GetType(ParameterInfo parameterInfo) { return parameterInfo.ParameterType; }

        /// <summary>the type of a field's or property's value, or of a method's result</summary>
        public static Type GetType(MemberInfo memberInfo)
        {
            return memberInfo is FieldInfo ? ((FieldInfo)memberInfo).FieldType : memberInfo is PropertyInfo ? ((PropertyInfo)memberInfo).PropertyType
                   : memberInfo is MethodInfo ? ((MethodInfo)memberInfo).ReturnType : null;
        }

        public static MemberInfo GetMemeberInfo(Type type, string memberName) { return GetMemeberInfo(type, memberName, false, null); }
        public static MemberInfo GetMemeberInfo(Type type, string memberName, bool isStatic) { return GetMemeberInfo(type, memberName, isStatic, null); }

        /// <summary>the public (static or instance) member of the name; null when there is none</summary>
        public static MemberInfo GetMemeberInfo(Type type, string memberName, bool isStatic, Type[] parameterTypes)
        {
            return type.GetMember(memberName, Flags(isStatic)).FirstOrDefault();
        }

        /// <summary>the public method (".ctor": constructor) taking the parameter types; null when there is none</summary>
        public static MethodBase GetMethodInfo(Type type, string methodName, Type[] parameterTypes, bool isStatic)
        {
            return methodName == ".ctor" ? (MethodBase)type.GetConstructor(parameterTypes) : type.GetMethod(methodName, Flags(isStatic), null, parameterTypes, null);
        }

        private static BindingFlags Flags(bool isStatic) { return BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance); }

        public static ParameterInfo[] GetParameters(MethodInfo methodInfo) { return methodInfo.GetParameters(); }
        public static object CreateInstance(Type type) { return Activator.CreateInstance(type); }

        /// <summary>a new object through the constructor, or (none given) through the one the arguments fit</summary>
        public static object CreateInstance(Type type, ConstructorInfo constructorInfo, object[] args)
        {
            return constructorInfo != null ? constructorInfo.Invoke(args) : Activator.CreateInstance(type, args);
        }

        public static bool IsAssignableFrom(Type type, Type fromType) { return type.IsAssignableFrom(fromType); }
        public static object InvokeMethod(MethodBase methodInfo, object obj, object[] args, bool isStatic) { return Invoke(methodInfo, isStatic ? null : obj, args); }
        public static object InvokeSnippetMethod(int assemblyHashCode, MethodInfo methodInfo, object[] args) { return Invoke(methodInfo, null, args); }

        /// <summary>runs the method; what it throws is thrown as it is (by-ref arguments come back in args)</summary>
        private static object Invoke(MethodBase method, object obj, object[] args)
        {
            try
            {
                return method.Invoke(obj, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static void SetFieldValue(FieldInfo fieldInfo, object obj, object value) { fieldInfo.SetValue(obj, ConvertTo(value, fieldInfo.FieldType)); }
        public static void SetPropertyValue(PropertyInfo propertyInfo, object obj, object[] index, object value) { propertyInfo.SetValue(obj, ConvertTo(value, propertyInfo.PropertyType), index); }

        private static object ConvertTo(object value, Type type)
        {
            return value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>the assemblies list the engine hands over: &lt;assembly hash="N" path="FILE"/&gt; elements;
    /// each assembly file is loaded and kept under the engine's hash code</summary>
    public class AssembliesSaxHandler
    {
        internal void startElement(string elementName, Dictionary<string, string> attributes)
        {
            if (elementName == "assembly")
                ReflectionServices.AddAssembly(int.Parse(attributes["hash"]), Assembly.LoadFrom(Path.GetFullPath(attributes["path"])));
        }
    }

    /// <summary>reads XML and hands each element with its attributes to the handler</summary>
    public class MgSAXParser
    {
        private readonly AssembliesSaxHandler _handler;

        public MgSAXParser(AssembliesSaxHandler handler)
        {
            _handler = handler;
        }

        public void Parse(string content)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(content)))
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;
                    string name = reader.Name;
                    var attributes = new Dictionary<string, string>();
                    for (bool more = reader.MoveToFirstAttribute(); more; more = reader.MoveToNextAttribute())
                        attributes[reader.Name] = reader.Value;
                    _handler.startElement(name, attributes);
                }
        }
    }
}
