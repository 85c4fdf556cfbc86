// Stand-in for the native engine's interop types (namespace SharedTypes_Managed): the layouts that the
// engine stand-in (ApplicationScript) builds in native memory and reads back.
using System;
using System.Runtime.InteropServices;

namespace SharedTypes_Managed
{
    /// <summary>an expression value: attr is the StorageAttribute, data points to the value
    /// (UTF-16 text of the Magic value; for DOTNET an Int32 member-info key), len is data's size in bytes</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ManagedExpVal
    {
        public sbyte attr;
        public sbyte isNull;
        public int len;
        public IntPtr data;
    }

    /// <summary>a key of the .NET objects collection or of the member-info collection</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ManagedDNCollectionKey
    {
        public enum DN_KEY_TYPE { DN_DOTNET_OBJ_COLLECTION_KEY, DN_MEMBER_INFO_COLLECTION_KEY }

        public DN_KEY_TYPE KeyType;
        public int key;
    }

    /// <summary>the bridge sample's structure</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class BridgeTestClass_M
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct Inner
        {
            public int i;
            public int j;
        }

        [MarshalAs(UnmanagedType.LPWStr)] public string Str;
        public int iVar;
        [MarshalAs(UnmanagedType.I1)] public bool bnFlag;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public sbyte[] arr;
        public Inner obj;
    }
}
