// Stand-in for the maker's .NET object support (namespace com.torrimex.unipaas.dotnet): the .NET objects
// collection, member infos and Magic <-> .NET conversions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using com.torrimex.unipaas.util;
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

    /// <summary>the .NET objects the application holds, by key; an entry subscribes to the events named at
    /// its creation on the object it holds, and an event raised reaches the runtime through Events.OnDotNetEvent</summary>
    public class DNObjectsCollection
    {
        private class Entry
        {
            internal Type Type;
            internal object Obj;
            internal string[] Events;
            internal readonly List<KeyValuePair<EventInfo, Delegate>> Handlers = new List<KeyValuePair<EventInfo, Delegate>>();
        }

        private readonly Dictionary<int, Entry> _entries = new Dictionary<int, Entry>();
        private int _lastKey;

        public int CreateEntry(Type type) { return CreateEntry(type, new string[0]); }

        internal int CreateEntry(Type type, string[] events)
        {
            _entries[++_lastKey] = new Entry { Type = type, Events = events };
            return _lastKey;
        }

        /// <summary>a new entry holding the object</summary>
        internal int Add(Type type, object obj)
        {
            int key = CreateEntry(type);
            Update(key, obj);
            return key;
        }

        public object GetDNObj(int key) { Entry entry; return _entries.TryGetValue(key, out entry) ? entry.Obj : null; }

        /// <summary>the entry's type (an entry created without one: its object's)</summary>
        public Type GetDNType(int key) { Entry entry; return _entries.TryGetValue(key, out entry) ? entry.Type ?? ReflectionServices.GetType(entry.Obj) : null; }

        public bool IsDNObjectKeyValid(int key) { return _entries.ContainsKey(key); }

        /// <summary>the entry holds the object; its events move from the old object to the new one</summary>
        public void Update(int key, object value)
        {
            Entry entry;
            if (!_entries.TryGetValue(key, out entry))
                throw new ArgumentException("no .NET object key " + key);
            Unsubscribe(entry);
            entry.Obj = value;
            if (value == null)
                return;
            foreach (string name in entry.Events)
            {
                EventInfo eventInfo = value.GetType().GetEvent(name);
                if (eventInfo == null)
                    continue;
                Delegate handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, new EventSink(name), typeof(EventSink).GetMethod("Raised"));
                eventInfo.AddEventHandler(value, handler);
                entry.Handlers.Add(new KeyValuePair<EventInfo, Delegate>(eventInfo, handler));
            }
        }

        /// <summary>the entry's object becomes null; with removeEvents the entry also forgets its events</summary>
        internal void Clear(int key, bool removeEvents)
        {
            Update(key, null);
            if (removeEvents)
                _entries[key].Events = new string[0];
        }

        /// <summary>the entry goes; with removeEvents its object's events are no longer handled</summary>
        internal void Remove(int key, bool removeEvents)
        {
            Entry entry;
            if (!_entries.TryGetValue(key, out entry))
                return;
            if (removeEvents)
                Unsubscribe(entry);
            _entries.Remove(key);
        }

        private static void Unsubscribe(Entry entry)
        {
            foreach (KeyValuePair<EventInfo, Delegate> handler in entry.Handlers)
                handler.Key.RemoveEventHandler(entry.Obj, handler.Value);
            entry.Handlers.Clear();
        }

        /// <summary>handles an event of a .NET object: its sender and its arguments become entries</summary>
        private class EventSink
        {
            private readonly string _eventName;

            internal EventSink(string eventName)
            {
                _eventName = eventName;
            }

            public void Raised(object sender, object args)
            {
                DNObjectsCollection collection = DNManager.getInstance().DNObjectsCollection;
                Events.OnDotNetEvent(_eventName, collection.Add(null, sender), new[] { collection.Add(null, args) });
            }
        }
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

        /// <summary>a new entry for the type (by the assembly's hash code and its name; none: any) and the events named (comma-separated)</summary>
        public int CreateDNObjectsCollectionEntry(int assemblyHashCode, string typeName, string eventsNames)
        {
            return DNObjectsCollection.CreateEntry(ReflectionServices.GetType(assemblyHashCode, typeName),
                                                   (eventsNames ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public int DuplicateDNObjectsCollectionEntry(int key) { return DNObjectsCollection.Add(DNObjectsCollection.GetDNType(key), DNObjectsCollection.GetDNObj(key)); }
        public void UpdateDNObject(int key, object value) { DNObjectsCollection.Update(key, value); }
        public DNMemberInfo CreateDNMemberInfo(int key) { return new DNMemberInfo(DNObjectsCollection.GetDNObj(key)); }

        public void ClearDNObjectsCollectionEntries(int[] keys, bool removeEvents)
        {
            foreach (int key in keys)
                DNObjectsCollection.Clear(key, removeEvents);
        }

        public void RemoveDNObjectsCollectionEntries(int[] keys, bool[] removeEvents)
        {
            for (int i = 0; i < keys.Length; i++)
                DNObjectsCollection.Remove(keys[i], removeEvents[i]);
        }

        public void RemoveDNObjectsCollectionEntries(int[] keys, bool removeEvents)
        {
            foreach (int key in keys)
                DNObjectsCollection.Remove(key, removeEvents);
        }

        public void RemoveDNObjectsCollectionEntry(int key, bool removeEvents) { DNObjectsCollection.Remove(key, removeEvents); }
    }

    /// <summary>Magic values (text) and .NET values: a number is a decimal, a logical a bool ("1"/"0"), anything else text</summary>
    public static class DNConvert
    {
        public static StorageAttribute getDefaultMagicTypeForDotNetType(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return StorageAttribute.BOOLEAN;
                case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32: case TypeCode.UInt32:
                case TypeCode.Int64: case TypeCode.UInt64: case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return StorageAttribute.NUMERIC;
                default: return StorageAttribute.UNICODE;
            }
        }

        public static string convertDotNetToMagic(object value, StorageAttribute type)
        {
            if (value == null)
                return null;
            if (type == StorageAttribute.NUMERIC)
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            if (type == StorageAttribute.BOOLEAN)
                return Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? Constants.TRUE_VALUE_STRING : Constants.FALSE_VALUE_STRING;
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>the Magic value as a value of the .NET type (object, or a by-ref parameter's, as its element type)</summary>
        public static object convertMagicToDotNet(string value, StorageAttribute type, Type dotNetType)
        {
            object dotNetValue = type == StorageAttribute.NUMERIC ? decimal.Parse(value, CultureInfo.InvariantCulture)
                                 : type == StorageAttribute.BOOLEAN ? value == Constants.TRUE_VALUE_STRING : (object)value;
            if (dotNetType.IsByRef)
                dotNetType = dotNetType.GetElementType();
            return dotNetType.IsInstanceOfType(dotNetValue) ? dotNetValue : Convert.ChangeType(dotNetValue, dotNetType, CultureInfo.InvariantCulture);
        }
    }
}
