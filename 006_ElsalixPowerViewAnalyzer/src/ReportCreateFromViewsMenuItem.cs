/*
 * Action-group command that asks the data explorer to create a new report from the current views.
 * It is offered when exactly one node is selected and that node has a parent record node. The
 * click only checks that a selected node with a data node exists; nothing about that node is
 * passed to CreateNewReport.
 */
using System;
using System.Text;

using Elsalix.PowerView.Presentation;
using System.Drawing;
using Elsalix.PowerView.Analyzer.Views;

namespace Elsalix.PowerView.Analyzer
{
	class ReportCreateFromViewsMenuItem : NodeMenuItem
	{
		#region Polymorphism NodeMenuItem

		public override bool SupportsNode(DataNode dataNode)
		{
			// Nodes for which GetParentRecordNode returns null, such as those outside any record,
			// are refused.
			DataNode record = dataNode.GetParentRecordNode();
			return record != null && this.treeView.SelectedNodes.Count == 1;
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
				return Presentation.Localization.GetString("ContextMenuCreateReportFromCurrentViews");
			}
		}

		public override Image MenuItemImage
		{
			get
			{
				return Analyzer.Properties.Resources.Book_angleHS;
			}
		}

		#endregion

		#region Polymorphism ToolStripMenuItem

		protected override void MenuItemClickedEventHandler(object sender, EventArgs e)
		{
			// Both guards return silently, with no message.
			if (this.treeView.SelectedNode == null) return;
			if (this.treeView.SelectedNode.DataNode == null) return;

			this.dataExplorer.CreateNewReport();
		}

		#endregion

		#region Ctor

		public ReportCreateFromViewsMenuItem(ISupportTreeViewModel dataExplorer)
			: base(dataExplorer)
		{
			this.placeSeparatorAfterItem = true;
		}

		#endregion
	}
}
