/*
 * Shows a view snapshot as a tree of annotations and merges each new snapshot into the tree
 * already on screen, so existing nodes are kept rather than rebuilt. ShowAnnotations builds a
 * detached node tree: the snapshot name as root, a record line, then every property's description
 * tree from every view. UpdateTreeview moves to the UI thread and hands that tree to UpdateNode,
 * which pairs nodes by position or by text. Along the way it marks nodes red where their text
 * changed or a child was added, and black where they match; a null snapshot clears the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer
{
	public class AnnotationExplorer : BaseToolbar
	{
        private System.ComponentModel.IContainer components;
        
        private TreeView treeView;
        
        #region Construction
        public AnnotationExplorer()
		{
			InitializeComponent();
		}
        #endregion
        #region Public
        /// <summary>
        /// Property description trees from all views go directly under the one snapshot root, so
        /// nodes from different views sit side by side without a view level between them.
        /// </summary>
        public void ShowAnnotations(ViewSnapshot vs)
        {
            if (vs == null)
            {
                UpdateTreeview(null);
                return;
            }

            TreeNode snapshotNode = new TreeNode(vs.Name);
            snapshotNode.Nodes.Add(new TreeNode("Record: " + vs.RecordId));
            foreach (ViewInfo view in vs.Views)
            {
                foreach (ViewProperty prop in view.Properties)
                {
                    // Each call adds one description subtree as a new child of snapshotNode.
                    AddRecursive(snapshotNode,
                                 prop.GetPropertyDescriptionNode());
                }
            }
            UpdateTreeview(snapshotNode);

        }
        #endregion
        #region AddRecursive
        /// <summary>
        /// Builds a node for propDescription, fills it depth-first from its child descriptions, and
        /// only then attaches it to propNode, so the whole subtree is complete when it joins the
        /// parent.
        /// </summary>
        private void AddRecursive(TreeNode propNode, 
                                  IPropertyDescriptionNode propDescription)
        {
            TreeNode descriptionNode = new TreeNode(propDescription.Description);
            // The children are copied into a list only to count them; a description with no
            // children becomes a leaf node.
            List<IPropertyDescriptionNode> mods = 
                new List<IPropertyDescriptionNode>(propDescription.Nodes);
            if (mods.Count > 0)
            {
                foreach (IPropertyDescriptionNode desc in propDescription.Nodes)
                {
                    AddRecursive(descriptionNode, desc);
                }
            }
            propNode.Nodes.Add(descriptionNode);
        }
        #endregion
        #region UpdateTreeview
        private void UpdateTreeview(TreeNode snapshot)
        {
            // Calls from other threads are queued with BeginInvoke and return at once, so the tree
            // is not yet updated when such a call comes back.
            if (treeView.InvokeRequired)
            {
                treeView.BeginInvoke(new Action<TreeNode>(UpdateTreeview), snapshot);
                return;
            }

            treeView.SuspendLayout();

            if (null == snapshot)
            {
                treeView.Nodes.Clear();
            }
            else if (treeView.Nodes.Count > 0)
            {
                // Only the first root node is merged, since this control only ever holds a single
                // snapshot root.
                UpdateNode(treeView.Nodes[0], snapshot);
            }
            else
            {
                treeView.Nodes.Add(snapshot);
            }
            
            treeView.ResumeLayout();
        }

        /// <summary>
        /// Updates treeNode in place to match snapshot, recursing through children. Text changes
        /// turn the node red and unchanged text turns it black.
        /// </summary>
        private void UpdateNode(TreeNode treeNode, TreeNode snapshot)
        {
            if (treeNode.Text != snapshot.Text)
            {
                treeNode.Text = snapshot.Text;
                NodeChanged(treeNode);
            }
            else
            {
                NodeUnchanged(treeNode);
            }

            // With equal child counts, children are paired by index. For example, on-screen [A, B]
            // against snapshot [A, C] renames B to C and marks it red.
            if (treeNode.Nodes.Count == snapshot.Nodes.Count)
            {
                for (int i = 0; i < treeNode.Nodes.Count; i++)
                {
                    UpdateNode(treeNode.Nodes[i], snapshot.Nodes[i]);
                }
            }
            else
            {
                // With different counts, children are matched by text instead. On-screen children
                // with no text match in the snapshot are collected first and removed in a second
                // loop, because the collection cannot change while foreach walks it.
                var removeFromSnapshot = new List<TreeNode>();
                foreach (TreeNode treenode in treeNode.Nodes)
                {
                    if (Find(treenode, snapshot.Nodes) == null)
                    {
                        removeFromSnapshot.Add(treenode);
                    }
                }

                foreach (TreeNode node in removeFromSnapshot)
                {
                    treeNode.Nodes.Remove(node);
                }

                foreach (TreeNode node in snapshot.Nodes)
                {
                    TreeNode found = Find(node, treeNode.Nodes);
                    if (found != null)
                    {
                        UpdateNode(found, node);
                        // The parent's colour is set again for every snapshot child, so it ends up
                        // showing the last child handled. For example, snapshot children [new X,
                        // existing Y] turn it red, then black.
                        NodeUnchanged(treeNode);
                    }
                    else
                    {
                        // An unmatched snapshot node is moved into the displayed tree as it is,
                        // together with its subtree.
                        treeNode.Nodes.Add(node);
                        NodeChanged(treeNode);
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by text that returns the first match or null. With repeated texts, later
        /// duplicates are never matched.
        /// </summary>
        private TreeNode Find(TreeNode node, TreeNodeCollection treeNodeCollection)
        {
            foreach (TreeNode treenode in treeNodeCollection)
            {
                if (treenode.Text == node.Text)
                    return treenode;
            }
            return null;
        }

        private void NodeUnchanged(TreeNode treeNode)
        {
            treeNode.ForeColor = Color.Black;
        }

        private void NodeChanged(TreeNode treeNode)
        {
            treeNode.ForeColor = Color.Red;
        }
        #endregion
        #region Dispose
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion
        #region InitializeComponent
        /// <summary>
        /// Designer-generated layout. The tree view's size and docking come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnnotationExplorer));
            this.treeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // treeView
            // 
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.Name = "treeView";
            // 
            // AnnotationExplorer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeView);
            this.Name = "AnnotationExplorer";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
