/*
 * Control that draws one straight line along its top or left edge, as thick as the control is tall
 * when horizontal or wide when vertical. A cached pen carries the color, dash style and thickness;
 * setters that change them and each resize go through CreatePen, and OnPaint draws with it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Elsalix.PowerView.Controls
{
    public class Line : Control
    {
        public Line()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.FixedHeight
                | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);

            _dashStyle = DashStyle.Solid;
        }

        [DefaultValue(DashStyle.Solid)]
        public DashStyle DashStyle
        {
            get { return _dashStyle; }
            set { _dashStyle = value; CreatePen(); }
        }

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (_linePen != null)
                _linePen.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// An empty proposal yields a default of 150 by 10; any other proposal is accepted as-is.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            if (proposedSize == Size.Empty)
                return new Size(150, 10);
            return proposedSize;
        }

        protected override void OnResize(EventArgs e)
        {
            CreatePen();
            base.OnResize(e);
        }

        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; CreatePen(); this.Invalidate(); }
        }

        [DefaultValue(Orientation.Horizontal)]
        public Orientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; CreatePen(); this.Invalidate(); }
        }

        /// <summary>
        /// Creates the pen on first use, so painting works before any setter or resize has run.
        /// </summary>
        protected Pen LinePen
        {
            get
            {
                if (_linePen == null)
                    CreatePen();

                return _linePen;
            }
        }

        /// <summary>
        /// Keeps the pen when color, dash style and width still match, so repeated calls cost
        /// nothing; otherwise the old pen is disposed before the new one replaces it.
        /// </summary>
        void CreatePen()
        {
            if (_linePen != null)
            {
                if (_linePen.Color == this.ForeColor
                    && _linePen.DashStyle == this.DashStyle
                    && _linePen.Width == GetPenWidth())
                    return;
                else
                    _linePen.Dispose();
            }

            _linePen = new Pen(this.ForeColor, GetPenWidth());
            _linePen.DashStyle = _dashStyle;
        }

        /// <summary>
        /// Example: a horizontal line sized 150 by 10 gets a 10-pixel pen.
        /// </summary>
        float GetPenWidth()
        {
            return _orientation == Orientation.Horizontal
                ? this.Height
                : this.Width;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (_orientation == Orientation.Horizontal)
                e.Graphics.DrawLine(this.LinePen, 0, 0, this.Width, 0);
            else
                e.Graphics.DrawLine(this.LinePen, 0, 0, 0, this.Height);
        }


        System.Drawing.Drawing2D.DashStyle _dashStyle;
        /// <summary>
        /// Starts as Horizontal, the enum's zero value.
        /// </summary>
        Orientation _orientation;

        Pen _linePen;
    }
}
