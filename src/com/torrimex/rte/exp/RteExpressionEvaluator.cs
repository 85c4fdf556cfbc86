using System;
using com.torrimex.rte.tasks;
using com.torrimex.unipaas.management.exp;
using com.torrimex.util;
using SharedTypes_Managed;

namespace com.torrimex.rte.exp
{
  /// <summary>
  /// Evaluates expressions for the runtime: the engine's expressions, and the GUI-side opcodes the engine hands over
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

    internal int EvaluateOpcode(Task task, int opCode, ManagedExpVal[] managedExpVals, ref ManagedExpVal managedResVal)
    {
      return 0;
    }

    internal int ConvertExpVal(ManagedExpVal srcManagedExpVal, ref ManagedExpVal destManagedExpVal, Task task)
    {
      return 0;
    }

    internal static int ConvertExpValToManagedExpVal(global::com.torrimex.unipaas.management.exp.value.ExpVal expVal, ref ManagedExpVal managedExpVal)
    {
      return 0;
    }

    internal static void ConvertManagedExpValToExpVal(ManagedExpVal managedExpVal, out GuiExpressionEvaluator.ExpVal expVal)
    {
      expVal = null;
    }
  }
}
