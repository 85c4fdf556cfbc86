// Stand-in for the maker's tree base class (com.torrimex.unipaas.management.gui.MgTreeBase): a form's tree of nodes.
namespace com.torrimex.unipaas.management.gui
{
    public class MgTreeBase
    {
        protected readonly MgFormBase _form;

        public MgTreeBase(MgFormBase form)
        {
            _form = form;
            form._mgTree = this;
        }

        public int getLevel(int nodeId) { return 0; }
        public int getParent(int nodeId) { return 0; }
        public int GetNumberOfChildNodes(int nodeId, bool directChildsOnly) { return 0; }
        public bool isAncestor(int ancestorNodeId, int childNodeId) { return false; }
        public int calcLineForRemove(bool gotoNextNode, int nodeId) { return 0; }
        public void delete(int nodeId) { }
        public void moveNode(int nodeId, int afterNodeId) { }
        public void allowUpdate(bool allowUpdate) { }
        public void clean() { }

        public override string ToString() { return "tree:" + _form.ToString().Substring(5); }
    }
}
