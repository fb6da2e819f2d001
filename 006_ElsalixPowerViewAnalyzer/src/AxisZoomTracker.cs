/*
 * Keeps a chart's axis zoom in step with the active view snapshot. The zoom data lives in a
 * FullZoomInfo fetched from the snapshot manager on every access, so switching snapshots swaps the
 * data behind the same properties. SaveZoomState reads each grouped Y axis and the X axis off the
 * chart into that data, then raises ZoomChanged and SnapshotDataChanged. RestoreZoomState applies
 * the data back. Two flags order these calls: a snapshot change turns the next save into a
 * restore, and saves arriving during a restore are dropped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;


namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Used to track the zoom on individual axes and the even across view re/creation
    /// </summary>
    internal class AxisZoomTracker
    {
        /// <summary>
        /// Source of the chart, its axes, the grouped channel axes and the parent view.
        /// </summary>
        private readonly ChartData _chartData;

        private IViewSnapshotManager _snapshotManager;

        /// <summary>
        /// Set when the active snapshot changes. The next SaveZoomState then restores the new
        /// snapshot's zoom instead of overwriting it with the chart's current view.
        /// </summary>
        private bool _mustRestoreBeforeSave;

        /// <summary>
        /// True while RestoreZoomState runs, so the zoom changes it makes are not saved back.
        /// </summary>
        private bool _restoring;

        /// <summary>
        /// Creates the AxisZoomTracker with ChartData
        /// </summary>
        /// <param name="chartData"></param>
        public AxisZoomTracker( ChartData chartData )
        {
            _chartData = chartData;
            _chartData.ParentView.SnapshotManager.ActiveSnapshotChanged += Manager_ActiveSnapshotChanged;
            _snapshotManager = chartData.ParentView.SnapshotManager;
        }

        void Manager_ActiveSnapshotChanged( object sender, EventArgs e )
        {
            _mustRestoreBeforeSave = true;
        }

        /// <summary>
        /// Active zoom info for the parent view
        /// </summary>
        private FullZoomInfo ActiveZoomInfo
        {
            // Looked up by view name under the key ZoomInfo on each call, so the result follows
            // whichever snapshot the manager currently serves.
            get { return _snapshotManager.GetViewProperty<FullZoomInfo>(_chartData.ParentView.Name, "ZoomInfo"); }
        }

        /// <summary>
        /// Provides access to the zoom data for individual axes
        /// </summary>
        private AxisZoomList AxisZoomList
        {
            get { return ActiveZoomInfo.AxesInfoList; }
            set { ActiveZoomInfo.AxesInfoList = value; }
        }

        /// <summary>
        /// Provides access to the zoom data for the X axis
        /// </summary>
        private AxisZoomInfo XAxisZoomInfo
        {
            get { return ActiveZoomInfo.XAxisInfo; }
            set { ActiveZoomInfo.XAxisInfo = value; }
        }

        //--[SaveZoomState ]------------------------------------------------------------
        /// <summary>
        /// Saves the zoom state of all relevant axes.
        /// </summary>
        public void SaveZoomState()
        {
            if (_restoring)
            {
                // zoom state is being restored; ignore this call
                return;
            }

            if (_mustRestoreBeforeSave)
            {
                RestoreZoomState();
                return;
            }


            // Copied into a new list so the loop works on a fixed set of axes.
            List<ChannelAxis> chanList = new List<ChannelAxis>( _chartData.AxisChannelGroupingManager.ChannelAxisList );

            if (Log.DebuggingEnabled)
            {
                Log.WriteLine( "\n", "\n", "\n" );
                Log.WriteLine(this, " //////////////////// SAVE ZOOM STATE Start ----\\" );
            }

            // Saved state is rebuilt from scratch each time; axes without zoom leave no entry.
            ClearZoom();

            if (chanList.Count > 0)
            {
                foreach (var channelAxis in chanList)
                {
                    // Each channel axis in the list stands for one Y-axis number, because the
                    // grouping manager only adds axes that did not merge with an existing one.
                    var yAxis = _chartData.GetYAxisByNumber(channelAxis.Properties.ActualAxisID);
                    var axisZoomInfo = new AxisZoomInfo(
                        channelAxis.Intervals.QuantityInfo, channelAxis.Intervals.UnitInfo);

                    axisZoomInfo.SaveZoom(yAxis);
                    if (axisZoomInfo.ZoomActive)
                    {
                        // Only zoomed axes are kept, so an empty list means no Y axis was zoomed.
                        AxisZoomList.Add(axisZoomInfo);
                    }
                    Log.DebugWriteLine(this, "  channelAxis: ", channelAxis.Properties.ActualAxisID.ToString(), ", axisZoom: ", axisZoomInfo.ToString());
                }

                // The X axis is saved relative to its minimum so the same time window can be
                // reapplied after the data range moves. This step is skipped when there are no
                // channel axes, which leaves the cleared X entry inactive.
                XAxisZoomInfo.SaveZoom(_chartData.GetXAxis(), true);

                Log.WriteLine(this, "Number of axes in zoom list: ", AxisZoomList.Count.ToString() );
            }

            // Keeps the chart state's zoom flag equal to the chart's own zoom flag.
            if (_chartData.CurrentState.Zoom != ZoomActive)
            {
                Log.WriteLine(this, "Updating zoom state");
                _chartData.CurrentState.Zoom = ZoomActive;
            }

            if (Log.DebuggingEnabled)
            {
                Log.WriteLine(this, GetZoomInfo("SaveZoomState"));

                Log.WriteLine(this, " //////////////////// SAVE ZOOM STATE Done -----/" );
                Log.WriteLine( "\n", "\n", "\n" );
            }

            // Raised on every completed save, whether or not anything changed.
            OnZoomChanged();
        }

        private void ClearZoom()
        {
            AxisZoomList = new AxisZoomList();
            // The X entry is reset to a time quantity in seconds with zoom inactive.
            XAxisZoomInfo = new AxisZoomInfo(new QuantityInfo(QuantityType.Time, PhaseType.Undefined), new UnitInfo(Unit.Seconds));
        }

        #region [ ZoomChanged ]
        protected virtual void OnZoomChanged()
        {
            EventHandler handler = _ZoomChanged;

            if (handler != null)
                handler( this, EventArgs.Empty );

            // Passes the active zoom data so listeners can store it with the snapshot.
            OnSnapshotDataChanged(this, new SnapshotPropertyEventArgs(ActiveZoomInfo));
        }

        EventHandler _ZoomChanged;

        [System.ComponentModel.Description("Raised when ZoomChanged.")]
        public event EventHandler ZoomChanged
        {
            add
            {
                EventHandler Old, New;

                // Lock-free add: it retries until no other thread has replaced the delegate
                // between reading it and swapping in the combined one.
                do
                {
                    Old = _ZoomChanged;
                    New = (EventHandler)Delegate.Combine(Old, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref _ZoomChanged, New, Old) != Old);
            }

            remove
            {
                EventHandler Old, New;

                // Same retry loop as add, removing the handler instead.
                do
                {
                    Old = _ZoomChanged;
                    New = (EventHandler)Delegate.Remove(Old, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref _ZoomChanged, New, Old) != Old);
            }
        }
        #endregion

        #region [ SnapshotDataChanged ]
        protected virtual void OnSnapshotDataChanged(object sender, SnapshotPropertyEventArgs args)
        {
            var handler = _SnapshotDataChanged;

            if (handler != null)
                handler(this, args);
        }

        EventHandler<SnapshotPropertyEventArgs> _SnapshotDataChanged;

        [System.ComponentModel.Description("Raised when SnapshotDataChanged.")]
        public event EventHandler<SnapshotPropertyEventArgs> SnapshotDataChanged
        {
            add
            {
                EventHandler<SnapshotPropertyEventArgs> Old, New;

                // Same compare-exchange loop as the ZoomChanged add accessor.
                do
                {
                    Old = _SnapshotDataChanged;
                    New = (EventHandler<SnapshotPropertyEventArgs>)Delegate.Combine(Old, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref _SnapshotDataChanged, New, Old) != Old);
            }

            remove
            {
                EventHandler<SnapshotPropertyEventArgs> Old, New;

                // Same compare-exchange loop as the ZoomChanged remove accessor.
                do
                {
                    Old = _SnapshotDataChanged;
                    New = (EventHandler<SnapshotPropertyEventArgs>)Delegate.Remove(Old, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref _SnapshotDataChanged, New, Old) != Old);
            }
        }
        #endregion
        //--[RestoreZoomState ]---------------------------------------------------------
        /// <summary>
        /// Restore zoom state previously saved by SaveZoomState
        /// </summary>
        public void RestoreZoomState()
        {
            _restoring = true;

            // Cleared here so later saves store the chart's view again instead of restoring.
            _mustRestoreBeforeSave = false;
            
            //-> get the axis list that we will use to check the proper zoom for drawing
            IEnumerable<ChannelAxis> chanList = _chartData.AxisChannelGroupingManager.ChannelAxisList;

            if (Log.DebuggingEnabled)
            {
                Log.WriteLine( "\n", "\n", "\n" );
                Log.WriteLine(this, " //////////////////// RESTORE ZOOM STATE Start ---\\" );
            
                Log.WriteLine(this, "Count = ", AxisZoomList.Count.ToString());
            }
            //if there were any axes saved in our list, restore them, otherwise drop zoom on all axes
            if ( AxisZoomList.Count > 0 || XAxisZoomInfo.ZoomActive )
            {
                if (Log.DebuggingEnabled)
                {
                    Log.WriteLine(this, GetZoomInfo("RestoreZoomState"));
                }
                
                //-> For each axis - retrieve data from _axesInfoList and initiate zoom for corresponding axis
                foreach ( var channelAxis in chanList )
                {
                    //-> get all relevant data for the zoom
                    var quInfo = new QuantityUnitInfo( channelAxis.Intervals.QuantityInfo, channelAxis.Intervals.UnitInfo );
                    // Lookup is by the axis's quantity and unit, not its number, so a saved zoom
                    // is still found after axis numbers are reassigned.
                    var axisZoom = AxisZoomList.FindZoomInfoByQuantity( quInfo );
                    var chartAxis = _chartData.GetYAxisByNumber( channelAxis.Properties.ActualAxisID );

                    //-> set the zoom
                    if (axisZoom != null && axisZoom.ZoomActive)
                    {
                        if (!_chartData.CurrentState.Zoom)
                        {
                            _chartData.CurrentState.Zoom = true;
                        }
                        axisZoom.RestoreZoom(chartAxis);
                    }
                    else
                    {
                        // Axes with no saved active entry have their zoom turned off.
                        chartAxis.ZoomOff();
                    }
                }

                // Set even when no Y axis matched, because an active X zoom alone still counts as
                // zoomed.
                if (!_chartData.CurrentState.Zoom)
                {
                    _chartData.CurrentState.Zoom = true;
                }
                
                //-> do the same for the X axis
                XAxisZoomInfo.RestoreZoom(_chartData.GetXAxis(), true);
            }
            else
            {
                // Nothing was saved, so every axis is unzoomed. Y axes are addressed as 0 to
                // NumberOfAxes minus 1, matching the consecutive ids the grouping manager assigns
                // from 0.
                _chartData.CurrentState.Zoom = false;
                _chartData.GetXAxis().ZoomOff();
                for (int i = 0; i < _chartData.AxisChannelGroupingManager.NumberOfAxes; ++i)
                {
                    _chartData.GetYAxisByNumber(i).ZoomOff();
                }
            }

            if (Log.DebuggingEnabled)
            {
                Log.WriteLine(this, " //////////////////// RESTORE ZOOM STATE Done ----/" );
                Log.WriteLine("", "", "");
            }

            _restoring = false;
        }

        //--[GetZoomInfo ]--------------------------------------------------------------
		private string GetZoomInfo( string where )
		{
			// Builds a debug listing: a header naming the caller, one line per saved Y axis, then
			// the X axis.
			StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.Append( "Zoom info at " );
			sb.AppendLine( where );

            foreach ( var axisZoom in AxisZoomList )
            {
                sb.Append("    Y - ");
                sb.AppendLine(axisZoom.ToString());
            }
            sb.Append( "    X - " );
			sb.AppendLine( XAxisZoomInfo.ToString() );
            sb.AppendLine();

			return sb.ToString();
		}

        //--[ ContainsZoomInformation ]-------------------------------------------------
        /// <summary>
        /// Determines if there all saved zoom information for the axes.
        /// </summary>
        public bool ContainsZoomInformation
        {
            get
            {
                // Counts only saved Y axes, so a zoom on the X axis alone gives false.
                return AxisZoomList.Count > 0;
            }
        }

        //--[ ZoomActive ]--------------------------------------------------------------
        /// <summary>
        /// Determines if zoom is active client-wide (i.e. for ALL its axes).
        /// </summary>
        public bool ZoomActive
        {
            // Read from the chart itself, not from the saved data.
            get { return _chartData.Chart.Zoom; }
            set
            {
                // Setting the current value does nothing and raises no event.
                if (ZoomActive == value)
                    return;

                if ( false == value )
                {
                    // Turning zoom off discards all saved axis ranges and notifies listeners
                    // before the zoom manager is updated.
                    ClearZoom();
                    OnZoomChanged();
                }
                else
                {
                    // Turning zoom on only refreshes the chart and leaves the saved ranges
                    // untouched.
                    _chartData.Chart.Refresh();
                }
                 
                _chartData.ChartZoomManager.Zoom = value;
            }
        }

        /// <summary>
        /// Sets the zoom for the X axis
        /// </summary>
        /// <param name="timeSpan">The time span.</param>
        public void SetXAxisZoom(Range<DateTime> timeSpan)
        {
            // DateTime bounds are converted to OLE Automation date numbers before being applied to
            // the X axis.
            SetXAxisZoom(timeSpan.Project(t => t.ToOADate()));
        }

        /// <summary>
        /// Sets the zoom for the X axis
        /// </summary>
        /// <param name="timeSpan">The time span.</param>
        public void SetXAxisZoom(Range<double> timeSpan)
        {
            XAxisZoomInfo.ZoomActive = true;

            // Stored relative to the X-axis minimum. SaveZoom sets ZoomActive from the range and
            // clears it if the span equals the full axis range.
            XAxisZoomInfo.SaveZoom(_chartData.GetXAxis(), timeSpan.From, timeSpan.To, true);

            ZoomActive = true;

            OnZoomChanged();

            // Reapplies the stored relative bounds to the X axis and the saved zooms to the Y
            // axes.
            RestoreZoomState();
        }
    }
}
