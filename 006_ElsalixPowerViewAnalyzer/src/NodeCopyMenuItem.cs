/*
 * Edit-group Copy command (Ctrl+C) for record and site nodes. When the tree has focus, it puts the
 * selected data nodes on the model's clipboard in Copy mode and repaints the tree. It then moves
 * focus to the tree's parent and back to the tree.
 */
using System;
using System.Text;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Presentation;
using System.Windows.Forms;
using System.Drawing;
using Elsalix.PowerView.Analyzer.Views;
namespace Elsalix.PowerView.Analyzer
{
	internal class NodeCopyMenuItem : NodeMenuItem
	{
		public override bool SupportsNode(DataNode dataNode)
		{
			return NodeType.IsNodeTypeRecord(dataNode.DataNodeType) || NodeType.IsNodeTypeSite(dataNode.DataNodeType);
		}
		public override bool SupportsNullNode()
		{
			return false;
		}
		public override System.Windows.Forms.Keys ShortcutKeys
		{
			get
			{
				return Keys.C | Keys.Control;
			}
		}
		public override MenuGroupType MenuGroupType
		{
			get
			{
				return MenuGroupType.Edit;
			}
		}
		public override string MenuItemText
		{
			get
			{
				return Presentation.Localization.GetString("ContextMenuCopy");
			}
		}
		public override System.Drawing.Image MenuItemImage
		{
			get
			{
				return Analyzer.Properties.Resources.CopyHS;
			}
		}
		protected override void MenuItemClickedEventHandler(object sender, EventArgs e)
		{
			// Nothing happens unless the tree control itself has focus.
			if (this.treeView.Focused)
			{
				this.pqModel.ClipboardCopy(this.treeView.SelectedDataNodes, CopyMode.Copy);
				this.treeView.Invalidate();
				// Focus goes to the parent first and then returns, so the tree ends up focused.
				this.treeView.Parent.Focus();
				this.treeView.Focus();
			}
		}
		public NodeCopyMenuItem(ISupportTreeViewModel dataExplorer)
	: base(dataExplorer)
		{
		}
	}
}
