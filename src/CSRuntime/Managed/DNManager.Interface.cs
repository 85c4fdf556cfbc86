/*
 * Connects the runtime to .NET objects held by the singleton UnipaasDNManager, whose
 * DNObjectsCollection maps integer keys to live objects. It also keeps its own singleton
 * DNMemberInfoCollection, which maps a second, separate set of integer keys to DNMemberInfo
 * entries. Callers pass keys rather than objects, so each method first looks the key up in one of
 * the two tables. Expression results live in the member-info table, and UpdateDNObject and
 * AreObjectsEqual pick the table from a flag or a key type. Member-info keys are issued one after
 * another, and 0 is never issued, so 0 can mean "no entry".
 */
using com.torrimex.unipaas.Config;
using System;
using System.Collections.Generic;
using System.Reflection;

using com.torrimex.unipaas;
using com.torrimex.unipaas.util;
using com.torrimex.unipaas.dotnet;
using com.torrimex.unipaas.gui;
using UnipaasDNManager = com.torrimex.unipaas.dotnet.DNManager;


namespace com.torrimex.rte.dotnet {
    static class DNManager {

        #region [Static constructor]
        static DNManager() {
        }
        #endregion [Static constructor]


        #region [Internal functions]
        /// <summary>
        /// Registers the type and returns the new object-collection key. If the type is neither a
        /// class nor abstract, such as a struct, a default instance is stored right away so the
        /// entry holds a value instead of null. Any failure is logged for the current context and
        /// then rethrown.
        /// </summary>
        internal static Int32 CreateDNObjectsCollectionEntry(int assemblyHashCode, String typeName, String currentTaskDNEventsNames) {

            Int32 Key = 0;

            try {
                //adding type into DNObjectsCollection
                Key = UnipaasDNManager.getInstance().CreateDNObjectsCollectionEntry(assemblyHashCode, typeName, currentTaskDNEventsNames);

                Type dnType = UnipaasDNManager.getInstance().DNObjectsCollection.GetDNType(Key);
                //create dn object if its type is a value type
                if (dnType != null && !dnType.IsClass && !dnType.IsAbstract) {
                    object dnObject = ReflectionServices.CreateInstance(dnType);
                    UnipaasDNManager.getInstance().DNObjectsCollection.Update(Key, dnObject);
                }
            } catch (Exception e) {
                RTEmanager.CoreExecutor.WriteExceptionToLog(Manager.GetCurrentContextID(), e.Message);
                // A bare throw rethrows the original exception and keeps its stack trace.
                throw;
            }
            return Key;
        }

        /// <summary>
        /// Before the destination changes, its current object is written to the runtime context's
        /// result-expression entry. The destination is then overwritten either from a member-info
        /// entry (srcIsExp) or from another object-collection entry.
        /// </summary>
        internal static void UpdateDNObject(int destDNObjectsCollectionKey, int srcKey, bool srcIsExp) {

            object destDNObj = UnipaasDNManager.getInstance().DNObjectsCollection.GetDNObj(destDNObjectsCollectionKey);
            int resultExpKey = ((RuntimeContext) Manager.GetCurrentRuntimeContext()).ObjectsCollectionkeyResultDNExp;
            UnipaasDNManager.getInstance().UpdateDNObject(resultExpKey, destDNObj);
                
            if (srcIsExp) {
                // Here srcKey is a DNMemberInfoCollection key, not a DNObjectsCollection key.
                UpdateDNObjectFromDNMemberInfo(destDNObjectsCollectionKey, srcKey);
            } else {
                object dnObject = UnipaasDNManager.getInstance().DNObjectsCollection.GetDNObj(srcKey);
                UnipaasDNManager.getInstance().UpdateDNObject(destDNObjectsCollectionKey, dnObject);
            }
        }

        internal static void SetDNObjectNull(int destDNObjectsCollectionKey) {
            object dnObject = UnipaasDNManager.getInstance().DNObjectsCollection.GetDNObj(destDNObjectsCollectionKey);
            // Only reference-type objects are cleared. A struct entry keeps its value, and an
            // entry that is already null is left as it is.
            if (dnObject != null && !dnObject.GetType().IsValueType) {
                UnipaasDNManager.getInstance().UpdateDNObject(destDNObjectsCollectionKey, null);
            }
        }

