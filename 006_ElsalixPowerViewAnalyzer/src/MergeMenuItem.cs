/*
 * Action-group command that merges several selected record nodes through the model. It is offered
 * on a record node while more than one tree node is selected. On click it checks each selected
 * node, then asks the model for the merged total size. Above 20000 it logs and shows a warning
 * with that size before merging; otherwise it merges at once. Channel, settings and overlap
 * conflicts reported by the model are logged and shown as error boxes. Other exceptions are not
 * caught here.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.Views;
namespace Elsalix.PowerView.Analyzer
{
	internal class MergeMenuItem : NodeMenuItem
	{
		private void ShowErrorBox(string text, string title)
		{
			MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		public override bool SupportsNode(DataNode dataNode)
		{
			return NodeType.IsNodeTypeRecord(dataNode.DataNodeType) && this.treeView.SelectedNodes.Count > 1;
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
				return Presentation.Localization.GetString("ContextMenuMerge");
			}
		}
		public override System.Drawing.Image MenuItemImage
		{
			get
			{
				return Analyzer.Properties.Resources.Merge;
			}
		}
		protected override void MenuItemClickedEventHandler(object sender, EventArgs e)
		{
			// The count is checked again at click time; with fewer than two nodes the click
			// returns without a message.
			if (this.treeView.SelectedNodes.Count < 2)
			{
				return;
			}
			// Stays true only if every selected tree node has a data node of a record type that is
			// not IsNodeTypeRecordWf. The first failing node ends the scan.
			bool flag = true;
			foreach (TreeNodeAdv current in this.treeView.SelectedNodes)
			{
				if (current.DataNode == null)
				{
					flag = false;
					break;
				}
				if (!NodeType.IsNodeTypeRecord(current.DataNode.DataNodeType) || NodeType.IsNodeTypeRecordWf(current.DataNode.DataNodeType))
				{
					flag = false;
					break;
				}
			}
			if (!flag)
			{
				this.ShowErrorBox(Presentation.Localization.GetString("ErrorMergeRecordsLoggingText"), Presentation.Localization.GetString("ErrorMergeRecordsLoggingTitle"));
				return;
			}
			List<DataNode> selectedDataNodes = this.treeView.SelectedDataNodes;
			try
			{
				// The size is computed before merging so that an oversized result can be warned
				// about. For example, 25000 takes the warning path, while exactly 20000 merges
				// directly.
				int mergedNodeTotalSize = this.pqModel.GetMergedNodeTotalSize(selectedDataNodes);
				if (mergedNodeTotalSize > 20000)
				{
					Log.WriteLine(this, new string[]
					{
						"MergedRecordTooLarge"
					});
					DialogResult dialogResult = MessageBox.Show(Presentation.Localization.GetAndFormat("WarningMergeRecordsTooLongText", new object[]
					{
						mergedNodeTotalSize
					}), Presentation.Localization.GetString("WarningMergeRecordsTooLongTitle"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					// The warning box has only an OK button, and the merge runs when it returns
					// OK.
					if (dialogResult == DialogResult.OK)
					{
						// Both merge paths pass the tree's command manager and the same selected
						// data node list.
						this.pqModel.MergeNodes(this.treeView.CommandManager, selectedDataNodes);
					}
				}
				else
				{
					this.pqModel.MergeNodes(this.treeView.CommandManager, selectedDataNodes);
				}
			}
			catch (PQMergeChannelsNotEqualException ex)
			{
				Log.WriteException(this, "Merging not allowed", ex);
				this.ShowErrorBox(Presentation.Localization.GetString("ErrorMergeRecordsChannelsNotEqualText"), Presentation.Localization.GetString("ErrorMergeRecordsLoggingTitle"));
			}
			catch (PQMergeMeasurementSettingsNotEqualException ex2)
			{
				Log.WriteException(this, "Merging not allowed", ex2);
				this.ShowErrorBox(Presentation.Localization.GetString("ErrorMergeRecordsSettingsNotEqualText"), Presentation.Localization.GetString("ErrorMergeRecordsLoggingTitle"));
			}
			catch (PQMergeRecordsOverlapException ex3)
			{
				Log.WriteException(this, "Merging not allowed", ex3);
				this.ShowErrorBox(Presentation.Localization.GetString("ErrorMergeRecordsOverlapText"), Presentation.Localization.GetString("ErrorMergeRecordsLoggingTitle"));
			}
		}
		public MergeMenuItem(ISupportTreeViewModel dataExplorer)
	: base(dataExplorer)
		{
			// A separator is placed after this item.
			this.placeSeparatorAfterItem = true;
		}
	}
}
