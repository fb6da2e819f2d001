/*
 * A user control that places an event chart above a data grid of events and keeps the two in step.
 * Hovering a grid row highlights the matching event in the chart; leaving the grid or hovering no
 * row clears the highlight. Hovering an event in the chart selects the matching grid row, makes
 * its first cell current and shows the event's localized description as a tooltip on the chart.
 * Rows are read as ObjectView<LocalizedPQEvent> items. Rows and chart events are matched by
 * comparing ChartEventInfo wrappers with EventInfoComparer.
 */
#region Imports

using System;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.Controls;

#endregion

namespace Elsalix.PowerView.Analyzer.Views
{
    /// <summary>Demacates an control that can be used to display <see cref="EventInfo"/>s.</summary>
    /// <threadsafety instance="false"/>
    public class EventViewer : UserControl
    {
        private ToolTip _toolTip;

        public EventViewer()
        {
            InitializeComponent();
            // The chart gets its phase names and date and time formats from Localization through
            // LocalizedStrings.
            eventChart1.SetLocalization(new LocalizedStrings());
            eventChart1.EventHovered += eventChart_EventHovered;

            dataGridView1.MouseMove += dataGridView_MouseMove;
            dataGridView1.MouseLeave += dataGridView1_MouseLeave; 
            _toolTip = new ToolTip();
        }

        void dataGridView1_MouseLeave(object sender, EventArgs e)
        {
            eventChart1.HighlightEvent(null);
        }

        private void dataGridView_MouseMove(object sender, MouseEventArgs e)
        {
            var hitTestInfo = dataGridView1.HitTest(e.X, e.Y);

            // A negative index means the cursor is over a header, the empty area below the rows or
            // outside any cell.
            if (hitTestInfo.RowIndex < 0 || hitTestInfo.ColumnIndex < 0)
            {
                eventChart1.HighlightEvent(null);
                return;
            }

            // A row whose bound item is not an ObjectView<LocalizedPQEvent>, or whose Object is
            // null, clears the highlight.
            var rowObjectView = dataGridView1.Rows[hitTestInfo.RowIndex].DataBoundItem as
                ObjectView<LocalizedPQEvent>;

            if (rowObjectView == null || rowObjectView.Object == null)
            {
                eventChart1.HighlightEvent(null);
                return;
            }
            eventChart1.HighlightEvent(new ChartEventInfo(rowObjectView.Object));
        }

        private void SetTooltip(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                _toolTip.Active = false;
                _toolTip.SetToolTip(eventChart1, text);
                _toolTip.Active = true;
            }
            else
            {
                _toolTip.SetToolTip(eventChart1, null);
            }
        }

        private void eventChart_EventHovered(object sender, ChartEventInfoEventArgs e)
        {

            // A null event means the chart reports that no event is hovered.
            if (e.EventInfo == null)
            {
               SetTooltip(null);
            }
            else
            {
                var comparer = new EventInfoComparer();

                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    var rowObjectView = row.DataBoundItem as
                                        ObjectView<LocalizedPQEvent>;

                    // The scan stops at the first row with no bound event and clears the tooltip,
                    // so rows after it are never compared. The new-row placeholder of an editable
                    // grid is one such row, since it has no bound item.
                    if(rowObjectView == null || rowObjectView.Object == null)
                    {
                        SetTooltip(null);
                        return;
                    }
                    if (comparer.Equals(new ChartEventInfo(rowObjectView.Object), e.EventInfo))
                    {
                        // Only the first matching row is handled; the loop breaks right after it.
                        row.Selected = true;
                        dataGridView1.CurrentCell = row.Cells[0];
                        // The tooltip text is the localized description of the row's ActualEvent.
                        var description = Localization.GetEventDescription(rowObjectView.Object.ActualEvent);
                        SetTooltip(description);

                        break;
                    }

                }
            }
        }

        public DataGridView DataGridView
        {
            get { return dataGridView1; }
        }

        public EventChart EventChart
        {
            get { return eventChart1; }
        }


        /// <summary>
        /// Adapter that gives the chart the application's localized phase names and its long date,
        /// time, and time-with-milliseconds formats.
        /// </summary>
        private class LocalizedStrings : EventChart.IGraphLocalization
        {
            public string GetPhase(int phaseNo)
            {
                return Localization.GetPhase(phaseNo);
            }

            public string GetDateFormat()
            {
                return Localization.LongDateOnly;
            }

            public string GetTimeFormat()
            {
                return Localization.LongTimeWithoutMs;
            }

            public string GetTimeMsFormat()
            {
                return Localization.LongTimeWithMs;
            }
        }

        private bool _chartVisible = true;

        public bool ChartVisible
        {
            get
            {
                return _chartVisible;
            }
            set
            {
                // Assigning the current value changes nothing.
                if (value == _chartVisible)
                    return;
                _chartVisible = value;

                eventChart1.Visible = _chartVisible;
                // Collapsing the top panel gives the whole control to the grid, and hiding the
                // chart keeps it from drawing.
                splitContainer1.Panel1Collapsed = !_chartVisible;
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer1;
        private EventChart eventChart1;
        private DataGridView dataGridView1;

        /// <summary>
        /// Disposes only the components container; the split container, chart and grid are child
        /// controls and are disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Horizontal orientation stacks panel 1, holding the chart with a 159-pixel splitter
        /// distance, above panel 2, which holds the grid.
        /// </summary>
        private void InitializeComponent()
        {
            splitContainer1 = new SplitContainer();
            eventChart1 = new EventChart();
            dataGridView1 = new DataGridView();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.Panel1.Controls.Add(eventChart1);
            splitContainer1.Panel2.Controls.Add(dataGridView1);
            splitContainer1.Size = new Size(640, 501);
            splitContainer1.SplitterDistance = 159;
            splitContainer1.TabIndex = 0;
            // 
            // eventChart1
            // 
            eventChart1.Dock = DockStyle.Fill;
            eventChart1.Location = new Point(0, 0);
            eventChart1.Name = "eventChart1";
            eventChart1.Size = new Size(640, 159);
            eventChart1.TabIndex = 0;
            eventChart1.Text = "eventChart1";
            // 
            // dataGridView1
            // 
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.Location = new Point(0, 0);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.Size = new Size(640, 338);
            dataGridView1.TabIndex = 0;
            // 
            // EventViewer
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainer1);
            Name = "EventViewer";
            Size = new Size(640, 501);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
