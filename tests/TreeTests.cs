/*
 * Checks the tree control on task 5's form. Run asks for the root's first child while the tree is
 * still empty, then adds nodes 1 to 4 before the test's own lines. After drops everything up to
 * the fourth node's result, so tests see only their own lines. Each AddTreeNode line names the
 * parent, the sibling to follow (0 for first) and a flag.
 */
using System.Linq;
using Xunit;

namespace com.torrimex.rte.tests
{
    public class TreeTests
    {
        // task 5's form; the tree: root 1, its children 2 and 3, the grandchild 4 under 2
        static string[] Run(string script)
        {
            return App.Run("OnContextCreation 1 N\nSetCurrentContextID 1\nOpenTask 1 @t.xml 0 0\nOpenForm 5 0 0\nGetTreeNodeFirstChild 5 0\n" +
                           "AddTreeNode 5 0 0 N\nAddTreeNode 5 1 0 N\nAddTreeNode 5 1 2 N\nAddTreeNode 5 2 0 N\n" + script, "t.xml",
                           "<xml><task id=\"5\" ctl=\"0\"><form window=\"SDI_DOC\"><control type=\"tree\"/></form></task></xml>");
        }

        // the lines after the tree is built
        static string[] After(string[] output)
        {
            // Node 4 is the last one Run adds, so its result line marks the end of the setup.
            return output.SkipWhile(l => l != "AddTreeNode -> 4").Skip(1).ToArray();
        }

        [Fact]
        public void AddTreeNodeCreatesTheTreeAndPutsANodeAfterItsSibling()
        {
            string[] output = Run("GetTreeNodeFirstChild 5 0\nGetTreeNodeFirstChild 5 1\nGetTreeNodeNextSibling 5 2\nGetTreeNodeNextSibling 5 3\n" +
                                  "AddTreeNode 5 1 0 Y\nGetTreeNodeFirstChild 5 1\n");
            // The query made before any node existed answers 0.
            Assert.Equal("GetTreeNodeFirstChild -> 0", output.Line("GetTreeNodeFirstChild"));
            // Node 3 is created under parent 1 after sibling 2.
            Assert.Equal("gui: CREATE_TREE_NODE tree:5 3 1 2 false", output.Line("gui: CREATE_TREE_NODE tree:5 3"));
            // Adding under 1 after sibling 0 makes the new node 5 the first child of 1, ahead of
            // 2, and sends the flag as true.
            Assert.Equal(new[] { "GetTreeNodeFirstChild -> 1", "GetTreeNodeFirstChild -> 2", "GetTreeNodeNextSibling -> 3", "GetTreeNodeNextSibling -> 0",
                                 "gui: CREATE_TREE_NODE tree:5 5 1 0 true", "AddTreeNode -> 5", "GetTreeNodeFirstChild -> 5" },
                         After(output));
        }

        [Fact]
        public void ExpandSelectChildrenRetrievedAndTheTempEditorAreSentToTheGui()
        {
            Assert.Equal(new[] { "gui: SET_TREE_NODE_CHILDREN_RETRIEVED tree:5 4 false", "SetTreeNodeChildrenRetrieved -> done",
                                 "gui: SET_TREE_NODE_EXPANDED tree:5 1 true", "SetExpandTreeNode -> done",
                                 "gui: SELECT_TREE_NODE tree:5 3", "UpdateSelectedTreeNode -> true", "GetSelectedTreeNode -> 3",
                                 "gui: SHOW_TREE_TEMP_EDITOR tree:5 3", "ShowTreeTempEditor -> done" },
                         After(Run("SetTreeNodeChildrenRetrieved 5 4 N\nSetExpandTreeNode 5 1 Y\nUpdateSelectedTreeNode 5 3\nGetSelectedTreeNode 5\nShowTreeTempEditor 5\n")));
        }

        [Fact]
        public void LevelsParentsChildCountsAndAncestryFollowTheTree()
        {
            // Root 1 is at level 1 and grandchild 4 at level 3. Node 1 has 2 children with Y and 3
            // nodes under it with N, which counts grandchild 4 too. Ancestry holds only downward,
            // so 4 is not an ancestor of 1, nor 3 of 4.
            Assert.Equal(new[] { "GetTreeNodeLevel -> 1", "GetTreeNodeLevel -> 3", "GetTreeNodeParent -> 2", "GetTreeNodeParent -> 0",
                                 "GetNumberOfChildNodes -> 2", "GetNumberOfChildNodes -> 3",
                                 "IsTreeNodeAncestor -> true", "IsTreeNodeAncestor -> false", "IsTreeNodeAncestor -> false" },
                         After(Run("GetTreeNodeLevel 5 1\nGetTreeNodeLevel 5 4\nGetTreeNodeParent 5 4\nGetTreeNodeParent 5 1\nGetNumberOfChildNodes 5 1 Y\n" +
                               "GetNumberOfChildNodes 5 1 N\nIsTreeNodeAncestor 5 1 4\nIsTreeNodeAncestor 5 4 1\nIsTreeNodeAncestor 5 3 4\n")));
        }