        private static void UpdateDNObjectFromDNMemberInfo(int destDNObjectsCollectionKey, int srcDNObjectsCollectionKey) {
            //either the method is defined in .net snippet return type is void or the project has supressed the snippet execution
            if(srcDNObjectsCollectionKey != 0){
                UnipaasDNManager.getInstance().UpdateDNObject(destDNObjectsCollectionKey, DNMemberInfoCollection.getInstance().get(srcDNObjectsCollectionKey).value);
            }
        }

        internal static void ClearDNObjectsCollectionEntries(int[] DNObjectsCollectionKeys) {
            UnipaasDNManager.getInstance().ClearDNObjectsCollectionEntries(DNObjectsCollectionKeys, false);
        }

        internal static void RemoveDNObjectsCollectionEntries(int[] DNObjectsCollectionKeys, bool[] removeEvents) {
            UnipaasDNManager.getInstance().RemoveDNObjectsCollectionEntries(DNObjectsCollectionKeys, removeEvents);
        }

        /// <summary>
        /// Each key is resolved by its KeyType: an object-collection key reads DNObjectsCollection,
        /// and any other key type reads the member-info value. If either object is null the result
        /// is false, even when both are null. Equals is called on the first object, so its type
        /// decides whether equality means same value or same reference.
        /// </summary>
        internal static bool AreObjectsEqual(SharedTypes_Managed.ManagedDNCollectionKey objDNKey1, SharedTypes_Managed.ManagedDNCollectionKey objDNKey2) {
            object dnObject1 = null, dnObject2 = null;
            bool dnObjectsEqual = false;
            dnObject1 = objDNKey1.KeyType == SharedTypes_Managed.ManagedDNCollectionKey.DN_KEY_TYPE.DN_DOTNET_OBJ_COLLECTION_KEY ? UnipaasDNManager.getInstance().DNObjectsCollection.GetDNObj(objDNKey1.key) : DNMemberInfoCollection.getInstance().get(objDNKey1.key).value;
            dnObject2 = objDNKey2.KeyType == SharedTypes_Managed.ManagedDNCollectionKey.DN_KEY_TYPE.DN_DOTNET_OBJ_COLLECTION_KEY ? UnipaasDNManager.getInstance().DNObjectsCollection.GetDNObj(objDNKey2.key) : DNMemberInfoCollection.getInstance().get(objDNKey2.key).value;
            if(dnObject1 != null && dnObject2 != null){
                    dnObjectsEqual = dnObject1.Equals(dnObject2);
                }

            return dnObjectsEqual;
        }

        internal static bool IsDNObjectKeyValid(int key) {
            return UnipaasDNManager.getInstance().DNObjectsCollection.IsDNObjectKeyValid(key);
        }

        /// <summary>
        /// Returns false when the entry holds null or the named type cannot be resolved. Otherwise
        /// it checks the named type against the object's actual runtime type, not the type the key
        /// was created with.
        /// </summary>
        internal static bool IsKeyAssignableFrom(int DNObjectsCollectionKey, int assemblyHashCode, String typeName) {

            object dnObjectForKey = UnipaasDNManager.getInstance().DNObjectsCollection.GetDNObj(DNObjectsCollectionKey);
            Type typeToBeChecked = ReflectionServices.GetType(assemblyHashCode, typeName);
            bool isAssignableFrom = false;
            if (dnObjectForKey != null && typeToBeChecked != null) {
                isAssignableFrom = ReflectionServices.IsAssignableFrom(typeToBeChecked, dnObjectForKey.GetType());
            }

            return isAssignableFrom;
        }

        /// <summary>
        /// The first type is the target and the second is the source. If either name fails to
        /// resolve, the result is false.
        /// </summary>
        internal static bool AreTypesAssignable(int assemblyHashCode1, String type1, int assemblyHashCode2, String type2) {
            Type firstType = ReflectionServices.GetType(assemblyHashCode1, type1);
            Type secondType = ReflectionServices.GetType(assemblyHashCode2, type2);
            bool typesAssignable = false;
            if (firstType != null && secondType != null) {
                typesAssignable = ReflectionServices.IsAssignableFrom(firstType, secondType);
            }

            return typesAssignable;
        }

