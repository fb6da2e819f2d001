// Stands in for ChartFX (commercial chart renderer): the chart's event arguments and handlers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ChartFX.WinForms
{
    public delegate void HitTestEventHandler(object sender, HitTestEventArgs e);
    public delegate void GetTipEventHandler(object sender, GetTipEventArgs e);
    public delegate void AxisEventHandler(object sender, AxisEventArgs e);
    public delegate void CustomPaintEventHandler(object sender, CustomPaintEventArgs e);
    public delegate void CommandUIEventHandler(object sender, CommandUIEventArgs e);

    /// <summary>
    /// A mouse event with what lies under the pointer. Series and Point are -1 away from a series.
    /// Setting Handled on a press keeps the chart from starting its own zoom or annotation drag.
    /// </summary>
    public class HitTestEventArgs : MouseEventArgs
    {
        public HitTestEventArgs(MouseEventArgs e, HitType hitType, int series, int point)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            HitType = hitType;
            Series = series;
            Point = point;
        }

        public HitType HitType { get; private set; }
        public int Series { get; private set; }
        public int Point { get; private set; }
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Asks for the tooltip text of what lies under the pointer; Text starts with the chart's own
    /// text (never null) and the handler may replace it.
    /// </summary>
    public class GetTipEventArgs : EventArgs
    {
        public GetTipEventArgs(HitType hitType, int series, int point, string text)
        {
            HitType = hitType;
            Series = series;
            Point = point;
            Text = text;
        }

        public HitType HitType { get; private set; }
        public int Series { get; private set; }
        public int Point { get; private set; }
        public string Text { get; set; }
    }

    /// <summary>Names the axis that the user scrolled.</summary>
    public class AxisEventArgs : EventArgs
    {
        public AxisEventArgs(Axis axis)
        {
            Axis = axis;
        }

        public Axis Axis { get; private set; }
    }

    /// <summary>The surface the chart is painting on, before and after its own drawing.</summary>
    public class CustomPaintEventArgs : EventArgs
    {
        public CustomPaintEventArgs(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; private set; }
    }

    /// <summary>A command the user gave the chart (see ChartCommandId).</summary>
    public class CommandUIEventArgs : EventArgs
    {
        public CommandUIEventArgs(int commandId, HitType hitType)
        {
            CommandId = commandId;
            HitType = hitType;
        }

        public int CommandId { get; private set; }
        public HitType HitType { get; private set; }
    }
}
