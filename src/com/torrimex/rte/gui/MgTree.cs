using com.torrimex.rte.tasks;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.rte.gui
{
  /// <summary>
  /// The tree of a task's form
  /// </summary>
  internal class MgTree : MgTreeBase
  {
    internal MgTree(Task task)
      : base(task.getForm())
    {
    }

    internal int AddNodeAndSendToGui(int parentNodeId, int afterNodeId, bool addedByUser)
    {
      return 0;
    }

    internal int GetTreeNodeFirstChild(int parentNodeId)
    {
      return 0;
    }

    internal int GetTreeNodeNextSibling(int nodeId)
    {
      return 0;
    }

    internal void setExpanded(int nodeId, bool expanded, bool sendToGui)
    {
    }

    internal void UpdateSelectedNode(int nodeId)
    {
    }

    internal int GetSelectedNode()
    {
      return 0;
    }

    internal void setChildrenRetrieved(int nodeId, bool retrieved)
    {
    }

    internal int calculateLine(char direction, char unit, int nodeId)
    {
      return 0;
    }

    internal void ShowTreeTempEditor()
    {
    }
  }
}
