/*
 * Holds the PQ110 lookup tables and the bit masks of the 16-bit recording settings word. Each mask
 * is a single distinct bit, so flags combine with bitwise OR and are tested with AND.
 */
using Elsalix.PowerView.PQ;
using System;

namespace Elsalix.PowerView.Instrument
{
    internal class PQ110Constants : PQ100Constants
    {
        /// <summary>
        /// One shared PQ100LookupTables instance, returned by QuantityLookupTables to every PQ110
        /// record specification.
        /// </summary>
        private static IQuantityLookupTables _lookupTables = new PQ100LookupTables();

        /// <summary>
        /// Contains all PQ100 lookup tables which are needed to create channel definition.
        /// </summary>
        public static IQuantityLookupTables QuantityLookupTables
        {
            get { return _lookupTables; }
        }
        
        /// <summary>
        /// Values for instrument settings. Restricted to uint16
        /// </summary>

        public static readonly UInt16 REC_START_MAN_AUTO = 0x0001;
        public static readonly UInt16 REC_CIRC_FLASH = 0x0002;
        public static readonly UInt16 REC_FLASH_RECYCLED = 0x0004;
        public static readonly UInt16 REC_INC_VCF = 0x0010;
        public static readonly UInt16 REC_INC_PWR_ENG = 0x0020;
        public static readonly UInt16 REC_INC_FLICK = 0x0040;
        public static readonly UInt16 REC_INC_SYM = 0x0080;
        public static readonly UInt16 REC_INC_HARM = 0x0100;
        public static readonly UInt16 REC_INC_IHARM = 0x0200;
        public static readonly UInt16 REC_INC_SIG = 0x0400;
        public static readonly UInt16 REC_INC_VEVENT = 0x0800;
        public static readonly UInt16 REC_INC_ALARM = 0x1000;
        /// <summary>
        /// PQ110RecEntry tests this bit on its own to set OnlyVoltageHarmonicsIncludedInRecording;
        /// a settings word of 0x2100 sets it and 0x0100 does not.
        /// </summary>
        public static readonly UInt16 REC_INC_VIHARM = 0x2000;
        public static readonly UInt16 GPS_SYNCHRONIZED = 0x8000;
    }
}
