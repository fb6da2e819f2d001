/*
 * Builds the table context menu for adding, recoloring, renaming and removing row annotations, and
 * supplies cell formats for painting them. The annotations live in the active snapshot as the
 * "TabularAnnotation" property of the parent view and are fetched anew on each access, so a
 * snapshot switch swaps the whole set and needs only a repaint. Every menu edit runs through the
 * parent's command manager as an undoable command. Those commands call AddAnnotations or
 * RemoveAnnotations, which change the list, repaint the grid and raise SnapshotDataChanged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Controls.ColorPicker;

namespace Elsalix.PowerView.Analyzer.ViewSnapshots
{
    class TabularAnnotationMenuProvider : IViewMenuProvider
    {
        TabularDataView _parent;
        IViewSnapshotManager _snapshotManager;
        /// <summary>
        /// Assumes the parent's Control is a Table; for any other control the as-cast yields null
        /// and reading this throws.
        /// </summary>
        DataGridView DataGridView { get { return (this._parent.Control as Table).DataGridView; } }

        public TabularAnnotationMenuProvider(TabularDataView parent) {
            _parent = parent;
            _snapshotManager = parent.SnapshotManager;
            // Registered for the provider's lifetime; each active-snapshot change repaints the
            // view so GetFormat is consulted against the new snapshot's annotations.
            _snapshotManager.ActiveSnapshotChanged += new EventHandler(_snapshotManager_ActiveSnapshotChanged);
        }

        void _snapshotManager_ActiveSnapshotChanged(object sender, EventArgs e) {
            _parent.Control.Invalidate();
        }

        /// <summary>
        /// Resolved through the snapshot manager on every read, never cached, so reads follow
        /// whichever snapshot is active.
        /// </summary>
        TabularAnnotationList TabularAnnotations { get { return this._snapshotManager.GetViewProperty<TabularAnnotationList>(_parent.Name, "TabularAnnotation"); } }
        List<TabularAnnotation> Annotations { get { return this.TabularAnnotations.Annotations; } }

        #region MenuProvider Members
        
        public void AppendMenuItems(ToolStripItemCollection menu) {
            // The range is taken from the grid selection at the moment the menu opens.
            IPartialTableRange range = new DataGridViewSelectionRange(DataGridView);

            // Every annotation sharing at least one row with the selection.
            List<TabularAnnotation> list = Annotations.FindAll(delegate(TabularAnnotation ann) {
                return this.IsIntersected(ann, range);
            } );

            // No annotation under the selection, so only Add is offered, with a color picker
            // preset to Salmon; the item shows even with nothing selected, but
            // TableAddAnnotationMenu_Click then does nothing.
            if (list.Count == 0) {
                Color c = Color.Salmon;
                ToolStripMenuItem addAnnotationMenu = new ToolStripMenuItem(Localization.GetString("ContextMenuAddTableAnnotation"), Properties.Resources.TableRowSelectedHS);
                ColorPickerMenuItem addAnnotationColorMenu = new ColorPickerMenuItem(c);
                // Adapts the picker's ColorSelected event to the add handler, passing the chosen
                // color on.
                addAnnotationColorMenu.ColorSelected += delegate(object sender, ColorEventArgs e)
                {
                    TableAddAnnotationMenu_Click(sender, e);
                };
                addAnnotationMenu.DropDownItems.Add(addAnnotationColorMenu);

                menu.Add(addAnnotationMenu);
                return;
            }

            // Color and text edits target this first match only, while Remove below acts on all
            // matches.
            TabularAnnotation ann1 = list[0];

            Color c1 = ann1.CellFormat.CellColor;
            ToolStripMenuItem colorsMenu = new ColorPickerMenu(Localization.GetString("ContextMenuChangeTableAnnotationColor"), c1);
            ColorPickerMenuItem colorPicker = new ColorPickerMenuItem(c1);
            // The factory returns a closure bound to ann1, so the handler edits this annotation
            // even if the selection changes before a color is picked.
            colorPicker.ColorSelected += colorPicker_ColorSelected(ann1);
            
            colorsMenu.DropDownItems.Add(colorPicker);

            menu.Add(colorsMenu);

            ToolStripMenuItem changeMenu = new ToolStripMenuItem(Localization.GetString("ContextMenuChangeTableAnnotationText"), Properties.Resources.RenameFolderHS);

            ToolStripTextBox textbox = new ToolStripTextBox();
            textbox.Text = ann1.Description;
            textbox.SelectionStart = 0;
            textbox.SelectionLength = ann1.Description.Length;
            // Pre-selects the whole description so typing replaces it; the edit is committed only
            // when Return is released.
            textbox.KeyUp += toolstripTextBox_KeyUp(textbox, ann1);
            
            changeMenu.DropDownItems.Add(textbox);

            menu.Add(changeMenu);            

            // Remove has no submenu; its click handler recomputes the matches from the selection
            // at click time.
            menu.Add(new ToolStripMenuItem(Localization.GetString("ContextMenuRemoveTableAnnotation"),
                                           Properties.Resources.TableRowSelectedHS, 
                                           TableRemoveAnnotationMenu_Click));
        }

        /// <summary>
        /// Returns a KeyUp handler closed over the text box and annotation that calls
        /// ChangeAnnotationText only for the Return key.
        /// </summary>
        private System.Windows.Forms.KeyEventHandler toolstripTextBox_KeyUp(ToolStripTextBox tbox, TabularAnnotation ann) {
            return delegate(object sender, KeyEventArgs e) {
                if (e.KeyCode == Keys.Return) {
                    this.ChangeAnnotationText(tbox, ann);
                }
            };
        }

        /// <summary>
        /// Passes the annotation's own CellFormat, so only its text changes.
        /// </summary>
        void ChangeAnnotationText(ToolStripTextBox tbox, TabularAnnotation ann) {
            this._parent.CommandManager.Execute(new ChangeAnnotationTextCommand(this, ann, ann.CellFormat, tbox.Text));
            // Closes the context menu hosting the text box's parent item after the change is
            // committed; if that owner is missing or is not a ContextMenuStrip, the resulting
            // exception is swallowed and the text change still stands.
            try {
                ContextMenuStrip cms = tbox.OwnerItem.Owner as ContextMenuStrip;
                cms.Close(ToolStripDropDownCloseReason.ItemClicked);
            }
            catch { }
        }

        /// <summary>
        /// Builds a new CellFormat from the picked back color and a derived text color, keeping the
        /// description, and replaces the annotation through the command manager.
        /// </summary>
        private EventHandler<ColorEventArgs> colorPicker_ColorSelected(TabularAnnotation ann) {
            return delegate(object sender, ColorEventArgs e)
                {
                    Color c = GetTextColor(e.Color);
                    this._parent.CommandManager.Execute(new ChangeAnnotationColorCommand(this, ann, new CellFormat(e.Color, c), ann.Description));
                };            
        }

        private void addAnnotationCustomColor_Click(object sender, EventArgs e) {
            TableAddAnnotationMenu_Click(sender, new ColorEventArgs(Color.Salmon));           
        }

        public void AppendToolbarItems(ToolStripItemCollection toolbar) {
        }

        /// <summary>
        /// Does nothing when no cells are selected; otherwise creates one annotation with the
        /// localized default text over the current selection, runs it as an undoable command, then
        /// clears the grid selection.
        /// </summary>
        private void TableAddAnnotationMenu_Click(object sender, ColorEventArgs e)
        {
            if (DataGridView.SelectedCells.Count > 0) {
                IPartialTableRange range = new DataGridViewSelectionRange(DataGridView);
                Color c = GetTextColor(e.Color);

                this._parent.CommandManager.Execute(new AddAnnotationCommand(this, new TabularAnnotation(Localization.GetString("NewTabularAnnotation"), new CellFormat(e.Color, c), range)));
                DataGridView.ClearSelection();
            }
        }

        /// <summary>
        /// Picks a text color that contrasts with the back color, a darker shade by default and a
        /// lighter one for dark backgrounds. GetBrightness is HSL lightness, so Salmon
        /// (250,128,114) gives (250+114)/2/255 ≈ 0.71 and keeps the darker shade, while Black gives
        /// 0, falls below 0.3 and takes the lighter one.
        /// </summary>
        private Color GetTextColor(Color color) {
            Color c = ColorScheme.GetDarkerColor(color, 96);
            if (color.GetBrightness() < 0.3) {
                c = ColorScheme.GetLighterColor(color, 128);
            }
            return c;
        }

        /// <summary>
        /// Removes, as one command, every annotation sharing a row with the selection. FindAll
        /// returns a fresh list, so removing items from Annotations leaves the command's list
        /// intact for Undo to add back.
        /// </summary>
        private void TableRemoveAnnotationMenu_Click(object sender, EventArgs e)
        {
            if (DataGridView.SelectedCells.Count > 0) {
                IPartialTableRange range = new DataGridViewSelectionRange(DataGridView);

                List<TabularAnnotation> list = Annotations.FindAll(delegate(TabularAnnotation ann) {
                    return this.IsIntersected(ann, range);
                } );

                this._parent.CommandManager.Execute(new RemoveAnnotationCommand(this, list));
            }
        }          

        [System.ComponentModel.Description("Raised when StateChanged.")]
        public event EventHandler<SnapshotPropertyEventArgs> SnapshotDataChanged;

        /// <summary>
        /// Hands listeners the whole annotation list property, not just the changed items.
        /// </summary>
        protected virtual void OnSnapshotDataChanged() {
            if (this.SnapshotDataChanged != null) {
                this.SnapshotDataChanged(this, new SnapshotPropertyEventArgs(this.TabularAnnotations));
            }
        }

        #endregion

        #region commands

        /// <summary>
        /// Recoloring replaces the annotation: the old object is removed and a new one is added
        /// with the same range, the new format and the old text, all wrapped as one named command.
        /// </summary>
        class ChangeAnnotationColorCommand : CompositeCommand
        {
            public ChangeAnnotationColorCommand(TabularAnnotationMenuProvider parent, TabularAnnotation annotation, CellFormat newFormat, string newText) :
                base(Localization.GetString("CommandChangeAnnotationColor"), new ICommand[] {
                    new RemoveAnnotationCommand(parent, annotation),
                    new AddAnnotationCommand(parent, new TabularAnnotation(newText, newFormat, annotation.Range))
                }) { }
        }

        /// <summary>
        /// Uses the same remove-then-add replacement as the color command; the caller passes the
        /// old format, so only the text differs.
        /// </summary>
        class ChangeAnnotationTextCommand : CompositeCommand
        {
            public ChangeAnnotationTextCommand(TabularAnnotationMenuProvider parent, TabularAnnotation annotation, CellFormat newFormat, string newText) :
                base(Localization.GetString("CommandChangeAnnotationText"), new ICommand[] {
                    new RemoveAnnotationCommand(parent, annotation),
                    new AddAnnotationCommand(parent, new TabularAnnotation(newText, newFormat, annotation.Range))
                }) { }
        }

        /// <summary>
        /// Adds a fixed set of annotations; Undo removes those same objects and Redo adds them
        /// again.
        /// </summary>
        class AddAnnotationCommand : ICommand
        {
            TabularAnnotationMenuProvider _parent;
            IEnumerable<TabularAnnotation> _annotations;

            public AddAnnotationCommand(TabularAnnotationMenuProvider parent, IEnumerable<TabularAnnotation> annotations)
            {
                _parent = parent;
                _annotations = annotations;
            }

            public AddAnnotationCommand(TabularAnnotationMenuProvider parent, TabularAnnotation annotation) :
                this(parent, EnumerableHelper.FromSingleItem(annotation)) { }

            public string Name { get { return Localization.GetString("CommandAddAnnotation"); } }

            #region ICommand Members

            public bool Execute() {
                this._parent.AddAnnotations(this._annotations);
                return true;
            }

            public void Undo() {
                this._parent.RemoveAnnotations(this._annotations);
            }

            public void Redo() {
                this.Execute();
            }

            public bool CanUndo {
                get { return true; }
            }

            #endregion
        }

        /// <summary>
        /// Mirror of AddAnnotationCommand, with Execute removing and Undo adding the same objects
        /// back. Re-added items go to the end of the list, which can change which annotation
        /// GetFormat and the menu pick first when several overlap.
        /// </summary>
        class RemoveAnnotationCommand : ICommand
        {
            TabularAnnotationMenuProvider _parent;
            IEnumerable<TabularAnnotation> _annotations;

            public RemoveAnnotationCommand(TabularAnnotationMenuProvider parent, IEnumerable<TabularAnnotation> annotations) {
                _parent = parent;
                _annotations = annotations;
            }

            public RemoveAnnotationCommand(TabularAnnotationMenuProvider parent, TabularAnnotation annotation) :
                this(parent, EnumerableHelper.FromSingleItem(annotation)) { }

            public string Name { get { return Localization.GetString("CommandRemoveAnnotation"); } }

            #region ICommand Members

            public bool Execute() {
                this._parent.RemoveAnnotations(this._annotations);
                return true;
            }

            public void Undo() {
                this._parent.AddAnnotations(this._annotations);
            }

            public void Redo() {
                this.Execute();
            }

            public bool CanUndo {
                get { return true; }
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Appends in order, then repaints and notifies; serves both Execute of add commands and
        /// Undo of remove commands.
        /// </summary>
        private void AddAnnotations(IEnumerable<TabularAnnotation> annotations) {
            this.Annotations.AddRange(annotations);
            this.DataGridView.Invalidate();
            this.OnSnapshotDataChanged();
        }

        /// <summary>
        /// List.Remove drops only the first equal element for each item, and items not in the list
        /// are ignored.
        /// </summary>
        private void RemoveAnnotations(IEnumerable<TabularAnnotation> annotations) {
            foreach (TabularAnnotation ann in annotations) {
                this.Annotations.Remove(ann);
            }
            this.DataGridView.Invalidate();
            this.OnSnapshotDataChanged();
        }

        public int AnnotationsCount { get { return Annotations.Count; } }

        /// <summary>
        /// Returns the format of the first annotation in list order whose range contains the row,
        /// else CellFormat.Empty; with A covering rows 2–5 ahead of B covering rows 4–8, row 4 gets
        /// A's format.
        /// </summary>
        public CellFormat GetFormat(int row, int col)
        {
            foreach (TabularAnnotation ann in Annotations) {                
                if (this.IsIntersected(ann, row, col)) {
                    return ann.CellFormat;
                    
                }
            }
            return CellFormat.Empty;
        }

        bool IsIntersected(TabularAnnotation ann, IPartialTableRange range) {
            return PartialTableRange.AreRowsIntersected(range, ann.Range);
        }

        /// <summary>
        /// Only the row is tested; col takes no part in the match.
        /// </summary>
        bool IsIntersected(TabularAnnotation ann, int row, int col) {
            return PartialTableRange.ContainsRow(ann.Range, row);
        }

        /// <summary>
        /// Returns a copy, so callers can't change the stored list.
        /// </summary>
        public List<TabularAnnotation> GetAnnotations() {
            return new List<TabularAnnotation>(Annotations);
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
