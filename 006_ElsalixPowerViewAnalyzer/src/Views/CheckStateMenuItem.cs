using System;
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer.Views
{
    /// <summary>
    /// Menu item that has its state: checked or unchecked.
    /// </summary>
    public abstract class CheckStateMenuItem : MenuAndToolbarItem
    {
        //
        // Protected properties
        //
        /// <summary>
        /// Gets a value indicating whether this <see cref="CheckStateMenuItem"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; <c>false</c> otherwise.</value>
        protected virtual bool IsEnabled
        {
            // Defaults: always enabled, never checked, and setting the state does nothing.
            // Subclasses override these to bind a real state.
            get { return true; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CheckStateMenuItem"/> is checked.
        /// </summary>
        /// <value><c>true</c> if checked; <c>false</c> otherwise.</value>
        protected virtual bool IsChecked
        {
            get { return false; }
            set {}
        }

        //
        // Protected override methods
        //
        protected override void MenuItemClickedEventHandler(object sender, EventArgs e)
        {
            // In case of our class was added to toolbar
            var toolStripButton = sender as ToolStripButton;
            // The clicked item's Checked value is copied into IsChecked; a toolbar button is
            // tested first and ends the handler.
            if (toolStripButton != null)
            {
                IsChecked = toolStripButton.Checked;
                return;
            }

            // In case of our class was added to menu
            var toolStripMenuItem = sender as ToolStripMenuItem;
            // Senders of any other type leave the state unchanged.
            if (toolStripMenuItem != null)
            {
                IsChecked = toolStripMenuItem.Checked;
            }
        }

        //
        // Public methods
        //
        public void AttachItems(ToolStripItemCollection menu, ToolStripItemCollection toolbar)
        {
            var enabled = IsEnabled;
            // State is read once, so the toolbar button and the menu item start with the same
            // enabled and checked values.
            var checked_ = IsChecked;

            // Setup toolbar item
            var toolStripButton = this.GetToolbarItem(enabled) as ToolStripButton;
            toolStripButton.Checked = checked_;
            toolbar.Add(this.ApplyDefaultSettings(toolStripButton, enabled));

            // Setup menu item
            var toolStripMenuItem = this.GetMenuItem(enabled) as ToolStripMenuItem;
            toolStripMenuItem.Checked = checked_;
            menu.Add(this.ApplyDefaultSettings(toolStripMenuItem, enabled));
        }
    }
}
