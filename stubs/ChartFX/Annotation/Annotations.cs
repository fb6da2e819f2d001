// Stands in for ChartFX (commercial chart renderer): the annotation layer of a chart.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ChartFX.WinForms.Annotation
{
    public delegate void AnnotationEventHandler(object sender, AnnotationEventArgs e);

    /// <summary>Tells that an object joined the annotations.</summary>
    public class AnnotationEventArgs : EventArgs
    {
    }

    /// <summary>The objects of an annotation layer, drawn in list order.</summary>
    public class AnnotationObjectCollection : Collection<AnnotationObject>
    {
        private readonly Annotations _owner;

        internal AnnotationObjectCollection(Annotations owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, AnnotationObject item)
        {
            base.InsertItem(index, item);
            item.Owner = _owner;
            _owner.OnObjectCreated();
        }

        protected override void RemoveItem(int index)
        {
            _owner.Forget(this[index]);
            this[index].Owner = null;
            base.RemoveItem(index);
            _owner.Refresh();
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                _owner.Forget(item);
                item.Owner = null;
            }
            base.ClearItems();
            _owner.Refresh();
        }
    }

    /// <summary>
    /// A chart extension that draws annotation objects over the plot. With EnableUI the user
    /// selects an object by clicking it, drags it (or its lower right corner, to resize), edits
    /// a text by double-clicking it and deletes the selected object with the Delete key; each
    /// change marks the layer dirty and raises SelectionChanged (SelectionDeleted for a delete).
    /// </summary>
    public class Annotations
    {
        private const int Grip = 6;

        private AnnotationObject _selected;
        private AnnotationObject _dragged;
        private Point _dragStart;
        private Rectangle _dragBounds;
        private bool _resizing, _moved;
        private TextBox _editor;

        public Annotations()
        {
            List = new AnnotationObjectCollection(this);
        }

        internal Chart Chart;

        public AnnotationObjectCollection List { get; private set; }
        public bool EnableUI { get; set; }
        /// <summary>Whether the user has changed an object since the layer was made.</summary>
        public bool IsDirty { get; private set; }

        public event EventHandler SelectionChanged;
        public event EventHandler SelectionDeleted;
        public event AnnotationEventHandler ObjectCreated;
        public event MouseEventHandler MouseUp;

        internal void OnObjectCreated()
        {
            Refresh();
            var handler = ObjectCreated;
            if (handler != null)
                handler(this, new AnnotationEventArgs());
        }

        internal void Refresh()
        {
            if (Chart != null)
                Chart.Invalidate();
        }

        internal void Forget(AnnotationObject obj)
        {
            if (_selected == obj)
                _selected = null;
            if (_dragged == obj)
                _dragged = null;
        }

        internal void Paint(Graphics g)
        {
            foreach (var obj in List.Where(o => o.Visible))
            {
                var bounds = obj.ObjectBounds;
                obj.Paint(g, bounds);
                if (obj == _selected && EnableUI)
                {
                    var r = Rectangle.FromLTRB(Math.Min(bounds.Left, bounds.Right), Math.Min(bounds.Top, bounds.Bottom), Math.Max(bounds.Left, bounds.Right), Math.Max(bounds.Top, bounds.Bottom));
                    using (var pen = new Pen(Color.DimGray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
                        g.DrawRectangle(pen, r.X - 2, r.Y - 2, r.Width + 4, r.Height + 4);
                    g.FillRectangle(Brushes.DimGray, r.Right - Grip / 2, r.Bottom - Grip / 2, Grip, Grip);
                }
            }
        }

        private AnnotationObject HitObject(Point p)
        {
            foreach (var obj in List.Reverse().Where(o => o.Visible))
            {
                var b = obj.ObjectBounds;
                var r = Rectangle.FromLTRB(Math.Min(b.Left, b.Right), Math.Min(b.Top, b.Bottom), Math.Max(b.Left, b.Right), Math.Max(b.Top, b.Bottom));
                r.Inflate(Grip / 2, Grip / 2);
                if (r.Contains(p))
                    return obj;
            }
            return null;
        }

        private void Select(AnnotationObject obj)
        {
            if (obj == _selected)
                return;
            var text = _selected as AnnotationText;
            if (text != null)
                text.Active = false;
            _selected = obj;
            text = obj as AnnotationText;
            if (text != null)
                text.Active = true;
            Refresh();
            RaiseSelectionChanged();
        }

        private void RaiseSelectionChanged()
        {
            var handler = SelectionChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>A left press selects the object under the pointer and starts dragging it.</summary>
        internal bool HandleMouseDown(MouseEventArgs e)
        {
            if (!EnableUI || e.Button != MouseButtons.Left)
                return false;
            var obj = HitObject(e.Location);
            Select(obj);
            if (obj == null || !obj.AllowModify)
                return obj != null;
            var b = obj.ObjectBounds;
            _dragged = obj;
            _dragStart = e.Location;
            _dragBounds = b;
            _resizing = Math.Abs(e.X - Math.Max(b.Left, b.Right)) <= Grip && Math.Abs(e.Y - Math.Max(b.Top, b.Bottom)) <= Grip;
            _moved = false;
            return true;
        }

        internal bool HandleMouseMove(MouseEventArgs e)
        {
            if (_dragged == null)
                return false;
            int dx = e.X - _dragStart.X, dy = e.Y - _dragStart.Y;
            var b = _dragBounds;
            _dragged.MoveTo(_resizing
                ? new Rectangle(b.X, b.Y, Math.Max(8, b.Width + dx), Math.Max(8, b.Height + dy))
                : new Rectangle(b.X + dx, b.Y + dy, b.Width, b.Height));
            _moved = _moved || dx != 0 || dy != 0;
            Refresh();
            return true;
        }

        internal bool HandleMouseUp(MouseEventArgs e)
        {
            if (_dragged == null)
                return false;
            _dragged = null;
            var handler = MouseUp;
            if (handler != null)
                handler(this, e);
            if (_moved)
            {
                IsDirty = true;
                RaiseSelectionChanged();
            }
            return true;
        }

        internal bool HandleKeyDown(Keys key)
        {
            if (!EnableUI || key != Keys.Delete || _selected == null || !_selected.AllowModify)
                return false;
            List.Remove(_selected);
            IsDirty = true;
            var handler = SelectionDeleted;
            if (handler != null)
                handler(this, EventArgs.Empty);
            return true;
        }

        /// <summary>Opens an editor over the text under the pointer; Enter or leaving it keeps the text, Escape drops it.</summary>
        internal bool HandleDoubleClick(Point p)
        {
            var text = HitObject(p) as AnnotationText;
            if (!EnableUI || text == null || !text.AllowModify || _editor != null || Chart == null)
                return false;
            var b = text.ObjectBounds;
            _editor = new TextBox
            {
                Multiline = true,
                Font = text.Font,
                Text = text.Text,
                Bounds = Rectangle.FromLTRB(Math.Min(b.Left, b.Right), Math.Min(b.Top, b.Bottom), Math.Max(b.Left, b.Right) + 40, Math.Max(b.Top, b.Bottom))
            };
            var editor = _editor;
            bool done = false;
            Action<bool> finish = keep =>
            {
                if (done)
                    return;
                done = true;
                if (keep && editor.Text != text.Text)
                {
                    text.Text = editor.Text;
                    text.SizeToFit();
                    IsDirty = true;
                    RaiseSelectionChanged();
                }
                _editor = null;
                Chart.BeginInvoke(new Action(() => { Chart.Controls.Remove(editor); editor.Dispose(); }));
            };
            editor.Leave += (s, e) => finish(true);
            editor.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape || (e.KeyCode == Keys.Enter && !e.Shift))
                {
                    e.SuppressKeyPress = true;
                    finish(e.KeyCode == Keys.Enter);
                    Chart.Focus();
                }
            };
            Chart.Controls.Add(editor);
            editor.Focus();
            editor.SelectAll();
            return true;
        }
    }
}
