using System.Drawing;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Shows a tooltip for a chart point.
    /// </summary>
    interface ITooltipRenderer
    {
        /// <summary>
        /// Fills the tooltip for the context; false when there is nothing to show.
        /// </summary>
        bool Update(ITooltipContext tooltipContext);

        void HideTooltip();

        void ShowTooltip(Point location);
    }
}
