/*
 * Lists power-quality events in a sortable, filterable grid and draws them on an event chart, both
 * hosted by one EventViewer. On each Update the base class refreshes the grid. The chart is then
 * hidden for multiphase or system events; otherwise it is filled with every event of the parent
 * record and scrolled to the span of the selected node's events. Open start or end times are
 * replaced by the record's actual start and stop times. GetLocalizedRowList sets the node's event
 * filter from the native-events display option before fetching events, and the context menu offers
 * a table-to-chart link that raises ChartLinkRequested for the selected rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Analyzer.ViewSnapshots;


namespace Elsalix.PowerView.Analyzer.Views
{
    internal class EventsView : SortedFilteredGridView<LocalizedPQEvent>, ICanRequestChartZoom, IViewSnapshotSource
    {
        #region Data Members
        /// <summary>
        /// Holds the full viewer control; the base class only sees its inner grid.
        /// </summary>
        private EventViewer _eventViewer;
        #endregion

        #region Gui


        public override Control GetDefaultGuiControl()
        {
            EventViewer eventViewer = new EventViewer();
            SetSupportedGuiControl(eventViewer);

            return eventViewer;
        }

        /// <summary>
        /// The control must be an EventViewer. The base receives its DataGridView while Control
        /// returns the whole viewer, so grid logic and layout work on different controls.
        /// </summary>
        public override void SetSupportedGuiControl(Control control)
        {
            this._eventViewer = control as EventViewer;
            base.SetSupportedGuiControl(_eventViewer.DataGridView);
        }

        public override Control Control
        {
            get { return _eventViewer; }
        }



        public override void Update(BindingList<LocalizedPQEvent> localizedList)
        {
            base.Update(localizedList);

            // Without a node or with no events, the grid update is all that happens and the chart
            // is left untouched.
            if (LastDataNode == null || localizedList.Count == 0)
            {
                return;
            }

            // Only the first row is checked, so a multiphase or system first event hides the chart
            // for the whole list.
            if (localizedList[0] is LocalizedPQMultiphaseEvent || localizedList[0].ActualEvent.IsEventTypeSystem)
            {
                _eventViewer.ChartVisible = false;
                return;
            }
            else
            {
                _eventViewer.ChartVisible = true;
            }

            // The parent record's full event list is preferred so the chart covers the whole
            // record; the node's own list is used when the record yields none.
            IDataNodeView record = LastDataNode.GetParentRecordView();
            BindingList<LocalizedPQEvent> list = localizedList;
            if (record != null)
            {
                BindingList<LocalizedPQEvent> recordList = GetLocalizedRowList(record);
                if (recordList != null && recordList.Count > 0)
                {
                    list = recordList;
                }
            }

            // Without a record there are no start and stop times to fill open bounds, so the chart
            // is not updated.
            if (record == null)
            {
                return;
            }

            // event chart shows events for the whole record
            Range<DateTime> range = list.FindMinMax(
                e => e.StartTime, e=>e.EndTime > UnixTime.MinUnixDateTime ? e.EndTime : DateTime.MaxValue);

            // End times not after the Unix minimum count as open and are mapped to
            // DateTime.MaxValue, which FixIntervals then replaces with the record stop time; an
            // open start is replaced by the record start in the same way.
            range = FixIntervals(range, record.RecordProperties.ActualStartTime, record.RecordProperties.ActualStopTime);
            // The event chart shows 3 rows per page by default and 2 for instruments of the
            // OutputMetry family.
            int rowsPerPage = 3;
            if (record.RecordProperties.ActualInstrumentUsed.Family == Family.OutputMetry)
            {
                rowsPerPage = 2;
            }

            _eventViewer.EventChart.SetEvents(ProjectToChartEvents(list), range.From, range.To, rowsPerPage);

            // event table shows events for the selected node
            Range<DateTime> tableRange = localizedList.FindMinMax(
                 e => e.StartTime, e => e.EndTime > UnixTime.MinUnixDateTime ? e.EndTime : DateTime.MaxValue);
            // The table span uses only the selected node's events, so the chart scrolls to them
            // while still holding the whole record.
            tableRange = FixIntervals(tableRange, record.RecordProperties.ActualStartTime, record.RecordProperties.ActualStopTime);
            _eventViewer.EventChart.ScrollTo(tableRange.From, tableRange.To);
        }
        /// <summary>
        /// Each bound is replaced on its own when it equals DateTime.MinValue, DateTime.MaxValue or
        /// the Unix minimum. For example, a valid From with To equal to MaxValue keeps From and
        /// takes stop as To. The input range is returned unchanged when neither bound was replaced.
        /// </summary>
        private Range<DateTime> FixIntervals(Range<DateTime> range, DateTime start, DateTime stop)
        {
            DateTime from = range.From;
            DateTime to = range.To;
            if (range.From == DateTime.MinValue || range.From == DateTime.MaxValue || range.From == UnixTime.MinUnixDateTime)
            {
                from = start;
            }

            if (range.To == DateTime.MinValue || range.To == DateTime.MaxValue || range.To == UnixTime.MinUnixDateTime)
            {
                to = stop;
            }

            if (from != range.From || to != range.To)
            {
                return new Range<DateTime>(from, to);
            }
            
            return range;
        }

        /// <summary>
        /// This is a lazy iterator, so the projection runs while SetEvents enumerates it. System
        /// events are skipped, group events are expanded into one chart entry per sub-event, and
        /// every other event is wrapped as it is.
        /// </summary>
        private IEnumerable<IEventInfo> ProjectToChartEvents(BindingList<LocalizedPQEvent> localizedList)
        {
            foreach (LocalizedPQEvent pqEvent in localizedList)
            {
                if (!pqEvent.ActualEvent.IsEventTypeSystem)
                {
                    if (pqEvent.ActualEvent.IsEventTypeGroup)
                    {
                        foreach (PQEvent subEvent in pqEvent.ActualEvent.SubEvents)
                        {
                            yield return new ChartEventInfo(new LocalizedPQEvent(subEvent));
                        }
                    }
                    else
                    {
                        yield return new ChartEventInfo(pqEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Unless native events are shown, the EventActualCode and EventNumber columns are removed
        /// from the grid layout.
        /// </summary>
        protected override DataGridInfo GetDataGridInfo(LocalizedPQEvent instance)
        {
            DataGridInfo info = base.GetDataGridInfo(instance);

            if (ViewOptions.Current.Display.ShowNativeEventsInRecordAnalyzer)
            {
                return info;
            }
            else
            {
                return info.WithoutColumns("EventActualCode", "EventNumber");
            }
        }

        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            // Any record type except cumulative records is accepted.
            return recordDataNode.DataNodeType != DataNodeType.CumulativeRecord;
        }

        /// <summary>
        /// Update also calls this for the parent record, so the record's event list is fetched with
        /// the same filter setting as the node's.
        /// </summary>
        protected override BindingList<LocalizedPQEvent> GetLocalizedRowList(IDataNodeView dataNode)
        {
            if (ViewOptions.Current.Display.ShowNativeEventsInRecordAnalyzer)
            {
                // With native events shown the filter is set to EventType.None; otherwise a fixed
                // mask constant is applied, in both cases before GetEventList is called.
                dataNode.SetEventFilter((PQ.EventType)EventType.None);
            }
            else
            {
                const long eventFilter = 0xFFFFF000L;
                dataNode.SetEventFilter((PQ.EventType)eventFilter);
            }

            return dataNode.GetEventList();
        }

        protected override bool AllowSorting
        {
            get
            {
                return true;
            }
        }

        protected override bool AllowFiltering
        {
            get
            {
                return true;
            }
        }

        #endregion

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.VoltageEventsGroup || dataNodeType == DataNodeType.VoltageEvent;
        }


        public override string Text
        {
            get { return Localization.GetString("ViewNameEvents"); }
        }

        public override string Name
        {
            get { return Localization.GetInvariantString("ViewNameEvents"); }
        }
        
        public override int SortOrder
        {
            get
            {
                return 500;
            }
        }

        public override int FocusPriority
        {
            get
            {
                return 400;
            }
        }

        #region IReportableView Members

        public override IEnumerable<ISimpleReportComponent> SimpleReportComponents
        {
            get
            {
                // The report gets a single component that reads this grid view.
                return EnumerableHelper.FromSingleItem<ISimpleReportComponent>(new SortedFilteredGridViewReportComponent<LocalizedPQEvent>(this));
            }
        }

        #endregion

        #region Context Menu Item Adding
        protected override void AppendMenuItems(ContextMenuStrip contextMenuStrip)
        {
            base.AppendMenuItems(contextMenuStrip);

            // The separator is added only after existing items, so the menu never starts with one.
            if (contextMenuStrip.Items.Count > 0)
            {
                contextMenuStrip.Items.Add(new ToolStripSeparator());
            }

            // The selected rows are captured when the menu is built and, together with the current
            // node, are given to TableToChartLink with OnChartLinkRequested as its callback.
            IPartialTableRange range = new DataGridViewSelectionRange(_dataGridView);
            TableToChartLink linker = new TableToChartLink(
                OnChartLinkRequested, new TableRangeEventArgs(LastDataNode, range.StartRow, range.EndRow));

            linker.AppendMenuItems(contextMenuStrip.Items);
        }
        #endregion

        #region ICanRequestChartZoom Members

        public void RequestHightlightNow()
        {
        }
        #region Raising of Events
        #region ChartLinkRequested event declaration
        /// <summary>
        /// Occurs when [chart link requested].
        /// </summary>
        [global::System.ComponentModel.Description("Raised when ChartLinkRequested.")]
        public event global::System.EventHandler<global::Elsalix.PowerView.Analyzer.Views.TableRangeEventArgs> ChartLinkRequested;

        /// <summary>
        /// Raises the <see cref="ChartLinkRequested"/> event.
        /// </summary>
        /// <param name="e">The <see cref="Elsalix.PowerView.Analyzer.Views.TableRangeEventArgs"/> instance containing the event data.</param>
        /// <remarks>
        /// These events should not be raised outside of the class that has the following declaration,
        /// because these events are used by the corresponding class to communicate with local box tree. 
        /// That is why this method is protected.
        /// </remarks>
        [global::System.Diagnostics.DebuggerStepThrough]
        protected virtual void OnChartLinkRequested(global::Elsalix.PowerView.Analyzer.Views.TableRangeEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            global::System.EventHandler<global::Elsalix.PowerView.Analyzer.Views.TableRangeEventArgs> chartLinkRequested = this.ChartLinkRequested;
            if (chartLinkRequested != null)
                chartLinkRequested(this, e);
        }
        #endregion
        #region ChartHighlightRequested event declaration
        /// <summary>
        /// Occurs when [chart highlight requested].
        /// </summary>
        public event global::System.EventHandler<global::Elsalix.PowerView.Analyzer.Views.TableSelectionEventArgs> ChartHighlightRequested
        {
            add { }
            remove { }
        }
        #endregion
        #region PartialDeleteRequested event declaration
        /// <summary>
        /// Occurs when [partial delete requested].
        /// </summary>
        [global::System.ComponentModel.Description("Raised when PartialDeleteRequested.")]
        public event global::System.EventHandler<global::Elsalix.PowerView.Analyzer.Views.TableRangeEventArgs> PartialDeleteRequested;

        /// <summary>
        /// Raises the <see cref="PartialDeleteRequested"/> event.
        /// </summary>
        /// <param name="e">The <see cref="Elsalix.PowerView.Analyzer.Views.TableRangeEventArgs"/> instance containing the event data.</param>
        /// <remarks>
        /// These events should not be raised outside of the class that has the following declaration,
        /// because these events are used by the corresponding class to communicate with local box tree. 
        /// That is why this method is protected.
        /// </remarks>
        [global::System.Diagnostics.DebuggerStepThrough]
        protected virtual void OnPartialDeleteRequested(global::Elsalix.PowerView.Analyzer.Views.TableRangeEventArgs e)
        {
            // Uses the same local-copy pattern as OnChartLinkRequested.
            global::System.EventHandler<global::Elsalix.PowerView.Analyzer.Views.TableRangeEventArgs> partialDeleteRequested = this.PartialDeleteRequested;
            if (partialDeleteRequested != null)
                partialDeleteRequested(this, e);
        }
        #endregion
        #endregion
        #endregion
    }
}
