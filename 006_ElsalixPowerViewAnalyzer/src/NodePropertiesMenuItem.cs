/*
 * Edit-group Properties command (F4) offered for every non-null node. Clicking asks the data
 * explorer to show its properties form. A separator is placed before the item.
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
	internal class NodePropertiesMenuItem : NodeMenuItem
	{
		public override string MenuItemText
		{
			get
			{
				return Presentation.Localization.GetString("ContextMenuProperties");
			}
		}
		#region Polymorphism NodeMenuItem
		public override bool SupportsNode(DataNode dataNode)
		{
			// Every node type qualifies; only the null-node case is refused, in SupportsNullNode.
			return true;
		}
		public override System.Windows.Forms.Keys ShortcutKeys
		{
			get
			{
				return Keys.F4;
			}
		}
		public override MenuGroupType MenuGroupType
		{
			get
			{
				return MenuGroupType.Edit;
			}
		}
		public override System.Drawing.Image MenuItemImage
		{
			get
			{
				return Analyzer.Properties.Resources.PropertiesHS;
			}
		}
		#endregion
		#region Polymorphism NodeMenuItem
		public override bool SupportsNullNode()
		{
			return false;
		}
		protected override void MenuItemClickedEventHandler(object sender, System.EventArgs e)
		{
			this.dataExplorer.ShowPropertiesForm();
		}
		public NodePropertiesMenuItem(ISupportTreeViewModel dataExplorer)
	: base(dataExplorer)
		{
			// The separator goes before this item, not after it.
			this.placeSeparatorBeforeItem = true;
		}
		#endregion
	}
}
