using System;
using System.Linq;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using PowerView.Tests.PQ;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The event curve views plot the voltage events of a voltage quality record in percent of its
    /// nominal voltage against their standard's limits.
    /// </summary>
    public class CurveViewTests
    {
        [Fact]
        public void VoltageEventsArePlottedInPercentOfNominal()
        {
            var record = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 6, QuantityType.Voltage, Unit.Volts, (phase, i) => 230);
            record.PQRecordProperties.MainType = RecordMainType.PowerQualityEN50160;
            var settings = record.PQRecordProperties.ActualSettingsUsed;
            settings.NominalVoltage = 230;
            settings.NominalFrequency = 50;
            var group = new PQEvent(EventType.Dip);
            var start = new DateTime(2024, 3, 1, 0, 5, 0);
            // A dip to 115 V for 100 ms on L2, and a system event that is not plotted.
            group.SubEvents.Add(new PQEvent(EventType.Dip) { PhaseNo = 2, RecordedValue = 115, StartTime = start, EndTime = start.AddMilliseconds(100) });
            group.SubEvents.Add(new PQEvent(EventType.InstrumentTurnedOn) { StartTime = start, EndTime = start });
            record.PQRecord.PQEventGroups.Add(group);
            var model = new PresentationModel(PQRecordFactory.CreateData(record));
            DataNode recordNode = model.GetAllRecordNodes().Single();
            DataNode events = recordNode.GetChildNodeByContents(DataNodeType.VoltageEventsGroup);

            using (var view = new CurveITICView(recordNode.DataNodeView))
            {
                Assert.True(view.IsRecordSupported(recordNode.DataNodeView));
                var chart = (EventCurve)view.GetDefaultGuiControl();
                view.Init(DummyViewContainer.Instance);

                // Selecting the events shows the record's events, as the events table does.
                view.UpdateImmediately(events.DataNodeView);

                Assert.True(view.ContainsData);
                var plotted = chart.PQEvents.Single();
                Assert.Equal(2, plotted.PhaseNo);
                Assert.Equal(50.0, plotted.RecordedValue, 6);
                Assert.Equal(0.1, plotted.DurationSeconds, 6);
            }
        }
    }
}
