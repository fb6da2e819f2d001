using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    /// <summary>
    /// Line chart of RMS interval data for waveform records, with a tooltip for each point.
    /// </summary>
    internal class ChartWaveformView : ChartMultipleView
    {
        /// <summary>
        /// Sets the time axis.
        /// </summary>
        /// <param name="time">The data to add to the x axis.</param>
        protected virtual void SetTimeAxis(TimeMeasurement time)
        {
            // A null time measurement adds no x axis, and the chart keeps whatever axis it already
            // has.
            if(time != null)
                chartData.AddToXAxis(new TimeAxis(time));
        }

        /// <summary>
        /// Sets the value axis.
        /// </summary>
        /// <param name="intervals">The data to add to the y axis</param>
        /// <param name="color">The color that is associated with this data set.</param>
        protected virtual void SetValueAxis(MultipleIntervals intervals, Color color)
        {
            // The intervals are split into groups that share an axis, and each group gets its own
            // y axis in the same colour.
            List<SameAxisMultipleIntervals> listOfn = SameAxisMultipleIntervals.GetListOfSameAxisMultipleIntervals(intervals);
            ChannelAxis axis = null;
                
            foreach(SameAxisMultipleIntervals sami in listOfn)
            {
                axis = new ChannelAxis(sami, color);
                chartData.AddToYAxis(axis);
            }
        }

        /// <summary>
        /// Prepares the axis for the given data set.
        /// </summary>
        /// <param name="dataNode">The data that will be appended once this call returns.</param>
        protected override void PrepareForMultipleData(IDataNodeView dataNode)
        {
            // The x axis is set before AppendMultipleData adds the series that are plotted against
            // it.
            SetTimeAxis(dataNode.TimeData);
        }

        /// <summary>
        /// Appends the data.
        /// </summary>
        /// <param name="dataNode">The data that represents the chart series.</param>
        protected override void AppendMultipleData(IDataNodeView dataNode)
        {
            // Only the interval types allowed by the current display settings are plotted, so
            // changing those settings changes what is shown.
            SetValueAxis(dataNode.MultipleIntervalsCache.FilterByIntervalType(SettingsHelper<ViewOptions>.Current.Display.IntervalTypesToFilterExtended), dataNode.DisplayColor);
        }

        /// <summary>
        /// <see cref="ChartMultipleView.InitInternal"/>
        /// </summary>
        protected override void InitInternal()
        {
            // Handlers are attached before the base initialisation runs, so tooltips work from the
            // first draw.
            AttachHandlers();

            chartData.XAxisTitle = Localization.XAxisWaveform;
            base.InitInternal();
        }

        /// <summary>
        /// Attaches the event handlers.
        /// </summary>
        private void AttachHandlers()
        {
            // Events can be null, and then no tooltip handler is attached.
            if (chartData.Events != null)
            {
                chartData.Events.TipPoint += new EventHandler<ChartTipEventArgs>(ChartEvents_TipPoint);                
            }
        }

        /// <summary>
        /// Detaches the event handlers.
        /// </summary>
        private void DetachHandlers()
        {
            if (chartData.Events != null)
            {
                // Removing a new delegate instance still works, because delegates compare equal on
                // target and method.
                chartData.Events.TipPoint -= new EventHandler<ChartTipEventArgs>(ChartEvents_TipPoint);
            }
        }

        /// <summary>
        /// <see cref="View.IsRecordSupported"/>
        /// </summary>
        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            // The record must be a waveform, but the data the chart plots is RMS intervals; see
            // IsDataSupported.
            return (recordDataNode.DataNodeType == DataNodeType.RecordWaveform);
        }

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return (dataNodeType == DataNodeType.WaveformData);
        }

        /// <summary>
        /// Creates the control.
        /// </summary>
        /// <returns>A <see cref="ChartPanel"/>.</returns>
        public override Control GetDefaultGuiControl()
        {
            ChartPanel waveformChart = new ChartPanel("Waveform");
            // A line gallery is used because waveform samples are continuous in time.
            waveformChart.AxChart.Gallery = ChartFX.WinForms.Gallery.Lines;

            SetSupportedGuiControl(waveformChart);
            return waveformChart;
        }

        /// <summary>
        /// Handles the requested tooltip.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChartEvents_TipPoint(object sender, ChartTipEventArgs e)
        {
            Log.WriteLine(this, "Chart tip requested");

            //Get the measurement about which the tool tip is being requested.
            ValueMeasurement measurement = chartData.GetMeasurementBySeriesNo(e.Series);

            //Get the time axis
            TimeMeasurement time = chartData.GetXAxisData();

            //Get the localized chart tooltip value. 
            e.Text = Localization.GetChartTooltip(measurement, time, e.Point);
        }

        #region View Members

        /// <summary>
        /// Returns a <see cref="String"/> that represents the localized name of the view.
        /// </summary>
        public override string Text
        {
            get
            {
                return Localization.GetString("ViewNameChartWaveform");
            }
        }

        /// <summary>
        /// Returns a <see cref="String"/> that represents the non-localized name of the view.
        /// </summary>
        public override string Name
        {
            get
            {
                return Localization.GetInvariantString("ViewNameChartWaveform");
            }
        }

        /// <summary>
        /// Sort position of this view among the other views.
        /// </summary>
        public override int SortOrder
        {
            get
            {
                return 300;
            }
        }

        public override int FocusPriority
        {
            get
            {
                return 100;
            }
        }

        #endregion
    }
}
