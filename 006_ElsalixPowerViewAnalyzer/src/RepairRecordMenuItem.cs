/*
 * Action-group command that opens the repair dialog for a single node whose type passes
 * IsNodeTypeRecordIp. Availability requires exactly one selected node. On click the count is
 * checked again, and the node's ActualData must be a PQDataSingleRecord; otherwise nothing
 * happens.
 */
using System;
using System.Text;

using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Analyzer.TaskDialogs;
using System.Drawing;
using Elsalix.PowerView.Analyzer.Views;

namespace Elsalix.PowerView.Analyzer
{
	internal class RepairRecordMenuItem : NodeMenuItem
	{
		#region Polymorphism NodeMenuItem

		public override bool SupportsNode(DataNode dataNode)
		{
			// Several selected nodes disable repair even when all of them qualify.
			return (NodeType.IsNodeTypeRecordIp(dataNode.DataNodeType) && this.treeView.SelectedNodes.Count ==1);
		}
		
		public override bool SupportsNullNode()
		{
			return false;
		}
		
		public override MenuGroupType MenuGroupType
		{
			get
			{
				return MenuGroupType.Action;
			}
		}
		
		public override string MenuItemText
		{
			get
			{
				return Presentation.Localization.GetString("ContextMenuRepairRecord");
			}
		}
		
		public override Image MenuItemImage
		{
			get
			{
				return Analyzer.Properties.Resources.Rescue;
			}
		}
		
		#endregion

		#region Polymorphism ToolStripMenuItem


		protected override void MenuItemClickedEventHandler(object sender, EventArgs e)
		{
			if (this.treeView.SelectedNodes.Count == 1)
			{
				DataNode dataNode = this.treeView.SelectedNode.DataNode;
				// The `as` cast yields null for any other data type, and in that case the dialog
				// is skipped without a message.
				PQDataSingleRecord pQDataSingleRecord = dataNode.ActualData as PQDataSingleRecord;

				if (pQDataSingleRecord != null)
				{
					RepairDialog.ShowOptions(pQDataSingleRecord);
				}
			}
		}

		#endregion

		#region Ctor

		public RepairRecordMenuItem(ISupportTreeViewModel dataExplorer)
			: base(dataExplorer)
		{
			// A separator is placed after this item.
			this.placeSeparatorAfterItem = true;
		}

		#endregion
	}
}
