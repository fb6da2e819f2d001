using System.Collections.Generic;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// A chart view that a table view can zoom to a range of its X axis and mark regions on.
    /// </summary>
    interface ICanZoom
    {
        bool ContainsData { get; }

        void SetZoom(Range<double> zoom);

        void SetTableHighlightRegions(List<ChartData.AxisHighlightDefinition> regions);
    }
}
