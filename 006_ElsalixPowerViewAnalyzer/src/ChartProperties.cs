/*
 * Keeps a ChartFX chart and the ViewOptions display settings in step in both directions.
 * UpdateProperties pushes the legend, data grid and marker settings onto the chart. When the chart
 * raises an internal command, RetrievePropertiesFromChart is queued to run later and reads the
 * data grid and marker state back into the settings. While that read-back runs,
 * _suspendUpdateProperties is set, so a concurrent UpdateProperties call returns early and does
 * not overwrite what is being read. AddLines replaces all custom grid lines on both axes with the
 * given constant lines.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using ChartFX.WinForms;
using ChartFX.WinForms.Data;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer
{
    class ChartProperties : IDisposable
    {
        private Chart chart;

        /// <summary>
        /// The argument is cast with as, so any object that is not a Chart leaves the field null,
        /// and AttachHandlers then subscribes to nothing.
        /// </summary>
        public ChartProperties(object chart)
        {
            this.chart = chart as Chart;
           
            AttachHandlers();
        }

        private void AttachHandlers()
        {
            // only attach to chart events if not the embedded chart (such as PV Zip Renderer)

            if (chart != null)
            {
                chart.InternalCommand += new CommandUIEventHandler(chart_InternalCommand);
            }
        }

        private void DetachHandlers()
        {
            if (chart != null)
            {
                chart.InternalCommand -= new CommandUIEventHandler(chart_InternalCommand);
            }
        }

        ~ChartProperties()
        {
            Dispose(false);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Handlers are detached only on an explicit Dispose call; the finalizer passes false, so
        /// the subscription is left as it is.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                DetachHandlers();
            }
        }

        #endregion

        /// <summary>
        /// These write-only setters pass each value straight to the chart's X or Y axis, with no
        /// checking or clamping.
        /// </summary>
        public double XAxisStep
        {
            set { chart.AxisX.Step = value; }
        }

        public double XAxisMax
        {
            set { Axis axis = chart.AxisX; axis.Max = value;  }
        }

        public double XAxisMin
        {
            set { Axis axis = chart.AxisX; axis.Min = value;  }
        }

        public double YAxisMax
        {
            set { Axis axis = chart.AxisY; axis.Max = value; }
        }

        public double YAxisMin
        {
            set { Axis axis = chart.AxisY; axis.Min = value; }
        }


        /// <summary>
        /// Add a line on the specifed axis
        /// </summary>
        /// <param name="axisID">0 = y axis, 1 = x axis</param>
        /// <param name="value">position of the line on the axis</param>
        /// <param name="color">line colour</param>
        /// <param name="text">label shown with the line</param>
        /// <param name="width">line width</param>
        /// <param name="style">dash style of the line</param>
        private void AddLine(int axisID, double value, Color color, string text, int width, DashStyle style)
        {
            var line = new CustomGridLine();

            line.Value = value;
            line.Color = color;
            line.Text = text;
            // Far alignment places the label at the far end of the grid line.
            line.Alignment = StringAlignment.Far;
            line.Width = width;
            line.Style = style;

            // Any axisID other than 0 goes to the X axis, not only 1.
            if (axisID == 0)
            {
                chart.AxisY.CustomGridLines.Add(line);              
            }
            else
            {
                chart.AxisX.CustomGridLines.Add(line);                
            }


        }

        private void chart_InternalCommand(object sender, CommandUIEventArgs e)
        {
            // The read-back is deferred through GuiThreadQueue rather than run inside the chart's
            // own command handler.
            GuiThreadQueue.Add(new ThreadStart(RetrievePropertiesFromChart), 2);
        }

        private void RetrievePropertiesFromChart()
        {
            Log.WriteLine(this, "start retrieve props from ch");
            
            // Pending window messages are processed first, so the chart has handled them before
            // its state is read below.
            Application.DoEvents();

            ViewOptions viewOptions = SettingsHelper<ViewOptions>.Current;

            // Both suspend flags are raised for the whole read-back, so an UpdateProperties call
            // made meanwhile returns early instead of pushing values back onto the chart.
            viewOptions.Display.SuspendDataChanged = true;
            _suspendUpdateProperties = true;
            try
            {
                // Read failures are logged and swallowed, and the outer finally clears both flags
                // whether or not the read succeeded.
                try
                {
                    viewOptions.Display.ChartShowTabularData = chart.DataGrid.Visible;
                    // Markers count as shown when any shape other than None is set; this matches
                    // UpdateProperties, which only ever writes Rect or None.
                    viewOptions.Display.ChartShowMarkers = chart.AllSeries.MarkerShape != MarkerShape.None;
                }
                catch (Exception ex)
                {
                    Log.WriteException(this, ex);
                }              
            }
            finally
            {
                _suspendUpdateProperties = false;
                viewOptions.Display.SuspendDataChanged = false;
            }
            Log.WriteLine(this, "end retrieve props from ch");
        }

        private bool _suspendUpdateProperties;

        private bool _ignoreUpdating = false;

        public bool IgnoreUpdating { get { return _ignoreUpdating; } set { _ignoreUpdating = value; } }

        public void UpdateProperties(ViewOptions viewOptions)
        {
            // IgnoreUpdating skips the update completely, even before logging, whereas the suspend
            // flag below is set only while RetrievePropertiesFromChart runs.
            if (_ignoreUpdating)
            {
                return;
            }

            Log.DebugWriteLine(this, "start update props");

            if (_suspendUpdateProperties)
            {
                Log.DebugWriteLine(this, "suspend update active");
                return;
            }
            // The toolbar is hidden on every update, whatever the options say.
            chart.ToolBar.Visible = false;
            chart.LegendBox.Visible = viewOptions.Display.ChartShowLegend;
            chart.DataGrid.Visible = viewOptions.Display.ChartShowTabularData;            

            // Markers are Rect only when the option is on and the gallery is not Step; for
            // example, a Step chart with ChartShowMarkers true still gets None.
            chart.AllSeries.MarkerShape = (viewOptions.Display.ChartShowMarkers && chart.Gallery != Gallery.Step) ? MarkerShape.Rect : MarkerShape.None;

            Log.DebugWriteLine(this, "end update props");
        }

        internal void AddLines(System.Collections.Generic.IEnumerable<SingleLine> listOfConstantLines)
        {
            // Both axes are cleared first, so each call replaces the whole set of lines; an empty
            // list removes all of them.
            chart.AxisY.CustomGridLines.Clear();
            chart.AxisX.CustomGridLines.Clear();

            foreach (SingleLine singleLine in listOfConstantLines)
            {
                AddLine(singleLine.AxisID, singleLine.Value, singleLine.Color, singleLine.Text, singleLine.Width, singleLine.Style);
            }
        }




    }
}
