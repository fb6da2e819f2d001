/*
 * Edit-group command that exports one record node. It is offered only for record nodes. On click
 * it asks for a target through the export dialog, then passes the selected node and the chosen
 * target to the presentation model.
 */
using System;

using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Analyzer.TaskDialogs;
using System.Drawing;
using Elsalix.PowerView.Analyzer.Views;

namespace Elsalix.PowerView.Analyzer
{
	internal class ExportMenuItem : NodeMenuItem
	{
		#region Ctor

		public ExportMenuItem(ISupportTreeViewModel dataExplorer)
			: base(dataExplorer)
		{
		}

		#endregion

		#region Polymorphism NodeMenuItem

		public override bool SupportsNode(DataNode dataNode)
		{
			return NodeType.IsNodeTypeRecord(dataNode.DataNodeType);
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
				// Unlike the other items, this text is a literal and is not looked up through
				// Localization.
				return "(L) Export";
			}
		}

		public override Image MenuItemImage
		{
			get
			{
				return Analyzer.Properties.Resources.TableExportHS;
			}
		}

		#endregion

		#region Polymorphism ToolStripMenuItem

		protected override void MenuItemClickedEventHandler(object sender, EventArgs e)
		{
			// With more than one node selected, or none, the click does nothing.
			if (this.dataExplorer.TreeView.SelectedDataNodes.Count == 1)
			{
				ExportTarget exportTarget = ExportDialog.GetExportTarget();
				// A cancelled dialog gives ExportTarget.None, as for File > Export.
				if (exportTarget == ExportTarget.None)
					return;
				PresentationModel.Export(this.dataExplorer.TreeView.SelectedNode.DataNode, exportTarget);
			}
		}

		#endregion
	}
}
