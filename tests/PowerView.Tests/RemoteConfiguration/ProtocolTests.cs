/*
 * Checks the remote-configuration protocols that ProtocolPackageFactory builds around one
 * RemoteData. Query protocols parse instrument replies into the settings and recorders, and update
 * protocols format that same data back into command strings. Parser results sort replies that are
 * incomplete, malformed, an instrument error or busy before any parsing happens. xUnit builds a
 * new instance for each test, so each test starts from fresh data and a package bound to it.
 */
using System.Linq;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using Elsalix.PowerView.RemoteConfiguration.Parser;
using Elsalix.PowerView.RemoteConfiguration.Rules;
using Xunit;

namespace PowerView.Tests.RemoteConfiguration
{
    public class ProtocolTests
    {
        private readonly RemoteData _data = new RemoteData();
        private readonly IProtocolPackage _package;

        public ProtocolTests()
        {
            _package = ProtocolPackageFactory.CreateFor(_data);
        }

        private IRemoteProtocol Query(string name)
        {
            // Single throws when no protocol, or more than one, has the name, so a renamed
            // protocol fails here.
            return _package.GetQueryProtocols().Single(p => p.Name == name);
        }

        private IRemoteProtocol Update(string name)
        {
            return _package.GetUpdateProtocols().Single(p => p.Name == name);
        }

        private void Answer(string name, string reply)
        {
            // The reply must first be judged Success; only then does SetResponse write its parsed
            // fields into the shared data.
            IRemoteProtocol protocol = Query(name);
            Assert.Equal(ResultType.Success, protocol.GetParserResult(reply).Type);
            protocol.SetResponse(reply);
        }

        [Fact]
        public void SettingsQueriesFillTheSettingsFromTheirAnswers()
        {
            SettingsData s = _data.Settings;

            Answer("AlarmSetupQuery", "AL0001");
            Assert.True(s.Alarms.GlobalEnable);

            // Fields in order: presence flags 5 and selected flex range 2. Then hex 1C01 as the
            // native clamp and hex 000A as CT 10. Then 1 for the 10 % range, the name, and the
            // ranges up to the closing "!".
            Answer("ClampSetupQuery", "CT0005,2,1C01,000A,1,Flex,30A,300A,3000A!");
            Assert.Equal(5, s.Clamps.ClampPresenceFlags);
            Assert.Equal(0x1C01, s.Clamps.NativeIClamp);
            Assert.Equal(10, s.Clamps.CT);
            Assert.True(s.Clamps.ClampSupports10PercentRange);
            Assert.Equal("Flex", s.Clamps.Name);
            Assert.Equal(new[] { "30A", "300A", "3000A" }, s.Clamps.SupportedRanges);
            Assert.Equal(2, s.Clamps.SelectedFlexRange);

            // The N clamp reply fills only ClampsN; the phase clamps keep the name "Flex".
            Answer("ClampNSetupQuery", "CN0001,0,0001,0001,0,N clamp,10A!");
            Assert.Equal("N clamp", s.ClampsN.Name);
            Assert.Equal("Flex", s.Clamps.Name);

            // One digit per field, in the order asserted: sync channel, wiring, current range,
            // voltage range, frequency.
            Answer("ConnectionSetupQuery", "CO11221");
            Assert.Equal(QuantityType.Current, s.Connection.SyncChannel);
            Assert.Equal(PhaseWiring.FourWire, s.Connection.PhaseWiring);
            Assert.Equal(2, s.Connection.CurrentPercentRange);
            Assert.Equal(2, s.Connection.VoltageRange);
            Assert.Equal(1, s.Connection.SystemFrequency);

            // Voltage range 2 gives the nominal voltage two decimals.
            Answer("EventSetupQuery", "VE23000,100,100,050,0");
            // 23000 with two decimals is 230.00. 100 is 10.0 and 050 is 5.0 percent, and the last
            // 0 turns the events off.
            Assert.Equal(230f, s.Events.NominalVoltage);
            Assert.Equal(10f, s.Events.SwellPercent);
            Assert.Equal(5f, s.Events.IntPercent);
            Assert.False(s.Events.GlobalEnable);

            // Value 0001 allows clearing the alarm list only.
            Answer("ClearMemoryQuery", "CL0001");
            Assert.True(s.General.CanClearAlarmList);
            Assert.False(s.General.CanClearRecordList);

            // 03167 with one decimal is 316.7. A second frequency of 00000 reads as disabled.
            Answer("SignalingSetupQuery", "SI03167,00000");
            Assert.Equal(316.7f, s.Signaling.Freq1);
            Assert.False(s.Signaling.Freq2Enabled);

            Answer("VoltageSetupQuery", "VT0064");
            // 0064 in hex is 100.
            Assert.Equal(100, s.Voltage.VT);
        }

