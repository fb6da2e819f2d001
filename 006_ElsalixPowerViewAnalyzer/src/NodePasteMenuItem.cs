/*
 * Edit-group Paste command (Ctrl+V). It is available on any node, and on empty space, while the
 * model's clipboard holds data. On click it pastes through the tree's command manager into the
 * selected node's data node, or into a null target when nothing is selected. The wait cursor is
 * shown during the call.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using System.Drawing;
using Elsalix.PowerView.Analyzer.Views;
namespace Elsalix.PowerView.Analyzer
{
	internal class NodePasteMenuItem : NodeMenuItem
	{
		public override bool SupportsNode(DataNode dataNode)
		{
			return this.pqModel.ClipboardContainsData;
		}
		public override bool SupportsNullNode()
		{
			return this.pqModel.ClipboardContainsData;
		}
		public override System.Windows.Forms.Keys ShortcutKeys
		{
			get
			{
				return Keys.V | Keys.Control;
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
				return Presentation.Localization.GetString("ContextMenuPaste");
			}
		}
		public override System.Drawing.Image MenuItemImage
		{
			get
			{
				return Analyzer.Properties.Resources.PasteHS;
			}
		}
		protected override void MenuItemClickedEventHandler(object sender, System.EventArgs e)
		{
			try
			{
				// The finally block restores the default cursor even if the paste throws.
				Cursor.Current = Cursors.WaitCursor;
				if (this.treeView.SelectedNode != null)
				{
					this.pqModel.ClipboardPaste(this.treeView.CommandManager, this.treeView.SelectedNode.DataNode);
				}
				else
				{
					// With no selection, the model receives null as the paste target.
					this.pqModel.ClipboardPaste(this.treeView.CommandManager, null);
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		public NodePasteMenuItem(ISupportTreeViewModel dataExplorer)
	: base(dataExplorer)
		{
		}
	}
}
