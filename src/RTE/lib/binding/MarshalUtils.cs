/*
 * Copies arrays and structures between managed objects and blocks of unmanaged memory that
 * Marshal.AllocHGlobal allocates. MarshalToIntPtr fills a new block element by element and returns
 * it; the caller releases it with FreeIntPtr. UnMarshalToArray reads the same layout back into a
 * preallocated array of matching length. The remaining methods are thin wrappers over Marshal.
 */
using System;
using System.Runtime.InteropServices;

namespace com.torrimex.rte.util
{
    class MarshalUtils
    {

        /// <summary>
        /// The block size is element size times count, so an int[3] gives 12 bytes with elements at
        /// offsets 0, 4 and 8. Only element types whose type code is Object (structures) or Int32
        /// are written.
        /// </summary>
        internal static IntPtr MarshalToIntPtr(Array array)
        {
            int numElements = array.Length;
            int lTypeSize = Marshal.SizeOf(array.GetType().GetElementType());

            Type typeT = array.GetType().GetElementType();

            IntPtr rRoot = IntPtr.Zero;
            rRoot = Marshal.AllocHGlobal(lTypeSize * numElements);

            for (int i = 0; i < numElements; i++)
            {
                var typeCode = Type.GetTypeCode(typeT);


                if (typeCode == TypeCode.Object)
                { // custom object
                    // fDeleteOld is false because the fresh block holds no earlier structure whose
                    // fields could be released.
                    Marshal.StructureToPtr(array.GetValue(i), new IntPtr(rRoot.ToInt64() + ((i * lTypeSize))), false);
                }
                else if (typeCode == TypeCode.Int32)
                {
                    Marshal.WriteInt32(new IntPtr(rRoot.ToInt64() + ((i * lTypeSize))), (Int32)array.GetValue(i));
                }
            }

            return rRoot;
        }

        internal static void UnMarshalToArray(IntPtr rRoot, Array array)
        {
            int numElements = array.Length;

            Type typeT = array.GetType().GetElementType();

            int lTypeSize = Marshal.SizeOf(typeT);
            var typeCode = Type.GetTypeCode(typeT);

            for (int i = 0; i < numElements; i++)
            {
                switch (typeCode)
                {
                    case TypeCode.Object:
                        array.SetValue(Marshal.PtrToStructure(new IntPtr((rRoot.ToInt64() + (i * lTypeSize))), typeT), i);
                        break;
                    case TypeCode.Boolean:
                        // Marshal.SizeOf reports 4 for bool, so each flag takes an Int32 slot and
                        // any nonzero value reads as true.
                        array.SetValue(Marshal.ReadInt32(rRoot, i * lTypeSize) == 0 ? false : true, i);
                        break;
                    case TypeCode.Int32:
                        array.SetValue(Marshal.ReadInt32(rRoot, i * lTypeSize), i);
                        break;
                }


            }
        }


        internal static object UnMarshalIntPtrToObject(IntPtr rRoot, Type typeofManagedExpVal)
        {
            return Marshal.PtrToStructure(rRoot, typeofManagedExpVal);
        }

        internal static int SizeOf(Type type)
        {
            return Marshal.SizeOf(type);
        }

        internal static IntPtr AllocIntPtr(int bytes)
        {
            return Marshal.AllocHGlobal(bytes);
        }

        internal static void FreeIntPtr(IntPtr rRoot)
        {
            Marshal.FreeHGlobal(rRoot);
        }

        /// <summary>
        /// With deleteOld true, Marshal first releases what the block already holds, so pass false
        /// for memory that was never written.
        /// </summary>
        internal static void MarshalObjectToIntPtr(object structure, IntPtr intptr, Boolean deleteOld)
        {
            Marshal.StructureToPtr(structure, intptr, deleteOld);
        }

    }
}
