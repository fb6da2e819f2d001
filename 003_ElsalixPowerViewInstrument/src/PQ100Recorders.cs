/*
 * Describes how the host talks to PQ92 instruments and, by inheritance, to PQ100, PQ110 and PQ120
 * ones: block size, length-field width per download command, supported features, system-record
 * rules and which parser to build. PQ100InstrumentProperties changes only partial-block download,
 * online snapshots, system-record handling, display numbering and the parser; every other answer
 * comes from PQ92InstrumentProperties.
 */
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    public class PQ92InstrumentProperties:InstrumentProperties
    {
        #region overrides

        /// <summary>
        /// 16384 for the whole family, since PQ100InstrumentProperties does not override it.
        /// </summary>
        public override uint BlockSize
        {
            get
            {
                return 16384;
            }
        }

        public override System.TypeCode RecordBlockDataLengthType
        {
            get
            {
                return System.TypeCode.UInt32;
            }
        }

        public override bool CanContainMultipleRecords
        {
            get
            {
                return true;
            }
        }

        public override System.TypeCode RecordDataLengthType
        {
            get
            {
                return System.TypeCode.UInt32;
            }
        }

        public override System.TypeCode RecordListDataLengthType
        {
            get
            {
                return System.TypeCode.UInt16;
            }
        }

        public override bool ReturnsCommandEcho
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsPartialBlockDownload
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsVoltageEventGroups
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsOnlineSnapshot
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsStopRequest
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsRemoteConfiguration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// List downloads map to RecordListDataLengthType (UInt16), whole records to
        /// RecordDataLengthType and single blocks to RecordBlockDataLengthType (both UInt32);
        /// because these go through the properties, a subclass overriding one of them changes this
        /// result too. Any other command gives TypeCode.Empty.
        /// </summary>
        public override System.TypeCode GetLengthType(InstrumentCommand instrumentCommand)
        {
            switch (instrumentCommand)
            {
                case InstrumentCommand.DownloadRecordList:
                case InstrumentCommand.DownloadSingleRecordListEntry:
                    return RecordListDataLengthType;
                case InstrumentCommand.DownloadCompleteRecord:
                    return RecordDataLengthType;
                case InstrumentCommand.DownloadSingleRecordBlock:
                    return RecordBlockDataLengthType;
                default:
                    return System.TypeCode.Empty;
            }
        }


        public override ushort GetCommandCode(InstrumentCommand instrumentCommand)
        {
            return ParserConstants.GetCommandCode(instrumentCommand);
        }

        public override bool IsRecordSystem(IntermediateData recordEntry)
        {
            /*PQ92 doesn't have system records*/
            return false;
        }

        public override bool IsRecordSystemValid(IntermediateData recordEntry)
        {
            /*PQ92 doesn't have system records*/
            return false;
        }

        /// <summary>
        /// Entry numbers are zero-based, so entry 0 shows as "1".
        /// </summary>
        public override string GetDisplayRecordEntryNumber(IntermediateData recordEntry)
        {
            return (recordEntry.EntryNumber + 1).ToString();
        }
        #endregion 
        #region helpers
        /// <summary>
        /// Each properties class builds its own parser type and passes itself in along with the
        /// port.
        /// </summary>
        internal override IParser GetParser(Connections.PortWrapper portWrapper)
        {
            return new PQ92Parser(this, portWrapper);
        }
        #endregion
    }

    /*PQ100, PQ110, PQ120 - same*/
    public class PQ100InstrumentProperties:PQ92InstrumentProperties
    {
        public override bool SupportsPartialBlockDownload
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsOnlineSnapshot
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Entries 0 to 6 count as system records, decided by entry number alone.
        /// </summary>
        public override bool IsRecordSystem(IntermediateData recordEntry)
        {
            return recordEntry.EntryNumber < 7;
        }

        /// <summary>
        /// Entries 3 to 6 are therefore system records that are not system valid.
        /// </summary>
        public override bool IsRecordSystemValid(IntermediateData recordEntry)
        {
            //first three records are system valid
            return recordEntry.EntryNumber < 3;
        }

        /// <summary>
        /// Numbering starts after the seven system entries: entry 7 shows as "1", and a system
        /// entry such as 0 would show as "-6".
        /// </summary>
        public override string GetDisplayRecordEntryNumber(IntermediateData recordEntry)
        {
            return (recordEntry.EntryNumber - 6).ToString();
        }

        internal override IParser GetParser(Connections.PortWrapper portWrapper)
        {
            return new PQ100Parser(this, portWrapper);
        }
    }
}
