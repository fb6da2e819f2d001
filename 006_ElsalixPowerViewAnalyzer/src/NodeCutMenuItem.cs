/*
 * Edit-group Cut command (Ctrl+X) for record and site nodes. When the tree has focus, it puts the
 * selected data nodes on the model's clipboard in Move mode and repaints the tree.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Presentation;
using System.Drawing;
using Elsalix.PowerView.Analyzer.Views;
namespace Elsalix.PowerView.Analyzer
{
	internal class NodeCutMenuItem : NodeMenuItem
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
				return Keys.X | Keys.Control;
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
				return Presentation.Localization.GetString("ContextMenuCut");
			}
		}
		public override System.Drawing.Image MenuItemImage
		{
			get
			{
				return Analyzer.Properties.Resources.CutHS;
			}
		}
		protected override void MenuItemClickedEventHandler(object sender, EventArgs e)
		{
			if (this.treeView.Focused)
			{
				// This is the same call as Copy but with CopyMode.Move, and focus is not moved
				// away and back afterwards.
				this.pqModel.ClipboardCopy(this.treeView.SelectedDataNodes, CopyMode.Move);
				this.treeView.Invalidate();
			}
		}
		public NodeCutMenuItem(ISupportTreeViewModel dataExplorer)
	: base(dataExplorer)
		{
		}
	}
}
