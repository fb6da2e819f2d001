/*
 * Pairs a channel's interval data with its drawing color and seeds the axis minimum and maximum
 * from those intervals.
 */
using System.Drawing;
using Elsalix.PowerView.Presentation;
namespace Elsalix.PowerView.Analyzer
{
    public class ChannelAxis : AxisData
    {
        private readonly Color _color;
        public Color Color
        {
            get { return _color; }
        }

        private readonly SameAxisMultipleIntervals _intervals;
        public SameAxisMultipleIntervals Intervals {
            get { return _intervals; } 
        }

        public ChannelAxis(SameAxisMultipleIntervals intervals, Color color)
        {
            _color = color;
            _intervals = intervals;

            // These seeds let the grouping manager widen a shared axis when another channel merges
            // into it.
            Properties.MinimumSeriesValue = intervals.MinValue;
            Properties.MaximumSeriesValue = intervals.MaxValue;
        }

        public bool IsMinMaxRange
        {
            // True only when both a minimum and a maximum interval are present.
            get { return null != _intervals.MinInterval && null != _intervals.MaxInterval; }
        }
    }
}