        /// <summary>
        /// Wraps the handle in a DNMemberInfo and returns the new member-info key that now refers
        /// to it.
        /// </summary>
        internal static Int32 CreateDNMemberInfo(int ObjectHandle) {
            DNMemberInfo dnMemberInfo = UnipaasDNManager.getInstance().CreateDNMemberInfo(ObjectHandle);
            return DNMemberInfoCollection.getInstance().createEntry(dnMemberInfo);
        }

        /// <summary>
        /// A non-zero destination key has its old entry removed first. The source DNMemberInfo
        /// instance itself is then stored under a fresh key, so both keys refer to one object and
        /// no copy is made. If both keys are equal, the entry is removed before the read, get
        /// returns null, and the new key holds null.
        /// </summary>
        internal static void CopyDNMemberInfoCollectionEntry(int srcDNMemberInfoCollectionKey, ref int destDNMemberInfoCollectionKey) {
            if (destDNMemberInfoCollectionKey != 0) {
                RemoveDNMemberInfoCollectionEntry(destDNMemberInfoCollectionKey);
            }

            DNMemberInfo dnMemberInfo = DNMemberInfoCollection.getInstance().get(srcDNMemberInfoCollectionKey);
            destDNMemberInfoCollectionKey = DNMemberInfoCollection.getInstance().createEntry(dnMemberInfo);
        }

        internal static void RemoveDNMemberInfoCollectionEntry(int DNMemberCollectionKey) {
            DNMemberInfoCollection.getInstance().remove(DNMemberCollectionKey);
        }
        #endregion [Internal functions]

    }

    public class DNMemberInfoCollection {
        private readonly System.Collections.Hashtable _objTbl = new System.Collections.Hashtable();
        /// <summary>
        /// Static, so one lock guards the table for the single instance that getInstance creates.
        /// </summary>
        private static object _memberInfoLock = new object();

        #region [Static methods]
        /// <summary>
        /// Double-checked lazy creation that locks on the type object. The inner null check stops
        /// two threads that both passed the outer check from creating two instances.
        /// </summary>
        internal static DNMemberInfoCollection getInstance() {
            if (_instance == null)
            lock (typeof(DNMemberInfoCollection)) {
                if (_instance == null)
                    _instance = new DNMemberInfoCollection();
            }
            return _instance;
        } 
        #endregion

        /// <summary>
        /// The most recently issued key; the search for the next key starts one above it.
        /// </summary>
        private int _lastIsn;
        private static DNMemberInfoCollection _instance;

        /// <summary>
        /// Example: with _lastIsn 5 and keys 6 and 7 already taken, the loop skips 6 and 7, stores
        /// under 8 and sets _lastIsn to 8. Past int.MaxValue the sum wraps to negative values (C#
        /// arithmetic is unchecked by default) and counts upward. When the search reaches 0 it logs
        /// a debug line and moves on to 1.
        /// </summary>
        internal int createEntry(DNMemberInfo dnMemberInfo) {

            lock (_memberInfoLock) {
                int ret = _lastIsn + 1;
                for (; ret == 0 || _objTbl.ContainsKey(ret); ret++)
                    if (ret == 0) // int.MaxValue+1 == int.MinValue
                    {
                        RTEmanager.CoreExecutor.WriteDebugToLog(Manager.GetCurrentContextID(),"in DNMemberInfoCollection.createEntry(): key max limit reached");
                    }

                _objTbl[ret] = dnMemberInfo;
                _lastIsn = ret;
                return ret;
            }
        }

        /// <summary>
        /// The Hashtable indexer returns null for a missing key, so an unknown key gives a null
        /// DNMemberInfo.
        /// </summary>
        internal DNMemberInfo get(int key) {
            lock (_memberInfoLock) {
                return (DNMemberInfo)_objTbl[key];
            }
        }

        /// <summary>
        /// Removing a missing key does nothing, and any exception is discarded, so callers never
        /// see a failure from here.
        /// </summary>
        internal void remove(int key) {

            try {
                lock (_memberInfoLock) {
                    _objTbl.Remove(key);
                }
            } catch (Exception) { }
        }
    }
}
