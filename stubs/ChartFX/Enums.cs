// Stands in for ChartFX (commercial chart renderer): the enumerations the program selects from.
namespace ChartFX.WinForms
{
    /// <summary>How a series is drawn.</summary>
    public enum Gallery
    {
        Lines,
        Bar,
        Area,
        Step,
        Scatter
    }

    /// <summary>How axis values are turned into text.</summary>
    public enum AxisFormat
    {
        None,
        Number,
        DateTime
    }

    /// <summary>Side of the plot an axis is drawn on; Near is left for Y axes.</summary>
    public enum AxisPosition
    {
        Near
    }

    /// <summary>How bars are filled: plain colour per point, or hatched.</summary>
    public enum FillMode
    {
        Points,
        Pattern
    }

    public enum MarkerShape
    {
        None,
        Rect
    }

    public enum FileFormat
    {
        Bitmap,
        Metafile
    }

    public enum HighlightSpeed
    {
        Fast
    }

    /// <summary>What a data source field gives the chart.</summary>
    public enum FieldUsage
    {
        /// <summary>Y values of the next series.</summary>
        Value,
        /// <summary>X values shared by all series.</summary>
        XValue,
        /// <summary>Point labels shown on the X axis.</summary>
        Label,
        /// <summary>Lower edge of the next series, which is then drawn as a band.</summary>
        FromValue
    }

    public enum ChartCommandId
    {
        Zoom = 1
    }

    /// <summary>What lies under a chart pixel.</summary>
    public enum HitType
    {
        None,
        /// <summary>The plot area, away from any series.</summary>
        Between,
        /// <summary>A data point; a bar is the point of a bar series.</summary>
        Point,
        SeriesPoint = Point,
        Bar = Point,
        /// <summary>The line joining two points.</summary>
        SeriesLine,
        Axis,
        AxisLabel,
        AxisTitle,
        Zoom,
        /// <summary>The rectangle being dragged out in zoom mode.</summary>
        ZoomRectangle
    }
}
