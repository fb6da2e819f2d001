/*
 * Edit-group entry that hands renaming to the tree control's own node editing. No model data is
 * changed in this class, and a separator follows the item.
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
	/// <summary>
	/// Starts in-place editing of the label of a single record, site, sub-site or view snapshot
	/// node.
	/// </summary>
	internal class NodeRenameMenuItem : NodeMenuItem
	{
		#region Polymorphism NodeMenuItem
		public override bool SupportsNode(DataNode dataNode)
		{
			// Both the node kind and a selection count of exactly one must hold; with two records
			// selected the item is not supported.
			return (NodeType.IsNodeTypeRecord(dataNode.DataNodeType) || NodeType.IsNodeTypeSubSite(dataNode.DataNodeType) || NodeType.IsNodeTypeSite(dataNode.DataNodeType) || dataNode.DataNodeType == DataNodeType.ViewSnapshot) && this.treeView.SelectedNodes.Count == 1;
		}
		public override bool SupportsNullNode()
		{
			return false;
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
				return Presentation.Localization.GetString("ContextMenuRename");
			}
		}
		public override System.Drawing.Image MenuItemImage
		{
			get
			{
				return Analyzer.Properties.Resources.RenameFolderHS;
			}
		}
		protected override void MenuItemClickedEventHandler(object sender, System.EventArgs e)
		{
			// Editing starts on the tree's current node. The single-selection rule is enforced
			// only in SupportsNode.
			this.treeView.BeginNodeEdit();
		}
		public NodeRenameMenuItem(ISupportTreeViewModel dataExplorer)
	: base(dataExplorer)
		{
			// A separator is placed after this item.
			this.placeSeparatorAfterItem = true;
		}
		#endregion
	}
}
