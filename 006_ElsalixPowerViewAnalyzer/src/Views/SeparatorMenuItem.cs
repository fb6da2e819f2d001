/*
 * Supplies a separator line for both menus and toolbars, with empty text, no image and group None;
 * clicking it does nothing.
 */
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    internal class SeparatorMenuItem : DynamicMenuItem
    {
        public override MenuGroupType MenuGroupType { get { return MenuGroupType.None; } }
        public override string MenuItemText { get { return string.Empty; } }
        public override Image MenuItemImage { get { return null; } }
        /// <summary>
        /// A new separator is created on each call, so every menu or toolbar gets its own instance.
        /// </summary>
        protected override ToolStripItem GetMenuItem(bool enabled)
        {
            return new ToolStripSeparator();
        }
        protected override ToolStripItem GetToolbarItem(bool enabled)
        {
            return new ToolStripSeparator();
        }
        protected override void MenuItemClickedEventHandler(object sender, System.EventArgs e)
        { }
    }
}