        [Fact]
        public void MovesGoOverTheShownNodesFromTheDisplayLineAndStopAtTheEnds()
        {
            // Node 1 is expanded so 2 and 3 are shown, and node 2 is selected. Node 2 is later
            // expanded so 4 is shown between 2 and 3.
            string[] output = After(Run("SetExpandTreeNode 5 1 Y\nUpdateSelectedTreeNode 5 2\nGetDestTreeNodeOnMove 5 0 N L\nGetDestTreeNodeOnMove 5 0 P L\n" +
                                    "SetExpandTreeNode 5 2 Y\nGetDestTreeNodeOnMove 5 2 N L\nGetDestTreeNodeOnMove 5 1 N T\nGetDestTreeNodeOnMove 5 1 P L\n"));
            // Substring(22) removes the handler name and its following space, leaving the answer
            // and the node id.
            Assert.Equal(new[] { "-> 3 nodeId=2", "-> 1 nodeId=2", "-> 4 nodeId=2", "-> 3 nodeId=1", "-> 1 nodeId=1" },
                         output.Where(l => l.StartsWith("GetDest")).Select(l => l.Substring(22)));
        }

        [Fact]
        public void AfterADeleteTheNextSkipsTheSubtreeAndThePreviousIsTheShownLineBefore()
        {
            string[] output = After(Run("SetExpandTreeNode 5 1 Y\nSetExpandTreeNode 5 2 Y\nGetTreeNodeAfterDel 5 2 Y\nGetTreeNodeAfterDel 5 3 N\n" +
                                    "SetExpandTreeNode 5 2 N\nGetTreeNodeAfterDel 5 3 N\nGetTreeNodeAfterDel 5 3 Y\n"));
            // The answers trace as follows. With 2 expanded, the node after deleting 2 is 3, which
            // skips 2's child 4, and the node before 3 is the shown 4. Once 2 is collapsed, the
            // node before 3 is 2. Nothing follows 3, so the answer is 0. Substring(20) cuts off
            // the handler name and space.
            Assert.Equal(new[] { "-> 3", "-> 4", "-> 2", "-> 0" }, output.Where(l => l.StartsWith("GetTreeNodeAfterDel")).Select(l => l.Substring(20)));
        }

        [Fact]
        public void MoveTreeNodePutsTheNodeAfterAnotherAndDeleteTreeNodeRemovesTheSubtree()
        {
            // Moving 3 after 0 makes it the first child of 1 ahead of 2. Moving 4 after root 1
            // gives it parent 0. Deleting 1 removes its subtree, leaving only 4 under the root.
            Assert.Equal(new[] { "gui: MOVE_TREE_NODE tree:5 3 0", "MoveTreeNode -> done", "GetTreeNodeFirstChild -> 3", "GetTreeNodeNextSibling -> 2",
                                 "gui: MOVE_TREE_NODE tree:5 4 1", "MoveTreeNode -> done", "GetTreeNodeParent -> 0",
                                 "gui: DELETE_TREE_NODE tree:5 1", "DeleteTreeNode -> done", "GetNumberOfChildNodes -> 1" },
                         After(Run("MoveTreeNode 5 3 0\nGetTreeNodeFirstChild 5 1\nGetTreeNodeNextSibling 5 3\nMoveTreeNode 5 4 1\nGetTreeNodeParent 5 4\n" +
                               "DeleteTreeNode 5 1\nGetNumberOfChildNodes 5 0 N\n")));
        }

        [Fact]
        public void LockTreeUpdateAndCleanTreeAreSentAndACleanTreeStartsAgain()
        {
            // After CleanTree the root has no children, and the next node added is numbered 1
            // again.
            Assert.Equal(new[] { "gui: ALLOW_TREE_UPDATE tree:5 false", "LockTreeUpdate -> done", "gui: ALLOW_TREE_UPDATE tree:5 true", "LockTreeUpdate -> done",
                                 "gui: CLEAN_TREE tree:5", "CleanTree -> done", "GetNumberOfChildNodes -> 0", "gui: CREATE_TREE_NODE tree:5 1 0 0 false", "AddTreeNode -> 1" },
                         After(Run("LockTreeUpdate 5 Y\nLockTreeUpdate 5 N\nCleanTree 5\nGetNumberOfChildNodes 5 0 N\nAddTreeNode 5 0 0 N\n")));
        }
    }
}
