/*
 * Edit-group Delete command (Delete key). It is available when a NodeDeleteCommand built for that
 * node alone reports itself valid. With the tree focused, the click copies and clears the
 * selection, then runs one delete command for all copied nodes through the explorer's command
 * manager. Afterwards it reselects the parent record of the first node if that record is still in
 * the tree, and marks the file as needing a save.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Presentation.ModelCommands;
using System.Drawing;
using Elsalix.PowerView.Analyzer.Views;
namespace Elsalix.PowerView.Analyzer
{
	internal class NodeDeleteMenuItem : NodeMenuItem
	{
		public override bool SupportsNode(DataNode dataNode)
		{
			// A command is built only to ask IsValid; it is never executed.
			return new NodeDeleteCommand(new DataNode[]
			{
				dataNode
			}).IsValid;
		}
		public override bool SupportsNullNode()
		{
			return false;
		}
		public override System.Windows.Forms.Keys ShortcutKeys
		{
			get
			{
				return Keys.Delete;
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
				return Presentation.Localization.GetString("ContextMenuDelete");
			}
		}
		public override System.Drawing.Image MenuItemImage
		{
			get
			{
				return Analyzer.Properties.Resources.DeleteHS;
			}
		}
		protected override void MenuItemClickedEventHandler(object sender, EventArgs e)
		{
			if (!this.treeView.Focused)
			{
				return;
			}
			// The list is copied before the selection is cleared, because SelectedDataNodes reads
			// from the live selection.
			List<DataNode> list = new List<DataNode>(this.treeView.SelectedDataNodes);
			this.treeView.SelectedNode = null;
			if (list.Count > 0)
			{
				// The parent record is looked up before the delete runs.
				DataNode parentRecordNode = list[0].GetParentRecordNode();
				this.treeView.BeginUpdate();
				this.dataExplorer.CommandManager.Execute(new TreeViewEditCommand(this.treeView, new NodeDeleteCommand(list)));
				this.treeView.EndUpdate();
				if (parentRecordNode != null)
				{
					TreeNodeAdv treeNodeAdv = this.treeView.FindTreeNodeByDataNode(parentRecordNode);
					// If no tree node is found, the selection stays empty and views are not
					// notified.
					if (treeNodeAdv != null)
					{
						this.treeView.SelectedNode = treeNodeAdv;
						Common.SettingsHelper<ViewOptions>.Current.Display.NotifyViews(ChangedDataImpact.DataRedraw | ChangedDataImpact.KeepException | ChangedDataImpact.UpdateSelectedIntervals);
					}
				}
				// The file is marked dirty whenever the list was non-empty, even when no parent
				// was reselected.
				this.dataExplorer.Model.FileShouldBeSaved = true;
			}
		}
		public NodeDeleteMenuItem(ISupportTreeViewModel dataExplorer)
	: base(dataExplorer)
		{
		}
	}
}
