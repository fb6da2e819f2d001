using System.Drawing;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// A small chart shown as a tooltip, with a text under it.
    /// </summary>
    interface IChartTooltip
    {
        ChartData ChartData { get; }

        string TipText { get; set; }

        void Show(Point p);

        void Hide();
    }
}
