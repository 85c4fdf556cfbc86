using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

using com.torrimex.unipaas;
using com.torrimex.unipaas.util;
using com.torrimex.unipaas.dotnet;
using com.torrimex.rte.util;
using com.torrimex.unipaas.management.exp;
using com.torrimex.rte.exp;
using com.torrimex.util;
using UnipaasDNManager = com.torrimex.unipaas.dotnet.DNManager;



namespace com.torrimex.rte.dotnet {
    /// <summary>
    /// Loads snippet assemblies from memory and invokes their methods. Values cross the boundary as
    /// DNObjectsCollection keys.
    /// </summary>
    class DNSnippetManager {
        /// <summary>
        /// Names passed to LoadAssembly, kept without duplicates so each assembly is unloaded once.
        /// </summary>
        static List<string> dnSnippetAssemblies = new List<string>();

        /// <summary>
        ///   Is the given assembly already loaded in the collection
        /// </summary>
        internal static bool IsAssemblyLoaded(String assemblyName) {
            return ReflectionServices.ContainsAssembly(assemblyName);
        }

        /// <summary>
        /// Load the in-memory assemebly (.NET snippet) in .NET framework using
        /// the assembly contents and adds it in the RTE internal collection
        /// </summary>
        internal static void LoadAssembly(String assemblyName, IntPtr ptrAssemblyContents, int contentLength, bool isGuiThreadExecution){
            Byte[] assemblyContentBytes;
            assemblyContentBytes = new Byte[contentLength];

            // The pointer must stay readable for contentLength bytes until the copy returns.
            Marshal.Copy(ptrAssemblyContents, assemblyContentBytes, 0, contentLength);
            ReflectionServices.AddAssembly(assemblyName, assemblyContentBytes, isGuiThreadExecution);

            if (!dnSnippetAssemblies.Contains(assemblyName))
                dnSnippetAssemblies.Add(assemblyName);
        }

        /// <summary>
        /// Executes a Snippet method
        /// </summary>
        /// <param name="assemblyName">Name of snippet assembly</param>
        /// <param name="methodName">method</param>
        /// <param name="expValsPtr">pointer to a array of ManagedExpVal</param>
        /// <param name="expValsCount">count of ManagedExpVal</param>
        /// <returns>
        ///         pointer to .net object keys array
        ///         (key of the return value first, then keys of updated by-ref arguments)
        /// </returns>
        internal static IntPtr ExecuteDotNetSnippet(String assemblyName, String methodName, ref IntPtr expValsPtr, int expValsCount) {
            System.Reflection.MemberInfo memberInfo = null;
            System.Reflection.MethodInfo methodInfo = null;
            int assemblyHashCode;
            int snippetObjectCollectionKey;
            Array snippetObjectCollectionKeys = null;

            try {
                SharedTypes_Managed.ManagedExpVal[] managedExpVals = new SharedTypes_Managed.ManagedExpVal[expValsCount];
                MarshalUtils.UnMarshalToArray(expValsPtr, managedExpVals);

                assemblyHashCode = ReflectionServices.GetHashCode(assemblyName);
                // Snippet methods are looked up on the type named "Snippet". If the member found
                // is not a MethodInfo, methodInfo stays null.
                memberInfo = ReflectionServices.GetMemeberInfo(ReflectionServices.GetType(assemblyHashCode, "Snippet"), methodName, true);

                if (memberInfo is MethodInfo) {
                    methodInfo = (MethodInfo)memberInfo;
                }

                ParameterInfo[] mParams = ReflectionServices.GetParameters(methodInfo);
                object[] snippetArgs = CreateSnippetArguments(managedExpVals, mParams);
                // A shallow copy is taken before the call. The by-ref check below compares against
                // it and assumes by-ref results come back in snippetArgs.
                object[] copySnippetArgs = new object[snippetArgs.Length];
                for (int i = 0;  i < snippetArgs.Length; i++)
                {
                    copySnippetArgs[i] = snippetArgs[i];
                }

                Object retVal = ReflectionServices.InvokeSnippetMethod(assemblyHashCode, methodInfo, snippetArgs);

                //creating the dnArray Array
                var keysArraySize = expValsCount + 1;
                // One slot per argument plus slot 0 for the return value: 2 arguments give 3 keys.
                // Every slot starts at 0, and 0 means "no new object". That covers a void return,
                // arguments that are not by-ref, and unchanged by-ref arguments.
                snippetObjectCollectionKeys = Array.CreateInstance(typeof(int), keysArraySize);
                snippetObjectCollectionKeys.Initialize();

                //adding return value at 0th index of array
                if (methodInfo.ReturnParameter.ParameterType != typeof(void))
                {
                    snippetObjectCollectionKey = AddDotNetObjectToCollection(retVal);
                    snippetObjectCollectionKeys.SetValue(snippetObjectCollectionKey, 0);
                }

                for (int i = 1; i < keysArraySize; i++)
                {
                    // mParams must have at least expValsCount entries.
                    if (mParams[i - 1].ParameterType.IsByRef)
                    {
                        // A new key is issued only when exactly one side is null, or Equals
                        // reports a difference. An object changed in place is the same reference
                        // in both arrays, so it gets no new key.
                        if ((copySnippetArgs[i - 1] != null || snippetArgs[i - 1] != null)
                             && (copySnippetArgs[i - 1] == null || snippetArgs[i - 1] == null || !copySnippetArgs[i - 1].Equals(snippetArgs[i - 1]))) //then only refresh priviously created object with new value else not
                        {                            
                            //object is updated, add it into collection with new key
                            snippetObjectCollectionKey = AddDotNetObjectToCollection(snippetArgs[i - 1]);
                            snippetObjectCollectionKeys.SetValue(snippetObjectCollectionKey, i);
                        }
                    }
                }                
            } catch (Exception e) {
                // The exception is recorded on the current context before it is logged and
                // rethrown.
                Manager.GetCurrentRuntimeContext().DNException.set(e);
                RTEmanager.CoreExecutor.WriteExceptionToLog(Manager.GetCurrentContextID(),e.Message);
                throw e;
            }

            return MarshalUtils.MarshalToIntPtr(snippetObjectCollectionKeys);
        }