        [Fact]
        public void RecorderQueriesFillTheRecordersFromTheirAnswers()
        {
            RecordersData r = _data.Recorders;

            Answer("RecordStatusQuery", "RS02,0010");
            Assert.Equal(RecorderType.Inrush, r.CurrentRecorder);
            Assert.Equal(RecorderStatus.Recording, r.RecorderStatus);
            // The record number 0010 is hex, giving 16. Type 02 reads as the inrush recorder.
            Assert.Equal(16, r.LastRecordNumber);

            // The test reads the first harmonic block, O0240, as odd orders up to 40 for voltage
            // harmonics, and the third, A0150, as all orders for voltage interharmonics. Hex
            // 5F5E1000 is the Unix start time 1600000000, and 00B3 is the 179 channels.
            Answer("GeneralRecorderQuery", "RE1,0,07,1,0:111122:O0240,N0115,A0150,O0225,5F5E1000,00000870,00B3,00094ED0");
            Assert.Equal(1, r.General.RecordType);
            Assert.True(r.General.Items.Events);
            Assert.False(r.General.Items.Alarms);
            Assert.True(r.General.Items.InterHarmonics);
            Assert.True(r.General.Items.OnlyVoltageHarmonics);
            Assert.Equal(HarmonicRangeType.Odd, r.General.VoltageHarmonics.RangeType);
            Assert.Equal(40, r.General.VoltageHarmonics.To);
            Assert.Equal(HarmonicRangeType.All, r.General.VoltageIHarmonics.RangeType);
            Assert.Equal(1600000000u, r.General.StartTimeUnix);
            Assert.Equal(15, r.General.DurationDays);
            Assert.Equal(179, r.General.NumberOfChannels);

            // 17 is the hex channel flags, and 01 sets only the U1 trigger. 0250 is 25.0 %, 000F
            // is 15, and hex 00002000 is 8192.
            Answer("InrushRecorderQuery", "IN1,0,17,0250,1,01,000F,000A,00002000");
            Assert.Equal(0x17, r.Inrush.RecordedChannels.Flags);
            Assert.True(r.Inrush.TriggerChannels.U1);
            Assert.False(r.Inrush.TriggerChannels.U2);
            Assert.Equal(25f, r.Inrush.TriggerLevelPercent);
            Assert.Equal(15, r.Inrush.BufferLengthIp);
            Assert.Equal(8192, r.Inrush.MaxBufferLength);

            // 02300 is 230.0, 0064 in hex is 100, and 2000 in hex is the maximum buffer length.
            Answer("TransientRecorderQuery", "TR1,0,02300,0064,000A,2000");
            Assert.Equal(230f, r.Transient.TriggerValueDV);
            Assert.Equal(100, r.Transient.StoreBufferLen);
            Assert.Equal(0x2000, r.Transient.MaxBufferLength);

            // Flags 90 include the N current and give two channels. 0400 in hex is 1024.
            Answer("WaveformRecorderQuery", "WF90,1,0,0400,0100,2000");
            Assert.True(r.Waveform.RecordedChannels.IN);
            Assert.Equal(2, r.Waveform.RecordedChannels.NumberOfChannels);
            Assert.Equal(1024, r.Waveform.StoreBufferLen);
        }

        [Fact]
        public void TheRunningGeneralRecorderReadsAsGeneral()
        {
            // Type 01 reads as the general recorder.
            Answer("RecordStatusQuery", "RS01,0002");
            Assert.Equal(RecorderType.General, _data.Recorders.CurrentRecorder);
            Assert.Equal(RecorderStatus.Recording, _data.Recorders.RecorderStatus);
        }

