using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Controls.NodeControls;
using Elsalix.PowerView.Presentation;
using Xunit;

namespace PowerView.Tests.Controls
{
    public class TreeViewAdvTests
    {
        /// <summary>
        /// Lets the test click a point of the tree as the mouse would.
        /// </summary>
        private class ClickableTree : TreeViewAdv
        {
            public void ClickAt(int x, int y)
            {
                var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
                OnMouseDown(e);
                OnMouseUp(e);
            }
        }

        // Rows are 18 pixels high; a row of level n starts its node controls at (n + 1) * 19.
        private const int Row = 18;

        [Fact]
        public void TreeListsExpandsChecksAndSelectsModelNodes()
        {
            var model = new TreeModel();
            DataNode site = model.AddNode(new DataNode(DataNodeType.Site, "Site A", null));
            DataNode u1 = site.AddNode(new DataNode(DataNodeType.LoggingData, "U1", null));
            DataNode u2 = site.AddNode(new DataNode(DataNodeType.LoggingData, "U2", null));

            using (var form = new Form { ClientSize = new Size(300, 200) })
            {
                var tree = new ClickableTree { Dock = DockStyle.Fill };
                tree.NodeControls.Add(new NodeCheckBox { DataPropertyName = "CheckState", ThreeState = true });
                tree.NodeControls.Add(new NodeTextBox { DataPropertyName = "Text", LeftMargin = 3 });
                form.Controls.Add(tree);
                form.Show();
                tree.Model = model;
                int selectionChanges = 0;
                tree.SelectionChanged += (s, e) => selectionChanges++;

                Assert.Single(tree.Root.Children);
                TreeNodeAdv siteNode = tree.Root.Children[0];
                Assert.Same(site, siteNode.DataNode);
                Assert.False(siteNode.IsExpanded);

                // The plus button of the first row expands the site.
                tree.ClickAt(9, Row / 2);
                Assert.True(siteNode.IsExpanded);
                Assert.Same(u2, siteNode.Children[1].DataNode);

                // The check box of the second row checks U1 in the model.
                tree.ClickAt(2 * 19 + 5, Row + Row / 2);
                Assert.Equal(ChkState.Checked, u1.CheckState);
                Assert.Contains(u1, model.GetCheckedNodes());

                // A second click unchecks it: the grey state is never a click's.
                tree.ClickAt(2 * 19 + 5, Row + Row / 2);
                Assert.Equal(ChkState.Unchecked, u1.CheckState);
                Assert.DoesNotContain(u1, model.GetCheckedNodes());

                // A click on the text of the third row selects U2.
                tree.ClickAt(2 * 19 + 13 + 3 + 5, 2 * Row + Row / 2);
                Assert.Same(u2, tree.SelectedNode.DataNode);
                Assert.Equal(1, selectionChanges);

                // A click below the rows clears the selection.
                tree.ClickAt(60, 5 * Row);
                Assert.Null(tree.SelectedNode);
                Assert.Equal(2, selectionChanges);

                // A node added to the model shows up in the tree.
                DataNode u3 = site.AddNode(new DataNode(DataNodeType.LoggingData, "U3", null));
                Assert.Same(siteNode, tree.FindTreeNodeByDataNode(u3).Parent);
                Assert.Equal(3, siteNode.Children.Count);

                // Collapsing hides the rows again: a click there hits no node.
                tree.ClickAt(9, Row / 2);
                Assert.False(siteNode.IsExpanded);
                Assert.Null(tree.GetNodeAt(new Point(60, 2 * Row + Row / 2)));
            }
        }
    }
}
