/*
 * Context-menu command that clears every checked node beneath the selected tree nodes. It is
 * offered only when the clicked node has checked children. The click handler suspends tree redraw
 * and the model's checkbox events while it clears checks. It collects the distinct record nodes
 * that were affected. After events resume, it raises one removed-from-checked-list notification
 * for each collected record.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Elsalix.PowerView.Presentation;
using System.Drawing;
using Elsalix.PowerView.Analyzer.Views;
namespace Elsalix.PowerView.Analyzer
{
	internal class DeselectChildNodesMenuItem : NodeMenuItem
	{
		public override bool SupportsNode(DataNode dataNode)
		{
			return dataNode.HasCheckedChildren;
		}
		public override bool SupportsNullNode()
		{
			return false;
		}
		public override MenuGroupType MenuGroupType
		{
			get
			{
				return MenuGroupType.None;
			}
		}
		public override string MenuItemText
		{
			get
			{
				return Presentation.Localization.GetString("ContextMenuDeselect");
			}
		}
		public override System.Drawing.Image MenuItemImage
		{
			get
			{
				return Analyzer.Properties.Resources.DeselectAllNodesHS;
			}
		}
		protected override void MenuItemClickedEventHandler(object sender, System.EventArgs e)
		{
			// Distinct record nodes to report afterwards. A selected record is added even if
			// nothing under it was checked.
			List<DataNode> list = new List<DataNode>();
			try
			{
				this.treeView.BeginUpdate();
				// Checkbox events stay suspended while IsChecked is cleared below; the finally
				// block resumes them.
				this.pqModel.SuspendNodeCheckboxEvents();
				using (List<DataNode>.Enumerator enumerator = this.treeView.SelectedDataNodes.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						DataNode current = enumerator.Current;
						if (NodeType.IsNodeTypeRecord(current.DataNodeType) && !list.Contains(current))
						{
							list.Add(current);
						}
						foreach (DataNode current2 in current.GetCheckedNodes())
						{
							// Checked nodes whose checkbox is hidden keep their check state and
							// are not reported.
							if (current2.ShowCheckbox)
							{
								current2.IsChecked = false;
								if (NodeType.IsNodeTypeRecord(current2.DataNodeType))
								{
									if (!list.Contains(current2))
									{
										list.Add(current2);
									}
								}
								else
								{
									// A non-record node is reported through its parent record. If
									// it has no parent record, nothing is added for it.
									DataNode parentRecordNode = current2.GetParentRecordNode();
									if (parentRecordNode != null && !list.Contains(parentRecordNode))
									{
										list.Add(parentRecordNode);
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				this.treeView.EndUpdate();
				this.pqModel.ResumeNodeCheckboxEvents();
				// This loop also runs when the clearing loop threw, and reports whatever records
				// were collected up to that point.
				foreach (DataNode current3 in list)
				{
					this.pqModel.OnNodeRemovedFromCheckedList(new DataNodeEventArgs(current3));
				}
			}
		}
		public DeselectChildNodesMenuItem(ISupportTreeViewModel dataExplorer)
	: base(dataExplorer)
		{
		}
	}
}
