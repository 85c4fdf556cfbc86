// Stand-in for the maker's .NET object support (namespace com.torrimex.unipaas.dotnet): the .NET objects
// collection, member infos and Magic <-> .NET conversions.
using System;
using System.Collections.Generic;
using com.torrimex.util;

namespace com.torrimex.unipaas.dotnet
{
    /// <summary>a .NET value reached by an expression</summary>
    public class DNMemberInfo
    {
        public object value { get; private set; }

        public DNMemberInfo(object value)
        {
            this.value = value;
        }
    }

    /// <summary>the .NET objects the application holds, by key</summary>
    public class DNObjectsCollection
    {
        public int CreateEntry(Type type) { return 0; }
        public object GetDNObj(int key) { return null; }
        public Type GetDNType(int key) { return null; }
        public bool IsDNObjectKeyValid(int key) { return false; }
        public void Update(int key, object value) { }
    }

    public class DNManager
    {
        private static readonly DNManager _instance = new DNManager();

        public DNObjectsCollection DNObjectsCollection { get; private set; }

        private DNManager()
        {
            DNObjectsCollection = new DNObjectsCollection();
        }

        public static DNManager getInstance() { return _instance; }

        public int CreateDNObjectsCollectionEntry(int assemblyHashCode, string typeName, string eventsNames) { return 0; }
        public int DuplicateDNObjectsCollectionEntry(int key) { return 0; }
        public void UpdateDNObject(int key, object value) { }
        public DNMemberInfo CreateDNMemberInfo(int key) { return null; }
        public void ClearDNObjectsCollectionEntries(int[] keys, bool removeEvents) { }
        public void RemoveDNObjectsCollectionEntries(int[] keys, bool[] removeEvents) { }
        public void RemoveDNObjectsCollectionEntries(int[] keys, bool removeEvents) { }
        public void RemoveDNObjectsCollectionEntry(int key, bool removeEvents) { }
    }

    public static class DNConvert
    {
        public static StorageAttribute getDefaultMagicTypeForDotNetType(Type type) { return StorageAttribute.ALPHA; }
        public static string convertDotNetToMagic(object value, StorageAttribute type) { return value != null ? value.ToString() : null; }
        public static object convertMagicToDotNet(string value, StorageAttribute type, Type dotNetType) { return value; }
    }
}
