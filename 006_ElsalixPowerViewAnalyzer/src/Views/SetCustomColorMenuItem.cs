/*
 * Offers an Edit-group "set custom color" entry for nodes that are not record, site, sub-site or
 * group nodes. The entry opens a color picker that starts at the selected node's display color,
 * and picking a color writes it to that node's DisplayColor.
 */
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Controls.ColorPicker;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    internal class SetCustomColorMenuItem : NodeMenuItem
    {
        public override bool SupportsNode(DataNode dataNode)
        {
            return
                !NodeType.IsNodeTypeRecord(dataNode.DataNodeType) &&
                !NodeType.IsNodeTypeSite(dataNode.DataNodeType) &&
                !NodeType.IsNodeTypeSubSite(dataNode.DataNodeType) &&
                !NodeType.IsNodeTypeGroup(dataNode.DataNodeType);
        }
        public override bool SupportsNullNode()
        {
            return false;
        }
        public override MenuGroupType MenuGroupType { get { return MenuGroupType.Edit; } }
        public override string MenuItemText { get { return Localization.GetString("ContextMenuSetCustomColor"); } }
        /// <summary>
        /// The picker starts at SystemColors.Control when there is no selected tree node or it has
        /// no data node.
        /// </summary>
        protected override ToolStripItem GetMenuItem(bool enabled)
        {
            Color tnColor;

            if (null != treeView.SelectedNode && null != treeView.SelectedNode.DataNode)
                tnColor = treeView.SelectedNode.DataNode.DisplayColor;
            else
                tnColor = SystemColors.Control;

            var item = new ColorPickerMenu(MenuItemText, tnColor);
            ApplyDefaultSettings(item, enabled);

            var colorPicker = new ColorPickerMenuItem(tnColor);

            // A handler is attached to each picker built and removed after its first selection, so
            // each picker sets a color once.
            colorPicker.ColorSelected += colorPicker_ColorSelected;

            item.DropDownItems.Add(colorPicker);

            return item;
        }
        protected override ToolStripItem GetToolbarItem(bool enabled)
        {
            return null;
        }
        private void colorPicker_ColorSelected(object sender, ColorEventArgs e)
        {
            // The color goes to the node selected when the color is picked, not necessarily the
            // node shown when the menu was built.
            treeView.SelectedNode.DataNode.DisplayColor = e.Color;

            var color = sender as ColorPickerMenuItem;

            if (null != color)
                color.ColorSelected -= colorPicker_ColorSelected;
        }
        public override Image MenuItemImage { get { return Properties.Resources.ColorHS; } }
        /// <summary>
        /// Clicking the parent entry does nothing; the color is applied through ColorSelected.
        /// </summary>
        protected override void MenuItemClickedEventHandler(object sender, System.EventArgs e)
        { }
        public SetCustomColorMenuItem(ISupportTreeViewModel dataExplorer)
            : base(dataExplorer)
        { }
    }
}
