// Stand-in for the maker's reflection services (namespace com.torrimex.unipaas.util): the assemblies the
// application registers, by hash code, and plain reflection on their types.
using System;
using System.Reflection;

namespace com.torrimex.unipaas.util
{
    public static class ReflectionServices
    {
        public static void AddAssembly(string assemblyName, byte[] content, bool isGuiThreadExecution) { }
        public static bool ContainsAssembly(string assemblyName) { return false; }
        public static void RemoveAssembly(int hashCode) { }
        public static int GetHashCode(string assemblyName) { return 0; }
        public static Type GetType(int assemblyHashCode, string typeName) { return null; }
        public static Type GetType(object obj) { return obj != null ? obj.GetType() : null; }
        public static Type GetType(ParameterInfo parameterInfo) { return parameterInfo.ParameterType; }
        public static Type GetType(MemberInfo memberInfo) { return null; }
        public static MemberInfo GetMemeberInfo(Type type, string memberName) { return null; }
        public static MemberInfo GetMemeberInfo(Type type, string memberName, bool isStatic) { return null; }
        public static MemberInfo GetMemeberInfo(Type type, string memberName, bool isStatic, Type[] parameterTypes) { return null; }
        public static MethodBase GetMethodInfo(Type type, string methodName, Type[] parameterTypes, bool isStatic) { return null; }
        public static ParameterInfo[] GetParameters(MethodInfo methodInfo) { return methodInfo.GetParameters(); }
        public static object CreateInstance(Type type) { return null; }
        public static object CreateInstance(Type type, ConstructorInfo constructorInfo, object[] args) { return null; }
        public static bool IsAssignableFrom(Type type, Type fromType) { return false; }
        public static object InvokeMethod(MethodBase methodInfo, object obj, object[] args, bool isStatic) { return null; }
        public static object InvokeSnippetMethod(int assemblyHashCode, MethodInfo methodInfo, object[] args) { return null; }
        public static void SetFieldValue(FieldInfo fieldInfo, object obj, object value) { }
        public static void SetPropertyValue(PropertyInfo propertyInfo, object obj, object[] index, object value) { }
    }

    /// <summary>reads the assemblies list the engine hands over and registers each assembly</summary>
    public class AssembliesSaxHandler
    {
    }

    public class MgSAXParser
    {
        private readonly AssembliesSaxHandler _handler;

        public MgSAXParser(AssembliesSaxHandler handler)
        {
            _handler = handler;
        }

        public void Parse(string content) { }
    }
}
