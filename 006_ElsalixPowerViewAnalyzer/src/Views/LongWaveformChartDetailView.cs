/*
 * Chart view for long-waveform records that reuses the waveform line chart but accepts only
 * long-waveform data and records. It redraws at once instead of deferring the update, and marks
 * the record's inrush trigger time with a dashed salmon line when that time lies on the plotted
 * time axis.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    class LongWaveformChartDetailView : ChartWaveformView
    {
        #region Overrides

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return (dataNodeType == DataNodeType.LongWaveformData);
        }

        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return recordDataNode.DataNodeType == DataNodeType.RecordLongWaveform;
        }

        public override void UpdateMultiple(IEnumerable<Presentation.IDataNodeView> dataNodes)
        {
            UpdateImmediately(dataNodes); // long wf data should be displayed instantly
        }

        protected override void PrepareForMultipleData(IDataNodeView dataNode)
        {
            // Unlike the base version, TimeData is dereferenced below by Contains, so it must not
            // be null here.
            TimeMeasurement time = dataNode.TimeData;
            SetTimeAxis(time);

            DateTime inrushTriggerTime = dataNode.RecordProperties.InrushTriggerTime;
            
            // ToFraction gives the trigger's position along the axis; a trigger outside the time
            // range adds no marker.
            if(time.Contains(inrushTriggerTime))
                chartData.AddVerticalLine(
                    time.ToFraction(inrushTriggerTime), Color.Salmon, 
                    Localization.GetMarkerText(dataNode.RecordProperties), 
                    1, DashStyle.Dash);
        }

        #endregion

        #region View Members

        /// <summary>
        /// Returns a <see cref="String"/> that represents the localized name of the view.
        /// </summary>
        public override string Text
        {
            get
            {
                // Only Text is overridden, so Name still comes from the base waveform view.
                return Localization.GetString("LongWaveformChartDetailView");
            }
        }

        #endregion
    }
}
