/*
 * A ChartData variant whose zoom manager is a DummyZoomManager. That manager always reports zoom
 * as off, ignores any attempt to turn it on, never reports a click as too short, and holds nothing
 * to dispose.
 */
using System;
using ChartFX.WinForms;
using Elsalix.PowerView.Analyzer.ViewSnapshots;

namespace Elsalix.PowerView.Analyzer
{
    class NoZoomChartData : ChartData
    {
        public NoZoomChartData( IViewSnapshotSource viewName, Chart chart )
            : base( viewName, chart )
        {
        }

        protected override IChartZoomManager CreateZoomManager()
        {
            return new DummyZoomManager();
        }

        protected class DummyZoomManager : IChartZoomManager
        {
            #region IChartZoomManager Members

            public bool Zoom {
                get { return false; }
                set { }
            }

            /// <summary>
            /// This class never raises ZoomChanged, so subscribers to it are never called.
            /// </summary>
            public event EventHandler ZoomChanged;

            public bool WasClickTooShort {
                get { return false; }
            }

            #endregion

            #region IDisposable Members

            public void Dispose()
            {
            }

            #endregion
        }
    }
}
