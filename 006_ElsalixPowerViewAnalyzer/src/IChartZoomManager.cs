using System;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Zooms and scrolls a chart with the mouse and tells when its zoom changes.
    /// </summary>
    public interface IChartZoomManager : IDisposable
    {
        bool Zoom { get; set; }

        /// <summary>
        /// True when the last right button press was too short to be a scroll drag.
        /// </summary>
        bool WasClickTooShort { get; }

        event EventHandler ZoomChanged;
    }
}
