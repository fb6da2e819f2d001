/*
 * Base class that builds Cut, Copy, Paste and Delete entries for a context menu and for a toolbar,
 * and sends every click to one MenuClicked call with the command type. Subclasses choose which
 * entries are enabled through the ItemsToEnable flags. The flags are read once, while the items
 * are built, so later changes show only when the items are appended again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views {
    public abstract class BasicClipboardMenuProvider : IClipboardMenuProvider, IViewMenuProvider {
        #region IViewMenuProvider Members

        public virtual bool SupportsClipboardMenu { get { return true; } }

        /// <summary>
        /// Each entry is enabled when its flag is set in ItemsToEnable; for example Copy | Paste
        /// enables the copy and paste items and leaves cut and delete disabled. Only menu items get
        /// the Ctrl+X, Ctrl+C, Ctrl+V and Delete shortcuts.
        /// </summary>
        public void AppendMenuItems(ToolStripItemCollection menu) {
            var cut = new ToolStripMenuItem(Localization.GetString("ContextMenuCut")
                                            , Properties.Resources.CutHS, CutMenu_Click, Keys.Control | Keys.X);
            cut.Enabled = (ItemsToEnable & ClipboardCommandType.Cut) != 0;

            var copy = new ToolStripMenuItem(Localization.GetString("ContextMenuCopy")
                                             , Properties.Resources.CopyHS, CopyMenu_Click, Keys.Control | Keys.C);
            copy.Enabled = (ItemsToEnable & ClipboardCommandType.Copy) != 0;

            var paste = new ToolStripMenuItem(Localization.GetString("ContextMenuPaste")
                                              , Properties.Resources.PasteHS, PasteMenu_Click, Keys.Control | Keys.V);
            paste.Enabled = (ItemsToEnable & ClipboardCommandType.Paste) != 0;

            var delete = new ToolStripMenuItem(Localization.GetString("ContextMenuDelete")
                                               , Properties.Resources.DeleteHS, DeleteMenu_Click, Keys.Delete);
            delete.Enabled = (ItemsToEnable & ClipboardCommandType.Delete) != 0;

            menu.AddRange(new ToolStripItem[] { cut, copy, paste, delete });
        }

        /// <summary>
        /// Makes toolbar buttons show as unscaled images, with magenta drawn transparent. The
        /// Enabled value set here is overwritten by the caller straight after.
        /// </summary>
        private ToolStripItem ApplyDefaultSettings(ToolStripItem toolStripMenuItem) {
            toolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            toolStripMenuItem.ImageTransparentColor = Color.Magenta;
            toolStripMenuItem.Enabled = true;

            return toolStripMenuItem;
        }

        /// <summary>
        /// Builds the same four commands as toolbar buttons, in the same order as the menu but
        /// without shortcut keys.
        /// </summary>
        public void AppendToolbarItems(ToolStripItemCollection toolbar) {
            ToolStripItem cut = ApplyDefaultSettings(new ToolStripButton(Localization.GetString("ContextMenuCut"), Properties.Resources.CutHS, CutMenu_Click));
            cut.Enabled = (ItemsToEnable & ClipboardCommandType.Cut) != 0;

            ToolStripItem copy = ApplyDefaultSettings(new ToolStripButton(Localization.GetString("ContextMenuCopy"), Properties.Resources.CopyHS, CopyMenu_Click));
            copy.Enabled = (ItemsToEnable & ClipboardCommandType.Copy) != 0;

            ToolStripItem paste = ApplyDefaultSettings(new ToolStripButton(Localization.GetString("ContextMenuPaste"), Properties.Resources.PasteHS, PasteMenu_Click));
            paste.Enabled = (ItemsToEnable & ClipboardCommandType.Paste) != 0;

            ToolStripItem delete = ApplyDefaultSettings(new ToolStripButton(Localization.GetString("ContextMenuDelete"), Properties.Resources.DeleteHS, DeleteMenu_Click));
            delete.Enabled = (ItemsToEnable & ClipboardCommandType.Delete) != 0;

            toolbar.AddRange(new ToolStripItem[] { cut, copy, paste, delete });
        }

        #endregion

        /// <summary>
        /// A set of ClipboardCommandType bit flags; each item tests its own bit with a bitwise AND.
        /// </summary>
        protected abstract ClipboardCommandType ItemsToEnable { get; }
        /// <summary>
        /// Receives exactly one command type per click, from the matching handler below.
        /// </summary>
        protected abstract void MenuClicked(ClipboardCommandType typeOfClickedItem);

        private void CutMenu_Click(object sender, EventArgs e) { MenuClicked(ClipboardCommandType.Cut); }
        private void CopyMenu_Click(object sender, EventArgs e) { MenuClicked(ClipboardCommandType.Copy); }
        private void PasteMenu_Click(object sender, EventArgs e) { MenuClicked(ClipboardCommandType.Paste); }
        private void DeleteMenu_Click(object sender, EventArgs e) { MenuClicked(ClipboardCommandType.Delete); }
    }
}
