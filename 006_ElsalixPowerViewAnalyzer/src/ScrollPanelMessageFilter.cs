using System.Drawing;
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Scrolls a panel with the mouse wheel while the cursor is over it, even when another control
    /// has the focus. A panel with the focus scrolls by itself, so its wheel messages pass on.
    /// </summary>
    public class ScrollPanelMessageFilter : IMessageFilter
    {
        private const int WM_MOUSEWHEEL = 0x020A;
        private const int WheelDelta = 120;

        private readonly ScrollableControl _panel;

        public ScrollPanelMessageFilter(ScrollableControl panel)
        {
            _panel = panel;
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_MOUSEWHEEL || _panel.IsDisposed || !_panel.Visible || _panel.Focused)
                return false;
            if (!_panel.RectangleToScreen(_panel.ClientRectangle).Contains(Control.MousePosition))
                return false;

            int delta = (short)((long)m.WParam >> 16);
            int pixels = delta * SystemInformation.MouseWheelScrollLines * _panel.Font.Height / WheelDelta;
            // AutoScrollPosition reads negative and is set with positive values.
            Point position = _panel.AutoScrollPosition;
            _panel.AutoScrollPosition = new Point(-position.X, -position.Y - pixels);
            _panel.Invalidate();
            return true;
        }
    }
}
