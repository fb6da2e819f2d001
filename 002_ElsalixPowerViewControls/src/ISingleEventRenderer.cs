using System.Drawing;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Draws one event block of the event chart at the given pixel position and size.
    /// </summary>
    public interface ISingleEventRenderer
    {
        void Render(Graphics graphics, Rectangle bounds, IEventInfo eventInfo, int x, int y, int width, int height);
    }
}
