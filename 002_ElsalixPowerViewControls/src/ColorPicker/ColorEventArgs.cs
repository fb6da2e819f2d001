using System;
using System.Drawing;

namespace Elsalix.PowerView.Controls.ColorPicker
{
    /// <summary>
    /// Carries the colour that was picked.
    /// </summary>
    public class ColorEventArgs : EventArgs
    {
        private readonly Color _color;

        public ColorEventArgs(Color color)
        {
            _color = color;
        }

        public Color Color
        {
            get { return _color; }
        }
    }
}