        /// <summary>
        ///     Create arguments (DN objects) from ManagedExpVal (MgVals)          
        /// </summary>
        /// <param name="managedExpVals">Array of ExpVals</param>
        /// <param name="paramInfos">The argument types required to create specific objects</param>        
        private static object[] CreateSnippetArguments(SharedTypes_Managed.ManagedExpVal[] managedExpVals, ParameterInfo[] paramInfos) {
            GuiExpressionEvaluator.ExpVal expVal = null;
            String valueInMG = String.Empty;

            int numExpVal = managedExpVals.Length;
            object[] dotNetSnippetArgs = new object[numExpVal];
            for (int i = 0; i < numExpVal; i++) {
                // .NET object's null is not supported, null value is used only to create a VAR for .NET object.
                if (managedExpVals[i].isNull != 1) {
                    RteExpressionEvaluator.ConvertManagedExpValToExpVal(managedExpVals[i], out expVal);
                    //if DN type then simply fetch its value
                    if (expVal.Attr == StorageAttribute.DOTNET) {
                        dotNetSnippetArgs[i] = expVal.DnMemberInfo.value;
                    } else {
                        //converting ExpVal to MgVal
                        valueInMG = expVal.ToMgVal();
                        // paramInfos is indexed alongside the values, so the method needs at least
                        // as many parameters as there are values.
                        dotNetSnippetArgs[i] = DNConvert.convertMagicToDotNet(valueInMG, expVal.Attr, ReflectionServices.GetType(paramInfos[i]));
                    }
                    expVal = null;
                }
            }
            return dotNetSnippetArgs;
        }

        /// <summary>
        /// Creates an empty entry first, then stores the object, and returns the new key.
        /// </summary>
        private static int AddDotNetObjectToCollection(object dnObject) {
            int snippetObjectCollectionKey = UnipaasDNManager.getInstance().DNObjectsCollection.CreateEntry(null);
            UnipaasDNManager.getInstance().DNObjectsCollection.Update(snippetObjectCollectionKey, dnObject);
            return snippetObjectCollectionKey;
        }

        /// <summary>
        /// Clears snippet cache (snippets assemblies)
        /// </summary>
        internal static void RemoveDNSnippetAssemblies() {
            foreach (string assemblyName in dnSnippetAssemblies) {
                ReflectionServices.RemoveAssembly(ReflectionServices.GetHashCode(assemblyName));
            }

            // Clearing the list makes a second call a no-op.
            dnSnippetAssemblies.Clear();

        }
    }
}
