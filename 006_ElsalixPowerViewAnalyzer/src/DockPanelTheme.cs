using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Theme of the program's dock panels. The docking library shows no content until a theme is
    /// set, and its built-in default theme is internal, so this theme hands the extender one
    /// instance of each factory of the default theme, matched to each factory property by type.
    /// The auto-hide strip covers the whole panel and is cut to its edge tabs by a window region,
    /// which Mono's X11 windows do not apply: there it hid the docked tool windows lying under it,
    /// so the strip is kept beneath every other control of its panel.
    /// The default theme's tab strips, captions and auto-hide strip are empty (no height, no
    /// tabs) and its auto-hide window lays out no pane, so this theme has its own: document tabs,
    /// a caption over each tool window pane with the tabs of its windows below, the tabs of the
    /// auto-hidden windows on the panel's edges, and the window they slide out in. The panel takes
    /// its active document from window-focus hooks that Mono lacks, so a document pane's tab strip
    /// has the panel take it again whenever the pane shows another window.
    /// </summary>
    internal class DockPanelTheme : ThemeBase
    {
        public DockPanelTheme()
        {
            Type defaultTheme = typeof(ThemeBase).Assembly.GetType("WeifenLuo.WinFormsUI.Docking.DefaultTheme", true);
            Type[] factories = defaultTheme.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic);
            foreach (PropertyInfo property in typeof(DockPanelExtender).GetProperties())
            {
                if (!property.CanWrite)
                    continue;
                foreach (Type factory in factories)
                {
                    if (!factory.IsAbstract && property.PropertyType.IsAssignableFrom(factory))
                    {
                        property.SetValue(Extender, Activator.CreateInstance(factory, true), null);
                        break;
                    }
                }
            }
            Extender.AutoHideStripFactory = new AutoHideStripBeneathFactory(new AutoHideStripFactory());
            Extender.DockPaneStripFactory = new DockPaneStripFactory();
            Extender.DockPaneCaptionFactory = new DockPaneCaptionFactory();
            Extender.AutoHideWindowFactory = new AutoHideWindowFactory();
        }

        /// <summary>
        /// The height of a tab or caption, from the font it is drawn in.
        /// </summary>
        private static int GetTabHeight(Control control)
        {
            return control.Font.Height + 8;
        }

        private static int GetTabLength(Control control, IDockContent content)
        {
            return TextRenderer.MeasureText(content.DockHandler.TabText, control.Font).Width + 16;
        }

        /// <summary>
        /// Draws a tab: the active one raised in the window colour, the others flat.
        /// </summary>
        private static void DrawTab(Graphics graphics, Control control, Rectangle bounds, IDockContent content, bool active, bool vertical)
        {
            if (active)
            {
                graphics.FillRectangle(SystemBrushes.Window, bounds);
            }
            graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            if (vertical)
            {
                using (Bitmap text = new Bitmap(bounds.Height, bounds.Width))
                {
                    using (Graphics textGraphics = Graphics.FromImage(text))
                    {
                        TextRenderer.DrawText(textGraphics, content.DockHandler.TabText, control.Font, new Rectangle(Point.Empty, text.Size), SystemColors.ControlText,
                            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
                    }
                    text.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    graphics.DrawImage(text, bounds.Location);
                }
            }
            else
            {
                TextRenderer.DrawText(graphics, content.DockHandler.TabText, control.Font, bounds, SystemColors.ControlText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.PathEllipsis);
            }
        }

        private class DockPaneStripFactory : DockPanelExtender.IDockPaneStripFactory
        {
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane)
            {
                return new DockPaneStrip(pane);
            }
        }

        /// <summary>
        /// The tabs of a pane, side by side, each as wide as its text while they fit: always for
        /// documents, for tool windows only when the pane holds more than one.
        /// </summary>
        private class DockPaneStrip : DockPaneStripBase
        {
            public DockPaneStrip(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }

            protected override int MeasureHeight()
            {
                return Appearance == DockPane.AppearanceStyle.Document || Tabs.Count > 1 ? GetTabHeight(this) : 0;
            }

            protected override void OnRefreshChanges()
            {
                Invalidate();
                DockPanel panel = DockPane.DockPanel;
                if (DockPane.IsActiveDocumentPane && DockPane.ActiveContent != null && panel.ActiveDocument != DockPane.ActiveContent)
                {
                    panel.SuspendLayout(true);
                    panel.ResumeLayout(true, true);
                }
            }

            protected override void EnsureTabVisible(IDockContent content)
            {
            }

            protected override int HitTest(Point point)
            {
                for (int i = 0; i < Tabs.Count; i++)
                {
                    if (GetTabBounds(Tabs[i]).Contains(point))
                    {
                        return i;
                    }
                }
                return -1;
            }

            public override GraphicsPath GetOutline(int index)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddRectangle(DockPane.RectangleToScreen(DockPane.DisplayingRectangle));
                return path;
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                int x = 0;
                foreach (Tab other in Tabs)
                {
                    int width = Math.Min(GetTabLength(this, other.Content), Math.Max(1, ClientSize.Width / Tabs.Count));
                    if (other == tab)
                    {
                        return new Rectangle(x, 0, width, ClientSize.Height);
                    }
                    x += width;
                }
                return Rectangle.Empty;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(SystemColors.Control);
                foreach (Tab tab in Tabs)
                {
                    DrawTab(e.Graphics, this, GetTabBounds(tab), tab.Content, tab.Content == DockPane.ActiveContent, false);
                }
            }
        }

        private class DockPaneCaptionFactory : DockPanelExtender.IDockPaneCaptionFactory
        {
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
            {
                return new DockPaneCaption(pane);
            }
        }

        /// <summary>
        /// A tool window pane's caption: the text of the window it shows.
        /// </summary>
        private class DockPaneCaption : DockPaneCaptionBase
        {
            public DockPaneCaption(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }

            protected override int MeasureHeight()
            {
                return GetTabHeight(this);
            }

            protected override void OnRefreshChanges()
            {
                Invalidate();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(SystemColors.InactiveCaption);
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, ClientRectangle, SystemColors.InactiveCaptionText,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }
        }

        private class AutoHideStripFactory : DockPanelExtender.IAutoHideStripFactory
        {
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
            {
                return new AutoHideStrip(panel);
            }
        }

        /// <summary>
        /// The tabs of the auto-hidden windows along the panel's edges, one after another; the
        /// base strip shows a window when its tab is clicked or hovered.
        /// </summary>
        private class AutoHideStrip : AutoHideStripBase
        {
            private static readonly DockState[] States = { DockState.DockLeftAutoHide, DockState.DockRightAutoHide, DockState.DockTopAutoHide, DockState.DockBottomAutoHide };

            public AutoHideStrip(DockPanel panel) : base(panel)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            }

            protected override int MeasureHeight()
            {
                return GetTabHeight(this);
            }

            /// <summary>
            /// Each tab with its bounds and whether its edge is upright.
            /// </summary>
            private IEnumerable<KeyValuePair<Tab, Rectangle>> GetTabs()
            {
                foreach (DockState state in States)
                {
                    Rectangle strip = GetTabStripRectangle(state);
                    bool vertical = state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
                    int offset = 0;
                    foreach (Pane pane in GetPanes(state))
                    {
                        foreach (Tab tab in pane.AutoHideTabs)
                        {
                            int length = GetTabLength(this, tab.Content);
                            yield return new KeyValuePair<Tab, Rectangle>(tab, vertical
                                ? new Rectangle(strip.X, strip.Y + offset, strip.Width, length)
                                : new Rectangle(strip.X + offset, strip.Y, length, strip.Height));
                            offset += length;
                        }
                    }
                }
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                foreach (KeyValuePair<Tab, Rectangle> pair in GetTabs())
                {
                    if (pair.Key == tab)
                    {
                        return pair.Value;
                    }
                }
                return Rectangle.Empty;
            }

            protected override IDockContent HitTest(Point point)
            {
                foreach (KeyValuePair<Tab, Rectangle> pair in GetTabs())
                {
                    if (pair.Value.Contains(point))
                    {
                        return pair.Key.Content;
                    }
                }
                return null;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(SystemColors.Control);
                foreach (KeyValuePair<Tab, Rectangle> pair in GetTabs())
                {
                    DrawTab(e.Graphics, this, pair.Value, pair.Key.Content, pair.Key.Content == DockPanel.ActiveAutoHideContent, pair.Value.Height > pair.Value.Width);
                }
            }
        }

        private class AutoHideStripBeneathFactory : DockPanelExtender.IAutoHideStripFactory
        {
            private readonly DockPanelExtender.IAutoHideStripFactory _factory;

            public AutoHideStripBeneathFactory(DockPanelExtender.IAutoHideStripFactory factory)
            {
                _factory = factory;
            }

            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
            {
                AutoHideStripBase strip = _factory.CreateAutoHideStrip(panel);
                ControlEventHandler sendBack = delegate { strip.SendToBack(); };
                panel.ControlAdded += sendBack;
                strip.Disposed += delegate { panel.ControlAdded -= sendBack; };
                return strip;
            }
        }

        private class AutoHideWindowFactory : DockPanelExtender.IAutoHideWindowFactory
        {
            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel)
            {
                return new AutoHideWindow(panel);
            }
        }

        /// <summary>
        /// The window an auto-hidden tool window slides out in: its pane fills it, beside the
        /// splitter on the side away from the panel's edge (the default window lays out neither).
        /// The other panes keep their size out of sight, and the pane keeps its size while the
        /// window slides back to nothing: Mono unmaps a window sized to nothing, and a size that
        /// the X server reports back late then leaves it unmapped (the Harmonic analysis chart
        /// stayed blank).
        /// The window slides back once the mouse leaves it unless its pane is activated, which the
        /// panel's focus hooks mark and Mono lacks; so the pane is marked activated once it is out,
        /// and it stays out while the mouse is on the document (the Harmonic analysis pane shows
        /// the interval hovered there), and while the window holds the focus (as when Properties
        /// is shown with F4); the panel looks again once the focus leaves it. Mono raises no Leave
        /// for this window either, so while it is out a mouse press on another control of its
        /// form (another pane, the document) slides it back.
        /// </summary>
        private class AutoHideWindow : DockPanel.AutoHideWindowControl, IMessageFilter
        {
            private static readonly MethodInfo SetIsActivated = typeof(DockPane).GetMethod("SetIsActivated", BindingFlags.Instance | BindingFlags.NonPublic);

            public AutoHideWindow(DockPanel panel) : base(panel)
            {
            }

            protected override void OnEnter(EventArgs e)
            {
                base.OnEnter(e);
                if (ActivePane != null)
                {
                    SetIsActivated.Invoke(ActivePane, new object[] { true });
                }
            }

            protected override void OnActiveContentChanged(EventArgs e)
            {
                Application.RemoveMessageFilter(this);
                if (ActivePane != null)
                {
                    SetIsActivated.Invoke(ActivePane, new object[] { true });
                    Application.AddMessageFilter(this);
                }
                base.OnActiveContentChanged(e);
            }

            public bool PreFilterMessage(ref Message m)
            {
                const int WM_LBUTTONDOWN = 0x0201, WM_RBUTTONDOWN = 0x0204, WM_MBUTTONDOWN = 0x0207;
                if (m.Msg != WM_LBUTTONDOWN && m.Msg != WM_RBUTTONDOWN && m.Msg != WM_MBUTTONDOWN)
                    return false;
                Control target = Control.FromChildHandle(m.HWnd);
                if (target == null || target == this || Contains(target) || target is AutoHideStripBase || target.TopLevelControl != TopLevelControl)
                    return false;
                Application.RemoveMessageFilter(this);
                if (ActivePane != null)
                {
                    SetIsActivated.Invoke(ActivePane, new object[] { false });
                }
                DockPanel.ActiveAutoHideContent = null;
                return false;
            }

            protected override void Dispose(bool disposing)
            {
                Application.RemoveMessageFilter(this);
                base.Dispose(disposing);
            }

            protected override void OnLeave(EventArgs e)
            {
                base.OnLeave(e);
                if (ActivePane != null)
                {
                    SetIsActivated.Invoke(ActivePane, new object[] { false });
                    DockPanel.SuspendLayout(true);
                    DockPanel.ResumeLayout(true, true);
                }
            }

            protected override void OnLayout(LayoutEventArgs levent)
            {
                switch (DockState)
                {
                    case DockState.DockLeftAutoHide:
                        m_splitter.Dock = DockStyle.Right;
                        break;
                    case DockState.DockRightAutoHide:
                        m_splitter.Dock = DockStyle.Left;
                        break;
                    case DockState.DockTopAutoHide:
                        m_splitter.Dock = DockStyle.Bottom;
                        break;
                    case DockState.DockBottomAutoHide:
                        m_splitter.Dock = DockStyle.Top;
                        break;
                }
                Rectangle displaying = DisplayingRectangle;
                foreach (Control control in Controls)
                {
                    DockPane pane = control as DockPane;
                    if (pane != null && pane != ActivePane)
                    {
                        pane.Location = new Point(-pane.Width, displaying.Y);
                    }
                    else if (pane != null && displaying.Width > 0 && displaying.Height > 0)
                    {
                        pane.Bounds = displaying;
                    }
                }
                base.OnLayout(levent);
            }
        }
    }
}
