/*
 * Keeps its own list of selected nodes alongside the TreeView's single selection and paints them
 * in the system highlight colors. OnBeforeSelect handles a Ctrl-click on a node already in the
 * list and records the anchor for Shift ranges; OnAfterSelect then adds to, replaces or ranges the
 * list. Each change first clears the old highlight, then edits the list and repaints, so nodes
 * dropped from the list get the tree's normal colors back.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// A TreeView that selects several nodes: Ctrl-click adds or removes a node, Shift-click adds
    /// the nodes between the last one clicked and this one.
    /// </summary>
    class TreeViewMS : TreeView
    {
        private ArrayList vSelectedNodes = new ArrayList();
        /// <summary>
        /// The anchor of a Shift range: the last node selected without Shift held.
        /// </summary>
        private TreeNode vFirstNode;

        public ArrayList SelectedNodes
        {
            get { return vSelectedNodes; }
            set
            {
                removePaintFromNodes();
                vSelectedNodes.Clear();
                if (value != null)
                    vSelectedNodes.AddRange(value);
                paintSelectedNodes();
            }
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);

            // The test is equality, so holding Ctrl and Shift together counts as neither and acts
            // as a plain click.
            bool bControl = (ModifierKeys == Keys.Control);
            bool bShift = (ModifierKeys == Keys.Shift);

            if (bControl && vSelectedNodes.Contains(e.Node))
            {
                // Cancelling stops the selection, so OnAfterSelect does not run and this
                // Ctrl-click only removes the node.
                e.Cancel = true;
                removePaintFromNodes();
                vSelectedNodes.Remove(e.Node);
                paintSelectedNodes();
                return;
            }

            if (!bShift)
                vFirstNode = e.Node;
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            bool bControl = (ModifierKeys == Keys.Control);
            bool bShift = (ModifierKeys == Keys.Shift);

            if (bControl)
            {
                if (!vSelectedNodes.Contains(e.Node))
                    vSelectedNodes.Add(e.Node);
                else
                {
                    removePaintFromNodes();
                    vSelectedNodes.Remove(e.Node);
                }
                paintSelectedNodes();
            }
            else if (bShift && vFirstNode != null && vFirstNode.Parent == e.Node.Parent)
            {
                ArrayList range = new ArrayList();
                // Walks NextNode from the lower index to the higher, so an anchor at index 4 and a
                // click at index 1 select nodes 1 to 4.
                TreeNode start = vFirstNode.Index <= e.Node.Index ? vFirstNode : e.Node;
                TreeNode end = start == vFirstNode ? e.Node : vFirstNode;
                for (TreeNode n = start; n != null; n = n.NextNode)
                {
                    range.Add(n);
                    if (n == end)
                        break;
                }
                removePaintFromNodes();
                vSelectedNodes.Clear();
                vSelectedNodes.AddRange(range);
                paintSelectedNodes();
            }
            else
            {
                removePaintFromNodes();
                vSelectedNodes.Clear();
                vSelectedNodes.Add(e.Node);
                paintSelectedNodes();
            }

            base.OnAfterSelect(e);
        }

        public void paintSelectedNodes()
        {
            foreach (TreeNode n in vSelectedNodes)
            {
                n.BackColor = SystemColors.Highlight;
                n.ForeColor = SystemColors.HighlightText;
            }
        }

        public void removePaintFromNodes()
        {
            foreach (TreeNode n in vSelectedNodes)
            {
                n.BackColor = BackColor;
                n.ForeColor = ForeColor;
            }
        }
    }
}
