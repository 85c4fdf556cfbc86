using System;
using System.Runtime.InteropServices;
using com.torrimex.rte.dotnet;
using com.torrimex.rte.tasks;
using com.torrimex.rte.util;
using com.torrimex.unipaas.dotnet;
using com.torrimex.unipaas.management.exp;
using com.torrimex.util;
using SharedTypes_Managed;

namespace com.torrimex.rte.exp
{
  /// <summary>
  /// Evaluates expressions for the runtime: the engine's expressions, and the GUI-side opcodes the engine hands over.
  /// The engine's values (ManagedExpVal): attr the storage attribute, isNull, data the UTF-16 text of the Magic value
  /// and len its size in bytes; a DOTNET value's data is the Int32 key of its member info.
  /// </summary>
  internal class RteExpressionEvaluator : GuiExpressionEvaluator
  {
    internal RteExpressionEvaluator()
    {
    }

    /// <summary>
    /// The value of an expression of the task, as the engine computes it
    /// </summary>
    internal string EvaluateCoreExpression(long contextID, int taskID, int expID, StorageAttribute resType, bool contentTypeUnicode, StorageAttribute resCellType)
    {
      return RTEmanager.CoreExecutor.EvaluateExpression(contextID, taskID, expID) ?? String.Empty;
    }

    /// <summary>
    /// Evaluates the opcode for the task on the engine's values into the engine's result value; 1 when evaluated, 0 when not
    /// </summary>
    internal int EvaluateOpcode(Task task, int opCode, ManagedExpVal[] managedExpVals, ref ManagedExpVal managedResVal)
    {
      var args = new ExpVal[managedExpVals.Length];
      for (int i = 0; i < args.Length; i++)
        ConvertManagedExpValToExpVal(managedExpVals[i], out args[i]);

      ExpVal result = Evaluate(task, opCode, args);
      if (result == null)
        return 0;
      WriteExpVal(result, ref managedResVal);
      return 1;
    }

    /// <summary>
    /// Converts a .NET value to the Magic type of the destination, or a Magic value to a .NET value of its default .NET type
    /// </summary>
    internal int ConvertExpVal(ManagedExpVal srcManagedExpVal, ref ManagedExpVal destManagedExpVal, Task task)
    {
      ExpVal src;
      ConvertManagedExpValToExpVal(srcManagedExpVal, out src);
      var destAttr = (StorageAttribute)destManagedExpVal.attr;

      if (src.Attr == StorageAttribute.DOTNET)
        WriteExpVal(new ExpVal(destAttr, src.DnMemberInfo.value == null, DNConvert.convertDotNetToMagic(src.DnMemberInfo.value, destAttr)), ref destManagedExpVal);
      else
        WriteExpVal(new ExpVal(new DNMemberInfo(src.IsNull ? null : DNConvert.convertMagicToDotNet(src.ToMgVal(), src.Attr, typeof(object)))), ref destManagedExpVal);
      return 1;
    }

    /// <summary>
    /// The value into the engine's value, in new native memory
    /// </summary>
    private static void WriteExpVal(ExpVal expVal, ref ManagedExpVal managedExpVal)
    {
      managedExpVal.attr = (sbyte)expVal.Attr;
      managedExpVal.isNull = (sbyte)(expVal.IsNull ? 1 : 0);
      managedExpVal.data = IntPtr.Zero;
      managedExpVal.len = ConvertExpValToManagedExpVal(expVal, ref managedExpVal);
      managedExpVal.data = MarshalUtils.AllocIntPtr(managedExpVal.len);
      ConvertExpValToManagedExpVal(expVal, ref managedExpVal);
    }

    /// <summary>
    /// Writes the value into the engine value's data when its len holds it (a DOTNET value: a new member info key);
    /// returns the size the value takes
    /// </summary>
    internal static int ConvertExpValToManagedExpVal(global::com.torrimex.unipaas.management.exp.value.ExpVal expVal, ref ManagedExpVal managedExpVal)
    {
      bool dotNet = expVal.Attr == StorageAttribute.DOTNET;
      string text = expVal.ToMgVal() ?? String.Empty;
      int size = expVal.IsNull ? 0 : dotNet ? sizeof(Int32) : text.Length * 2;

      if (size > 0 && managedExpVal.data != IntPtr.Zero && managedExpVal.len >= size)
      {
        if (dotNet)
          Marshal.WriteInt32(managedExpVal.data, DNMemberInfoCollection.getInstance().createEntry(expVal.DnMemberInfo));
        else
          Marshal.Copy(text.ToCharArray(), 0, managedExpVal.data, text.Length);
      }
      return size;
    }

    /// <summary>
    /// The engine's value as a value (a DOTNET value: the member info of its key)
    /// </summary>
    internal static void ConvertManagedExpValToExpVal(ManagedExpVal managedExpVal, out GuiExpressionEvaluator.ExpVal expVal)
    {
      var attr = (StorageAttribute)managedExpVal.attr;
      bool isNull = managedExpVal.isNull == 1;

      if (attr == StorageAttribute.DOTNET && !isNull)
        expVal = new ExpVal(DNMemberInfoCollection.getInstance().get(Marshal.ReadInt32(managedExpVal.data)));
      else
        expVal = new ExpVal(attr, isNull, isNull ? null : managedExpVal.data == IntPtr.Zero ? String.Empty : Marshal.PtrToStringUni(managedExpVal.data, managedExpVal.len / 2));
    }
  }
}
