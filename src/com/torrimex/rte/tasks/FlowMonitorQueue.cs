/*
 * Implements IFlowMonitorQueue with one method, which keeps nothing about the new task mode and
 * only writes a fixed message to the core log for the given context.
 */
using com.torrimex.unipaas;
using com.torrimex.unipaas.management.gui;
using com.torrimex.unipaas.gui;


namespace com.torrimex.rte.tasks
{
  class FlowMonitorQueue : IFlowMonitorQueue
  {
    public void addTaskCngMode(long contextID, char newTaskMode)
    {
      RTEmanager.CoreExecutor.WriteExceptionToLog(contextID, "addTaskCngMode: //TODO: re-implement this stub");
    }
  }
}
