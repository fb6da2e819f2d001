using System;
using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.Instrument
{
    public class ParserConstants
    {
        /// <summary>
        /// The two download-record variants (whole record, single block) share one command code, so
        /// the instrument cannot tell them apart by code; the parser state has to.
        /// </summary>
        public static ushort GetCommandCode(InstrumentCommand commandType)
        {
            InstrumentCommand parserT = commandType;
            switch (parserT)
            {
                case InstrumentCommand.GetInstrumentInfo:
                    // Each code is the two ASCII letters of the command, high byte first; for
                    // example, 'R' 0x52 and 'H' 0x48 give 0x5248.
                    return 0x5248; // COMM_READ_HEADER
                case InstrumentCommand.DownloadCompleteRecord:
                case InstrumentCommand.DownloadSingleRecordBlock:
                    return 0x444C; // COMM_DOWNLOAD_RECORD;
                case InstrumentCommand.DownloadRecordList:
                case InstrumentCommand.DownloadSingleRecordListEntry:
                    return 0x4445; // COMM_DOWNLOAD_ENTRY;
                case InstrumentCommand.TestSequence:
                    return 0x4458; // COMM_DOWNLOAD_TEST_SEQ;
                default:
                    throw new NotImplementedException("command code not implemented");
            }
        }

        #region cookies

        // Cookie definitions
        private const ushort COMM_DOWNLOAD_RECORD = 0x444C; // COMM_DOWNLOAD_RECORD 'DL' 
        private const ushort COMM_DOWNLOAD_ENTRY = 0x4445; // COMM_DOWNLOAD_ENTRYS 'DE' 
        private const ushort COMM_UPLOAD_RECORD = 0x554C; // COMM_UPLOAD_RECORD 'UL' 
        private const ushort COMM_UPLOAD_ENTRY = 0x5545; // COMM_UPLOAD_ENTRYS 'UE' 
        private const ushort COMM_READ_HEADER = 0x5248; // COMM_READ_HEADER 'RH' 
        private const ushort COMM_WRITE_HEADER = 0x5748; // COMM_WRITE_HEADER 'WH' 
        private const ushort COMM_HEADER_FIRM = 0x4644; // COMM_HEADER_FIRM 'FD' 
        private const ushort COMM_HEADER_SERIAL = 0x534E; // COMM_HEADER_SERIAL 'SN' 
        private const ushort COMM_HEADER_INSTRUMENT = 0x4944; // COMM_HEADER_INSTRUMENT 'ID' 
        private const ushort COMM_HEADER_FW = 0x4657; // COMM_HEADER_FW 'FW' 
        private const ushort COMM_HEADER_HW = 0x4857; // COMM_HEADER_HW 'HW' 
        private const ushort COMM_HEADER_USERDATA = 0x5544; // COMM_HEADER_USERDATA 'UD' 
        private const ushort COMM_HEADER_PRODDATE = 0x5444; // COMM_HEADER_PRODDATE 'TD' 
        private const ushort COMM_VERSION_FULL = 0x5646; // COMM_VERSION_FULL 'VF' 
        private const ushort COMM_VERSION_SIMPLE = 0x5653; // COMM_VERSION_SIMPLE 'VS'
        private const ushort COMM_DOWNLOAD_TEST_SEQ = 0x4458; // COMM_DOWNLOAD_TEST_SEQ 'DX' 


        /// <summary>
        /// Zero makes CookieHelper.Check skip the marker test entirely, so a block type returning
        /// it is parsed without any framing check.
        /// </summary>
        public const ushort NO_COOKIE = 0;

        /// <summary>
        /// Block markers expected at the start of the matching binary blocks; they are compared as
        /// big-endian words.
        /// </summary>
        public const ushort COOKIE_STARTREC = 0xDAD0;
        public const ushort COOKIE_ENDREC = 0xB1BA;
        public const ushort COOKIE_IPSTART = 0xDEAD;
        public const ushort COOKIE_EN50160START = 0xBEBA;
        public const ushort COOKIE_IPSTARTE = 0xBEEF;
        public const ushort COOKIE_VOLTEVENT = 0xCAFE;
        public const ushort COOKIE_WAVESTART = 0xCECA;
        public const ushort COOKIE_ENERGYINPOW = 0xA1FA;
        public const ushort COOKIE_ALARMEVENT = 0xB0B0;

        #endregion
    }
}
