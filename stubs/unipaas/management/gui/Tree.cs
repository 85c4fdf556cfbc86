// Stand-in for the maker's tree base class (com.torrimex.unipaas.management.gui.MgTreeBase): a form's tree of
// nodes; each change is sent to the GUI as a command on the tree.
using System.Collections.Generic;
using System.Linq;
using com.torrimex.unipaas.gui;

namespace com.torrimex.unipaas.management.gui
{
    public class MgTreeBase
    {
        protected class Node
        {
            internal int Parent;
            internal bool Expanded;
            internal readonly List<int> Children = new List<int>();
        }

        protected readonly MgFormBase _form;
        /// <summary>the nodes by id; node 0 is the tree itself, the parent of the top nodes</summary>
        protected readonly Dictionary<int, Node> _nodes = new Dictionary<int, Node> { { 0, new Node { Expanded = true } } };
        protected int _lastNodeId;

        public MgTreeBase(MgFormBase form)
        {
            _form = form;
            form._mgTree = this;
        }

        /// <summary>a top node is at level 1</summary>
        public int getLevel(int nodeId) { return nodeId == 0 ? 0 : getLevel(_nodes[nodeId].Parent) + 1; }
        public int getParent(int nodeId) { return _nodes[nodeId].Parent; }

        public int GetNumberOfChildNodes(int nodeId, bool directChildsOnly)
        {
            List<int> children = _nodes[nodeId].Children;
            return directChildsOnly ? children.Count : children.Sum(child => 1 + GetNumberOfChildNodes(child, false));
        }

        public bool isAncestor(int ancestorNodeId, int childNodeId)
        {
            int parent = _nodes[childNodeId].Parent;
            return parent == ancestorNodeId || (parent != 0 && isAncestor(ancestorNodeId, parent));
        }

        /// <summary>the line to go to when the node is removed: the first line after its subtree, or the line before it (0: none)</summary>
        public int calcLineForRemove(bool gotoNextNode, int nodeId)
        {
            List<int> lines = Lines(0).ToList();
            int line = lines.IndexOf(nodeId);
            if (gotoNextNode)
                line = lines.FindIndex(line + 1, id => !isAncestor(nodeId, id));
            else
                line--;
            return line < 0 ? 0 : lines[line];
        }

        /// <summary>removes the node and its subtree</summary>
        public void delete(int nodeId)
        {
            _nodes[_nodes[nodeId].Parent].Children.Remove(nodeId);
            Remove(nodeId);
            Commands.addAsync(CommandType.DELETE_TREE_NODE, this, nodeId);
        }

        private void Remove(int nodeId)
        {
            _nodes[nodeId].Children.ForEach(Remove);
            _nodes.Remove(nodeId);
        }

        /// <summary>puts the node after afterNodeId among afterNodeId's siblings (0: first among its own)</summary>
        public void moveNode(int nodeId, int afterNodeId)
        {
            Node node = _nodes[nodeId];
            _nodes[node.Parent].Children.Remove(nodeId);
            if (afterNodeId != 0)
                node.Parent = _nodes[afterNodeId].Parent;
            Insert(nodeId, afterNodeId);
            Commands.addAsync(CommandType.MOVE_TREE_NODE, this, nodeId, afterNodeId);
        }

        public void allowUpdate(bool allowUpdate) { Commands.addAsync(CommandType.ALLOW_TREE_UPDATE, this, allowUpdate); }

        /// <summary>removes all the nodes; new ones count from 1 again</summary>
        public void clean()
        {
            Node top = _nodes[0];
            top.Children.Clear();
            _nodes.Clear();
            _nodes[0] = top;
            _lastNodeId = 0;
            Commands.addAsync(CommandType.CLEAN_TREE, this);
        }

        /// <summary>puts the node among its parent's children after afterNodeId (first when it is none of them)</summary>
        protected void Insert(int nodeId, int afterNodeId)
        {
            List<int> siblings = _nodes[_nodes[nodeId].Parent].Children;
            siblings.Insert(siblings.IndexOf(afterNodeId) + 1, nodeId);
        }

        /// <summary>the shown nodes under the node in their order: its children and, under each expanded one, its lines</summary>
        protected IEnumerable<int> Lines(int nodeId)
        {
            foreach (int child in _nodes[nodeId].Children)
            {
                yield return child;
                if (_nodes[child].Expanded)
                    foreach (int line in Lines(child))
                        yield return line;
            }
        }

        public override string ToString() { return "tree:" + _form.Id; }
    }
}
