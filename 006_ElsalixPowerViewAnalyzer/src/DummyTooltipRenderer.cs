/*
 * No-op tooltip renderer: Update always reports false, and showing or hiding does nothing.
 */
using System.Drawing;

namespace Elsalix.PowerView.Analyzer
{
    class DummyTooltipRenderer : ITooltipRenderer
    {
        public bool Update(ITooltipContext tooltipContext) {
            return false;
        }

        public void HideTooltip() {
        }

        public void ShowTooltip(Point location) {
        }
    }
}
