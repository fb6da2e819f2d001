using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Reporting;
using EventInfo = Elsalix.PowerView.Reporting.EventInfo;

namespace Elsalix.PowerView.Analyzer.Views
{
    /// <summary>
    /// Plots the voltage events of a voltage quality record against the limit curves of one
    /// standard: duration on X, percent of the nominal voltage on Y, one marker per event and phase.
    /// The record given at construction supplies the nominal voltage, grid frequency and wiring.
    /// Like the events table, it shows the events of the record of the node it is given.
    /// </summary>
    internal abstract class CurveView : SingleView
    {
        private readonly IDataNodeView _recordNode;
        private EventCurve _eventCurve;
        private bool _containsData;

        protected CurveView(IDataNodeView recordNode)
        {
            _recordNode = recordNode;
        }

        /// <summary>
        /// The limit curves of the standard this view plots against.
        /// </summary>
        protected abstract IEventCurveLimits Limits { get; }

        public override Control Control
        {
            get { return _eventCurve; }
        }

        public override bool ContainsData
        {
            get { return _containsData; }
        }

        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return recordDataNode.DataNodeType == DataNodeType.RecordVoltageQuality;
        }

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.VoltageEventsGroup || dataNodeType == DataNodeType.VoltageEvent;
        }

        /// <summary>
        /// Any control other than an EventCurve throws InvalidCastException.
        /// </summary>
        public override void SetSupportedGuiControl(Control control)
        {
            _eventCurve = (EventCurve)control;
        }

        public override Control GetDefaultGuiControl()
        {
            var settings = _recordNode.RecordProperties.ActualSettingsUsed;
            var eventCurve = new EventCurve((int)settings.NominalFrequency, Limits.Overvoltage, Limits.Undervoltage);
            SetSupportedGuiControl(eventCurve);
            return eventCurve;
        }

        protected override void InitInternal()
        {
            // no initialization required
        }

        /// <summary>
        /// Shows the events of the node's record. System events carry no voltage and the chart has
        /// markers for phases 0 to 3 only, so both are left out, as in the EN 50160 report.
        /// </summary>
        public override void Update(IDataNodeView dataNode)
        {
            var settings = _recordNode.RecordProperties.ActualSettingsUsed;
            var events = new List<EventInfo>();
            if (dataNode != null && dataNode.ParentRecord.PQRecord != null)
            {
                events.AddRange(dataNode.ParentRecord.PQRecord.GetAllSubEvents()
                    .Where(e => !e.IsEventTypeSystem && e.PhaseNo <= 3)
                    .Select(e => EventInfo.FromPQEvent(e, settings.NominalVoltage, settings.NominalFrequency)));
            }
            _containsData = events.Count > 0;
            _eventCurve.DisplayEvents(settings.PhaseType, events);
        }

        public override void Clear()
        {
            _containsData = false;
            _eventCurve.DisplayEvents(_recordNode.RecordProperties.ActualSettingsUsed.PhaseType, new EventInfo[0]);
        }

        public override int FocusPriority
        {
            get { return 1000; }
        }
    }

    internal class CurveCBEMAView : CurveView
    {
        public CurveCBEMAView(IDataNodeView recordNode)
            : base(recordNode)
        {
        }

        protected override IEventCurveLimits Limits
        {
            get { return new CBEMACurveLimits(); }
        }

        public override string Text
        {
            get { return Localization.GetString("ViewNameChartCBEMACurve"); }
        }

        public override string Name
        {
            get { return Localization.GetInvariantString("ViewNameChartCBEMACurve"); }
        }

        public override int SortOrder
        {
            get { return 700; }
        }
    }

    internal class CurveITICView : CurveView
    {
        public CurveITICView(IDataNodeView recordNode)
            : base(recordNode)
        {
        }

        protected override IEventCurveLimits Limits
        {
            get { return new ITICCurveLimits(); }
        }

        public override string Text
        {
            get { return Localization.GetString("ViewNameChartITICCurve"); }
        }

        public override string Name
        {
            get { return Localization.GetInvariantString("ViewNameChartITICCurve"); }
        }

        public override int SortOrder
        {
            get { return 710; }
        }
    }

    internal class CurveIEC61000Class2View : CurveView
    {
        public CurveIEC61000Class2View(IDataNodeView recordNode)
            : base(recordNode)
        {
        }

        protected override IEventCurveLimits Limits
        {
            get { return new IEC61000_4_11_Class2(); }
        }

        public override string Text
        {
            get { return Localization.GetString("ViewNameChartIEC61000Class2Curve"); }
        }

        public override string Name
        {
            get { return Localization.GetInvariantString("ViewNameChartIEC61000Class2Curve"); }
        }

        public override int SortOrder
        {
            get { return 720; }
        }
    }

    internal class CurveIEC61000Class3View : CurveView
    {
        public CurveIEC61000Class3View(IDataNodeView recordNode)
            : base(recordNode)
        {
        }

        protected override IEventCurveLimits Limits
        {
            get { return new IEC61000_4_11_Class3(); }
        }

        public override string Text
        {
            get { return Localization.GetString("ViewNameChartIEC61000Class3Curve"); }
        }

        public override string Name
        {
            get { return Localization.GetInvariantString("ViewNameChartIEC61000Class3Curve"); }
        }

        public override int SortOrder
        {
            get { return 730; }
        }
    }
}
