/*
 * Shows the alarm list of a record node in the sortable, filterable grid that
 * SortedFilteredGridView provides. Each load sets the node's alarm filter from the
 * ShowNativeEventsInRecordAnalyzer display setting, then reads the list; when the setting is off,
 * the AlarmType column is also dropped from the layout. The right-click menu keeps the base copy
 * items and adds a chart link that raises ChartLinkRequested with the last node and the selected
 * row range. The view also gives one report component that prints the grid.
 */
namespace Elsalix.PowerView.Analyzer.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using Elsalix.PowerView.Analyzer.Reports;
    using Elsalix.PowerView.Analyzer.ViewSnapshots;
    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.Presentation;
    using Elsalix.PowerView.PQ;

    internal class AlarmsView : SortedFilteredGridView<LocalizedPQAlarm>, ICanRequestChartZoom, IViewSnapshotSource
	{
		/// <summary>
		/// The base Update calls this on each load. The filter is set every time before
		/// GetAlarmList, because IsRecordSupported also changes the same node's filter.
		/// </summary>
		protected override BindingList<LocalizedPQAlarm> GetLocalizedRowList(IDataNodeView dataNode)
		{
			if (SettingsHelper<ViewOptions>.Current.Display.ShowNativeEventsInRecordAnalyzer)
			{
				// Showing native events filters only the UserDefined flag. Hiding them uses all
				// flags except that one, so the system alarms are left out.
				dataNode.SetAlarmFilter(AlarmType.UserDefined);
			}
			else
			{
                // XOR clears only the UserDefined bit from All.
                dataNode.SetAlarmFilter(AlarmType.All ^ AlarmType.UserDefined);
			}

			return dataNode.GetAlarmList();
		}

		protected override DataGridInfo GetDataGridInfo(LocalizedPQAlarm instance)
		{
			var baseInfo = base.GetDataGridInfo(instance);
			// The setting is read again here, so the column layout matches the filter chosen in
			// GetLocalizedRowList only if the setting did not change in between.
			if (SettingsHelper<ViewOptions>.Current.Display.ShowNativeEventsInRecordAnalyzer)
			{
				return baseInfo;
			}
			else
			{
				// If hiding them, then do not add this column
				return baseInfo.WithoutColumns("AlarmType");
			}
		}

		protected override bool AllowSorting
		{
			get { return true; }
		}

		protected override bool AllowFiltering
		{
			get { return true; }
		}

		public override bool IsDataSupported(DataNodeType dataNodeType)
		{
            return dataNodeType.IsNodeTypeRecord();
		}

		public override bool IsRecordSupported(IDataNodeView recordDataNode)
		{
			// The root node never shows this view, whatever alarms it holds.
			if (recordDataNode.DataNodeType == DataNodeType.Root)
			{
				return false;
			}

            // Only UserDefined alarms are counted, and that filter stays set on the node
            // afterwards, so a record with only other alarm types is not supported.
            recordDataNode.SetAlarmFilter(AlarmType.UserDefined);
			return recordDataNode.GetAlarmList().Count > 0;
		}
		public override string Text
		{
			get { return Localization.GetString("ViewNameAlarms"); }
		}

		public override string Name
		{
			get { return Localization.GetInvariantString("ViewNameAlarms"); }
		}

		public override bool IsStatic
		{
			get { return true; }
		}

		public override int SortOrder
		{
			// The report component also uses this value as its print order.
			get { return 600; }
		}

		public override int FocusPriority
		{
			get { return 500; }
		}

		public override IEnumerable<ISimpleReportComponent> SimpleReportComponents
		{
			// A single component that prints this grid under the view's localized name.
			get { return EnumerableHelper.FromSingleItem<ISimpleReportComponent>(new SortedFilteredGridViewReportComponent<LocalizedPQAlarm>(this)); }
		}

		protected override void AppendMenuItems(System.Windows.Forms.ContextMenuStrip contextMenuStrip)
		{
			// The base adds the clipboard copy items first; the separator below only appears when
			// it added any.
			base.AppendMenuItems(contextMenuStrip);

			if (contextMenuStrip.Items.Count > 0)
			{
				// This is not the first item in the list, so we add a separator at the top
				contextMenuStrip.Items.Add(new System.Windows.Forms.ToolStripSeparator());
			}
			// The selection range is read when the menu opens, so the link carries the rows
			// selected at that moment. LastDataNode is null if the last update got no list.
			IPartialTableRange xtable = new DataGridViewSelectionRange(this._dataGridView);
			TableToChartLink ch = new TableToChartLink(OnChartLinkRequested, new TableRangeEventArgs(this.LastDataNode, xtable.StartRow, xtable.EndRow));
			ch.AppendMenuItems(contextMenuStrip.Items);
		}

		#region ICanRequestHighlight Members

		public void RequestHightlightNow()
		{
		}

		[Description("Raised when ChartLinkRequested.")]
		public event EventHandler<TableRangeEventArgs> ChartLinkRequested;

		[DebuggerStepThrough]
		protected virtual void OnChartLinkRequested (TableRangeEventArgs e)
		{
			ChartLinkRequested?.Invoke(this, e);
		}

		public event EventHandler<TableSelectionEventArgs> ChartHighlightRequested;

		[DebuggerStepThrough]
		protected virtual void OnChartHighlightRequested(TableSelectionEventArgs e)
		{
			ChartHighlightRequested?.Invoke(this, e);
		}

		#endregion

		#region ICanRequestChartZoom Members

		[Description("Raised when PartialDeleteRequested.")]
		public event EventHandler<TableRangeEventArgs> PartialDeleteRequested;

		[DebuggerStepThrough]
		protected virtual void OnPartialDeleteRequested(TableRangeEventArgs e)
		{
			PartialDeleteRequested?.Invoke(this, e);
		}

		#endregion
	}
}
