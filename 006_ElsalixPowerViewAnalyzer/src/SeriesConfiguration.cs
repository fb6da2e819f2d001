/*
 * Describes one series: its name, color, gallery, line style, width and axis index, which are
 * copied onto a ChartFX series. The constructors chain: the five-argument one sets the color
 * through the three-argument one, which sets the name and gallery through the two-argument one.
 * Fields left unset keep their defaults of blue, "Unknown", Lines, solid and width 1.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ChartFX.WinForms;

namespace Elsalix.PowerView.Analyzer
{
    class SeriesConfiguration
    {
        System.Drawing.Drawing2D.DashStyle _dashStyle = DashStyle.Solid;
        float _width = 1f;

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public DashStyle LineStyle
        {
            get { return _dashStyle; }
            set { _dashStyle = value; }
        }

        public float LineWidth
        {
            get { return _width; }
            set { _width = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Gallery Gallery
        {
            get { return _gallery; }
            set { _gallery = value; }
        }

        /// <summary>
        /// No constructor sets AxisID, so it stays 0 unless it is assigned before
        /// CopyToChartSeries.
        /// </summary>
        private int _axisID;
        public int AxisID
        {
            get { return _axisID; }
            set { _axisID = value; }
        }

        public SeriesConfiguration(string name, Color color, Gallery gallery, DashStyle style, float width)
            : this(name, gallery, color)
        {
            _dashStyle = style;
            _width = width;
        }

        private Color _color = Color.Blue;
        string _name = "Unknown";
        Gallery _gallery = Gallery.Lines;

        public SeriesConfiguration(string name, Gallery gallery, Color color)
            : this(name, gallery)
        {
            _color = color;
        }

        public SeriesConfiguration(string name,  Gallery gallery)
        {
            _name = name;            
            _gallery = gallery ;
        }

        public SeriesConfiguration()
        {
        }

        /// <summary>
        /// With splitToPanes, AxisID indexes the chart's panes and the series takes that pane and
        /// its Y axis; otherwise AxisID indexes the chart's Y axes and the series pane is not set.
        /// </summary>
        internal void CopyToChartSeries(Chart chart, SeriesAttributes series, bool splitToPanes)
        {
            series.Text = Name;
            series.Color = Color;
            series.Gallery = Gallery;

            if (splitToPanes)
            {
                series.AxisY = chart.Panes[AxisID].AxisY;  
                series.Pane = chart.Panes[AxisID];            
            }
            else
            {             
                series.AxisY = chart.AxesY[AxisID];                
            }

            // The float width is cast to short, so any fraction is dropped; for example, 2.7
            // becomes 2.
            series.Line.Width = (short)LineWidth;
            series.Line.Style = LineStyle;      
        }
    }
}
