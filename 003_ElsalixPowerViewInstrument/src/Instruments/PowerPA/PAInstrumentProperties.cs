/*
 * Describes how replies from the PowerPA model are framed and coded for the connection layer: the
 * block size, a friendly name, which integer type carries the length field for each download, and
 * a set of capability flags. Callers only read the properties. GetLengthType chooses one of the
 * three length-type properties by command, and GetCommandCode passes the command straight to
 * ParserConstants.
 */
namespace Elsalix.PowerView.Instrument.Instruments.PowerPA {
    using System;
    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.Connections;
    using Elsalix.PowerView.PQ;


    /// <summary>
    /// Every property has a private setter, and no member of this class assigns one, so each keeps
    /// its default value: 0 for BlockSize, null for FriendlyName, false for the flags, and
    /// TypeCode.Empty for the length types.
    /// </summary>
    public class PAInstrumentProperties : IInstrumentProperties {
        #region IInstrumentProperties Members

        public uint BlockSize {
            get;
            private set;
        }

        public string FriendlyName {
            get;
            private set;
        }

        public TypeCode RecordBlockDataLengthType {
            get;
            private set;
        }

        public TypeCode RecordDataLengthType {
            get;
            private set;
        }

        public TypeCode RecordListDataLengthType {
            get;
            private set;
        }

        public Boolean ReturnsCommandEcho {
            get;
            private set;
        }

        public Boolean CanContainMultipleRecords {
            get;
            private set;
        }

        public bool SupportsPartialBlockDownload {
            get;
            private set;
        }

        public bool SupportsVoltageEventGroups {
            get;
            private set;
        }

        public bool SupportsOnlineSnapshot {
            get;
            private set;
        }

        public bool SupportsStopRequest {
            get;
            private set;
        }

        public bool SupportsRemoteConfiguration {
            get;
            private set;
        }

        /// <summary>
        /// The width of the length field depends on the download command, as for the other models;
        /// other commands return Empty.
        /// </summary>
        public TypeCode GetLengthType(InstrumentCommand instrumentCommand) {
            switch (instrumentCommand) {
                // Fetching a single list entry uses the same length width as fetching the whole
                // record list.
                case InstrumentCommand.DownloadRecordList:
                case InstrumentCommand.DownloadSingleRecordListEntry:
                    return RecordListDataLengthType;
                case InstrumentCommand.DownloadCompleteRecord:
                    return RecordDataLengthType;
                case InstrumentCommand.DownloadSingleRecordBlock:
                    return RecordBlockDataLengthType;
                default:
                    return TypeCode.Empty;
            }
        }

        /// <summary>
        /// Commands are coded from the table the other models share.
        /// </summary>
        public ushort GetCommandCode(InstrumentCommand instrumentCommand) {
            // This returns the shared code unchanged, so a change to ParserConstants changes the
            // codes sent for this model too.
            return ParserConstants.GetCommandCode(instrumentCommand);
        }
        #endregion

    }
}
