/*
 * Protocols for starting, stopping and querying PQ110 recorders. StartProtocol is the base for
 * fixed commands: the command text is both what is sent and the whole pattern the reply is matched
 * against. Query protocols parse fixed-format replies into the recorder objects held in
 * RemoteData.Recorders. Each update subclass serializes its query rule from the current instance
 * and cuts off the trailing MaxBufferLength before sending. RecordStatusQueryProtocol checks each
 * reply for a busy report before normal parsing. The transient rule opts out of caching because
 * its decimal count follows the voltage range.
 */
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Recorders;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using Elsalix.PowerView.RemoteConfiguration.Parser;

using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.RemoteConfiguration.Rules
{
    /// <summary>
    /// Base for parameterless commands. Subclasses supply ActivateCommand and Instance, and may
    /// supply an error message mapping.
    /// </summary>
    public abstract class StartProtocol<T> : RemoteProtocol<T>
        where T : new()
    {
        public StartProtocol(Data.RemoteData data)
            : base(data) { }

        protected abstract string ActivateCommand { get; }

        public override string GetCommand()
        {
            return ActivateCommand;
        }

        /// <summary>
        /// The pattern is the command text with no placeholders, so a successful reply is one that
        /// echoes the command.
        /// </summary>
        protected override ParserRule<T> CreateRule()
        {
            return new ParserRule<T>(Name, ActivateCommand,
                Map.Spare(ActivateCommand)
            );
        }
    }
}

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
    /// <summary>
    /// Although it derives from StartProtocol, this sends RS0000, and the reply is matched against
    /// that same text.
    /// </summary>
    public class RecordersStopProtocol : StartProtocol<Data.RecordersData>
    {
        public RecordersStopProtocol(Data.RemoteData setup)
            : base(setup) { }

        protected override string ActivateCommand
        {
            get { return "RS0000"; }
        }

        protected override Data.RecordersData Instance
        {
            get { return RemoteData.Recorders; }
        }
    }

    /// <summary>
    /// Reads which recorder is active, from a two-character type code, and the last record number
    /// in hex, from an RS reply.
    /// </summary>
    internal class RecordStatusQueryProtocol : RemoteProtocol<Data.RecordersData>
    {
        /// <summary>
        /// Created on first use in GetParserResult and reused afterwards.
        /// </summary>
        private ParserRule<ErrorInfo> _busyErrorRule;

        BindingMap<string, Data.RecorderType> _recTypeMapping;

        public RecordStatusQueryProtocol(Data.RemoteData setup)
            : base(setup)
        {
            // Each code is a single bit, one per recorder type. 00 is not in the map because it is
            // handled separately as the waiting state.
            _recTypeMapping = BindingMap<string, Data.RecorderType>
                .From("01", "02", "04", "08")
                .To(Data.RecorderType.General, Data.RecorderType.Inrush, Data.RecorderType.Waveform, Data.RecorderType.Transient);
        }

        /// <summary>
        /// Order matters. An empty reply waits for more data, then the busy pattern is tried, and
        /// only a reply the busy rule does not match goes to the RS rule. A NotEnoughData result
        /// from the busy check also waits, so a reply is not read as status while it could still
        /// turn out to be a busy report.
        /// </summary>
        public override IParserResult GetParserResult(string response)
        {
            if (string.IsNullOrEmpty(response))
            {
                return ParserResult.NotEnoughData;
            }

            _busyErrorRule = _busyErrorRule ?? CreateBusyErrorRule();
            var match = _busyErrorRule.CheckMatching(response);
            if (match == MatchType.NotEnoughData)
            {
                return ParserResult.NotEnoughData;
            }
            if (match == MatchType.Match)
            {
                return new ParserResult(ResultType.InstrumentBusy);
            }
            return base.GetParserResult(response);
        }

        private ParserRule<ErrorInfo> CreateBusyErrorRule()
        {
            // The busy report starts with CR LF and "B:", followed by four groups filled by Spare
            // values and not bound to any field.
            return new ParserRule<ErrorInfo>("BusyError",
                "\r\nB:{2} {2} {2}  {4}",
                Map.Spare("00"),
                Map.Spare("00"),
                Map.Spare("00"),
                Map.Spare("0000")
                );
        }

        protected override ParserRule<Data.RecordersData> CreateRule()
        {
            return new ParserRule<Data.RecordersData>(Name,
                "RS{2},{4}",
                Map.Custom<Data.RecordersData>(GetCodeFromRecType, GetRecTypeFromCode),
                Map.Field("LastRecordNumber").Hex()
            );
        }

        /// <summary>
        /// A waiting state always serializes as 00, whatever CurrentRecorder holds. Otherwise the
        /// recorder type is mapped back to its code, for example Inrush to 02.
        /// </summary>
        private string GetCodeFromRecType(Data.RecordersData data)
        {
            if (data.RecorderStatus == Data.RecorderStatus.Waiting)
            {
                return "00";
            }
            return _recTypeMapping.ControlToData(data.CurrentRecorder);
        }

        /// <summary>
        /// 00 sets Waiting and leaves CurrentRecorder unchanged. Any other code selects the
        /// recorder and marks it Recording; for example, 04 gives Waveform.
        /// </summary>
        private void GetRecTypeFromCode(string s, Data.RecordersData data)
        {
            if (s == "00")
            {
                data.RecorderStatus = Data.RecorderStatus.Waiting;
                return;
            }
            data.CurrentRecorder = _recTypeMapping.DataToControl(s);
            data.RecorderStatus = Data.RecorderStatus.Recording;
        }

        protected override Data.RecordersData Instance
        {
            get { return RemoteData.Recorders; }
        }
    }

    /// <summary>
    /// Sends TS0000 through the StartProtocol echo pattern, bound to the shared recorders data.
    /// </summary>
    internal class TriggerSaveScopeProtocol : StartProtocol<RecordersData>
    {
        public TriggerSaveScopeProtocol(RemoteData setup)
            : base(setup) { }
        
        protected override string ActivateCommand
        {
            get { return "TS0000"; }
        }

        protected override RecordersData Instance
        {
            get { return RemoteData.Recorders; }
        }
    }

    public class WaveformRecorderStartProtocol : StartProtocol<WaveformRecorder>
    {
        public WaveformRecorderStartProtocol(Data.RemoteData data)
            : base(data) { }

        protected override string ActivateCommand
        {
            get { return "WA0000"; }
        }

        protected override WaveformRecorder Instance
        {
            get { return RemoteData.Recorders.Waveform; }
        }

        /// <summary>
        /// Only bit 1 of the error code is mapped to a message.
        /// </summary>
        protected override string GetErrorMessage(ErrorInfo info)
        {
            return FlagsToMessageMapper.Map(info.ErrorCode,
                Fmap.Get(1, Localization.GetString("RemConfErrorMemoryOrParams"))
                );
        }
    }

    public class WaveformRecorderQueryProtocol : RemoteProtocol<WaveformRecorder>
    {
        public WaveformRecorderQueryProtocol(Data.RemoteData data)
            : base(data) { }

        protected override ParserRule<WaveformRecorder> CreateRule()
        {
            // Nested rule that reads a hex byte into ChannelSelection.Flags; RecordedChannels is
            // parsed through it.
            var channels = new ParserRule<ChannelSelection>("ChannelSelection", "{2}",
                Map.Field("Flags").Hex<byte>());

            return new ParserRule<WaveformRecorder>(Name,
                "WF{2},{1},{1},{4},{4},{4}",
                Map.Field("RecordedChannels").Using(channels),
                Map.Field("Trigger"),
                Map.Field("TriggerMode"),
                Map.Field("StoreBufferLen").Hex(),
                Map.Field("PretriggerLen").Hex(),
                Map.Field("MaxBufferLength").Hex()
            );
        }

        protected override WaveformRecorder Instance
        {
            get { return RemoteData.Recorders.Waveform; }
        }
    }

    public class WaveformRecorderUpdateProtocol : WaveformRecorderQueryProtocol
    {
        public WaveformRecorderUpdateProtocol(RemoteData data)
            : base(data) { }

        public override string GetCommand()
        {
            // Drops the last comma and the MaxBufferLength after it, whatever its number of digits,
            // so the read-only maximum is not sent.
            var command = Rule.Serialize(Instance);
            return command.Substring(0, command.LastIndexOf(','));
        }
    }

    public class InrushRecorderStartProtocol : StartProtocol<InrushRecorder>
    {
        public InrushRecorderStartProtocol(RemoteData data)
            : base(data) { }

        protected override string ActivateCommand
        {
            get { return "IA0000"; }
        }

        protected override InrushRecorder Instance
        {
            get { return RemoteData.Recorders.Inrush; }
        }

        /// <summary>
        /// Bits 1, 2 and 4 each select a separate localized message.
        /// </summary>
        protected override string GetErrorMessage(ErrorInfo info)
        {
            return FlagsToMessageMapper.Map(info.ErrorCode,
                Fmap.Get(1, Localization.GetString("RemConfErrorRecordingInProgress")),
                Fmap.Get(2, Localization.GetString("RemConfErrorTriggerProblem")),
                Fmap.Get(4, Localization.GetString("RemConfErrorNumberOfRecords"))
                );
        }
    }

    public class InrushRecorderQueryProtocol : RemoteProtocol<InrushRecorder>
    {
        public InrushRecorderQueryProtocol(RemoteData data)
            : base(data) { }

        protected override ParserRule<InrushRecorder> CreateRule()
        {
            var channels = new ParserRule<ChannelSelection>("ChannelSelection", "{2}",
                    Map.Field("Flags").Hex<byte>());

            // The same channel rule decodes both RecordedChannels and TriggerChannels.
            // TriggerLevelPercent carries one decimal place.
            return new ParserRule<InrushRecorder>(Name,
                "IN{1},{1},{2},{4},{1},{2},{4},{4},{8}",
                Map.Field("IntervalTime"),
                Map.Field("TriggerMode"),
                Map.Field("RecordedChannels").Using(channels),
                Map.Field("TriggerLevelPercent").FixedPoint(1),
                Map.Field("TriggerDirection"),
                Map.Field("TriggerChannels").Using(channels),
                Map.Field("BufferLengthIp").Hex(),
                Map.Field("PretriggerLengthIp").Hex(),
                Map.Field("MaxBufferLength").Hex()
            );
        }

        protected override InrushRecorder Instance
        {
            get { return RemoteData.Recorders.Inrush; }
        }
    }

    public class InrushRecorderUpdateProtocol : InrushRecorderQueryProtocol
    {
        public InrushRecorderUpdateProtocol(RemoteData data)
            : base(data) { }

        /// <summary>
        /// Removes a fixed nine characters: the pattern ends in a comma and an eight-wide
        /// MaxBufferLength, so this holds only while that field serializes to exactly eight
        /// characters.
        /// </summary>
        public override string GetCommand()
        {
            var command = Rule.Serialize(Instance);
            return command.Substring(0, command.Length - 9);
        }
    }

    public class TransientRecorderStartProtocol : StartProtocol<TransientRecorder>
    {
        public TransientRecorderStartProtocol(RemoteData data)
            : base(data) { }

        protected override string ActivateCommand
        {
            get { return "TA0000"; }
        }

        protected override TransientRecorder Instance
        {
            get { return RemoteData.Recorders.Transient; }
        }

        /// <summary>
        /// Bit 1 reports a recording in progress and bit 2 a memory or parameter problem.
        /// </summary>
        protected override string GetErrorMessage(ErrorInfo info)
        {
            return FlagsToMessageMapper.Map(info.ErrorCode,
                Fmap.Get(1, Localization.GetString("RemConfErrorRecordingInProgress")),
                Fmap.Get(2, Localization.GetString("RemConfErrorMemoryOrParams"))
                );
        }
    }

    public class TransientRecorderQueryProtocol : RemoteProtocol<TransientRecorder>
    {
        public TransientRecorderQueryProtocol(RemoteData data)
            : base(data) { }

        protected override ParserRule<TransientRecorder> CreateRule()
        {
            // Two decimals only when VoltageRange is 2; every other value, including 0, gives one.
            var vRange = RemoteData.Settings.Connection.VoltageRange == 2 ? 2 : 1;
            return new ParserRule<TransientRecorder>(Name,
                "TR{1},{1},{5},{4},{4},{4}",
                Map.Field("TriggerSource"),
                Map.Field("TriggerMode"),
                // Volatile rule example!!! Number of decimals depends on the selected range!
                Map.Field("TriggerValueDV").FixedPoint(vRange),
                Map.Field("StoreBufferLen").Hex(),
                Map.Field("PretriggerLen").Hex(),
                Map.Field("MaxBufferLength").Hex()
            );
        }

        /// <summary>
        /// Returns false so the rule is not kept between uses, letting CreateRule read the
        /// VoltageRange in effect at that time.
        /// </summary>
        protected override bool ShouldCacheRule
        {
            get { return false; }
        }

        protected override TransientRecorder Instance
        {
            get { return RemoteData.Recorders.Transient; }
        }
    }

    /// <summary>
    /// Sends the TR layout without its final field, with the decimal count taken from the voltage
    /// range when the rule is built.
    /// </summary>
    public class TransientRecorderUpdateProtocol : TransientRecorderQueryProtocol
    {
        public TransientRecorderUpdateProtocol(RemoteData data)
            : base(data) { }
        
        public override string GetCommand()
        {
            var command = Rule.Serialize(Instance);
            // Removes the last comma and the MaxBufferLength after it, whatever its number of
            // digits, so only settable fields are sent.
            return command.Substring(0, command.LastIndexOf(','));
        }
    }

    /// <summary>
    /// Sends RA0000. Unlike the other start protocols, its error texts are fixed English strings,
    /// not localized ones.
    /// </summary>
    internal class GeneralRecorderStartProtocol : StartProtocol<Data.Recorders.GeneralRecorder>
    {
        public GeneralRecorderStartProtocol(Data.RemoteData setup)
            : base(setup) { }

        protected override string ActivateCommand
        {
            get { return "RA0000"; }
        }

        protected override Data.Recorders.GeneralRecorder Instance
        {
            get { return RemoteData.Recorders.General; }
        }

        /// <summary>
        /// Bits 1, 2 and 4 each map to their own message; a code of 6 sets the bits for memory full
        /// and invalid start time.
        /// </summary>
        protected override string GetErrorMessage(ErrorInfo info)
        {
            return FlagsToMessageMapper.Map(info.ErrorCode,
                Fmap.Get(1, "recording already in progress"),
                Fmap.Get(2, "memory full"),
                Fmap.Get(4, "invalid start time")
                );
        }
    }
}
