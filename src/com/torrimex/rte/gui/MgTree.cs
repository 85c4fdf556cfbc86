using System;
using System.Collections.Generic;
using System.Linq;
using com.torrimex.rte.tasks;
using com.torrimex.unipaas.gui;
using com.torrimex.unipaas.management.gui;

namespace com.torrimex.rte.gui
{
  /// <summary>
  /// The tree of a task's form
  /// </summary>
  internal class MgTree : MgTreeBase
  {
    private int _selectedNodeId;

    internal MgTree(Task task)
      : base(task.getForm())
    {
    }

    /// <summary>adds a node under the parent (0: a top node) after its child afterNodeId (0: first); returns the new node's id</summary>
    internal int AddNodeAndSendToGui(int parentNodeId, int afterNodeId, bool addedByUser)
    {
      int nodeId = ++_lastNodeId;
      _nodes[nodeId] = new Node { Parent = parentNodeId };
      Insert(nodeId, afterNodeId);
      Commands.addAsync(CommandType.CREATE_TREE_NODE, this, nodeId, parentNodeId, afterNodeId, addedByUser);
      return nodeId;
    }

    internal int GetTreeNodeFirstChild(int parentNodeId)
    {
      return _nodes[parentNodeId].Children.FirstOrDefault();
    }

    internal int GetTreeNodeNextSibling(int nodeId)
    {
      return _nodes[_nodes[nodeId].Parent].Children.SkipWhile(id => id != nodeId).Skip(1).FirstOrDefault();
    }

    internal void setExpanded(int nodeId, bool expanded, bool sendToGui)
    {
      _nodes[nodeId].Expanded = expanded;
      if (sendToGui)
        Commands.addAsync(CommandType.SET_TREE_NODE_EXPANDED, this, nodeId, expanded);
    }

    /// <summary>selects the node; it is the form's display line</summary>
    internal void UpdateSelectedNode(int nodeId)
    {
      _selectedNodeId = nodeId;
      _form.DisplayLine = nodeId;
      Commands.addAsync(CommandType.SELECT_TREE_NODE, this, nodeId);
    }

    internal int GetSelectedNode()
    {
      return _selectedNodeId;
    }

    internal void setChildrenRetrieved(int nodeId, bool retrieved)
    {
      Commands.addAsync(CommandType.SET_TREE_NODE_CHILDREN_RETRIEVED, this, nodeId, retrieved);
    }

    /// <summary>the shown node a move from the node reaches: direction 'P' up, else down; unit 'P' a page,
    /// 'T' to the first or last node, else a line</summary>
    internal int calculateLine(char direction, char unit, int nodeId)
    {
      List<int> lines = Lines(0).ToList();
      int count = unit == 'P' ? _form.getRowsInPage() : unit == 'T' ? lines.Count : 1;
      int line = lines.IndexOf(nodeId) + (direction == 'P' ? -count : count);
      return lines[Math.Max(0, Math.Min(lines.Count - 1, line))];
    }

    /// <summary>shows the temporary editor on the selected node</summary>
    internal void ShowTreeTempEditor()
    {
      Commands.addAsync(CommandType.SHOW_TREE_TEMP_EDITOR, this, _selectedNodeId);
      Commands.beginInvoke();
    }
  }
}