        [Fact]
        public void UpdateProtocolsFormatTheSettingsAsCommands()
        {
            SettingsData s = _data.Settings;
            s.Alarms.Status = 1;
            s.Connection.PhaseWiring = PhaseWiring.FourWire;
            s.Connection.SyncChannel = QuantityType.Current;
            s.Connection.CurrentPercentRange = 2;
            s.Connection.VoltageRange = 0;
            s.Connection.SystemFrequency = 1;
            s.Clamps.AddSupportedRanges(new[] { "30A", "300A", "3000A" });
            s.Clamps.SelectedFlexRange = 2;
            s.Events.NominalVoltage = 230;
            s.Events.SwellPercent = 10;
            s.Events.DipPercent = 10;
            s.Events.IntPercent = 5;
            s.Signaling.Freq1 = 316.7f;
            s.General.DoClearEventList = true;

            Assert.Equal("AL0001", Update("AlarmSetupUpdate").GetCommand());
            // The same digit order as the connection reply: voltage range 0 gives the 0 in fourth
            // place.
            Assert.Equal("CO11201", Update("ConnectionSetupUpdate").GetCommand());
            // The clamp update carries only the selected flex range, 2.
            Assert.Equal("CT0002", Update("ClampSetupUpdate").GetCommand());
            Assert.Equal("CN0000", Update("ClampNSetupUpdate").GetCommand());
            // With voltage range 0 the nominal voltage takes one decimal, 230.0 written as 02300,
            // against two decimals at range 2.
            Assert.Equal("VE02300,100,100,050,1", Update("EventSetupUpdate").GetCommand());
            Assert.Equal("SI03167,00000", Update("SignalingSetupUpdate").GetCommand());
            // The clear-memory query is found among the update protocols and keeps its query form.
            // The clear-memory protocol proper carries the event-list flag that was set.
            Assert.Equal("CL????", Update("ClearMemoryQuery").GetCommand());
            Assert.Equal("CL0010", _package.GetClearMemoryProtocols().Single().GetCommand());

            RecordersData r = _data.Recorders;
            r.General.Items.InterHarmonics = true;
            r.General.VoltageHarmonics.RangeType = HarmonicRangeType.Odd;
            r.General.VoltageHarmonics.To = 40;
            // The update follows the query's layout, with the odd orders up to 40 and the
            // interharmonics flag set in the item digits.
            Assert.Equal("RE0,0,07,1,0:111111:O0140,A0115,N0000,N0000,00000000,00000870,00B3,00094ED0",
                Update("GeneralRecorderUpdate").GetCommand());

            r.Inrush.RecordedChannels.Flags = 0x17;
            Assert.Equal("IN0,0,17,0250,1,07,000F,000A", Update("InrushRecorderUpdate").GetCommand());
            // The read-only maximum is cut off the update command.
            r.Transient.MaxBufferLength = 0x2000;
            Assert.Equal("TR0,0,00500,000A,0003", Update("TransientRecorderUpdate").GetCommand());
        }

        [Fact]
        public void RepliesAreCheckedBeforeTheyAreParsed()
        {
            IRemoteProtocol connection = Update("ConnectionSetupUpdate");
            // "CO1" is too short to judge. A wrong prefix is a parse failure, not missing data.
            Assert.Equal(ResultType.NotEnoughData, connection.GetParserResult("CO1").Type);
            Assert.Equal(ResultType.FailedParsingResponse, connection.GetParserResult("XX11201").Type);

            // The error layout carries the instrument's code in hex; each bit names a rejected field.
            IParserResult error = connection.GetParserResult("CO:err0006");
            Assert.True(error.IsError);
            Assert.Equal(ResultType.SpecificError, error.Type);
            // The code 0006 is hex, giving 6: bits 1 and 2 are set, so two fields were rejected.
            Assert.Equal(6, error.Code);

            // A reply starting with a line break and then "B:" reads as the instrument being busy.
            Assert.Equal(ResultType.InstrumentBusy,
                _package.GetRecorderStatusProtocols().Single().GetParserResult("\r\nB:00 00 00  0000").Type);

            // G is no hex digit. The exception names the field's prefix and the whole reply, and
            // keeps the underlying error as its inner exception.
            var ex = Assert.Throws<StringParserException>(() => Query("VoltageSetupQuery").SetResponse("VT00G4"));
            Assert.Contains("VT", ex.Message);
            Assert.Contains("VT00G4", ex.Message);
            Assert.NotNull(ex.InnerException);
        }

        [Fact]
        public void ProtocolDifferenceListsTheChangedFieldsOfTwoCommands()
        {
            IRemoteProtocol signaling = Update("SignalingSetupUpdate");
            // The rule mirrors the signaling layout: two five-digit fixed-point fields with one
            // decimal each.
            var rule = new ParserRule<SignalingSetup>("Signaling", "SI{5},{5}",
                Map.Field("Freq1").FixedPoint(1),
                Map.Field("Freq2").FixedPoint(1));

            _data.Settings.Signaling.Freq1 = 316.7f;
            string before = signaling.GetCommand();
            _data.Settings.Signaling.Freq2 = 1060;
            string after = signaling.GetCommand();

            // Only Freq2 changed between the two commands. 1060 with one decimal is written 10600,
            // up from 00000, and ProtocolDifference ties the change to the protocol that sends it.
            ProtocolDifference dif = ProtocolDifference.From(signaling, rule.GetDifferentProperties(after, before)).Single();
            Assert.Same(signaling, dif.Protocol);
            Assert.Equal("Freq2", dif.PropertyName);
            Assert.Equal("00000", dif.PreviousString);
            Assert.Equal("10600", dif.NewString);
        }
    }
}
