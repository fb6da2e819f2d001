/*
 * Holds the bit masks, codes, field lengths and lookup tables used to decode PQ100, PQ110 and
 * PQ120 instrument data. Most ushort and uint values are either a mask or a code that sits inside
 * a mask, so a raw word is ANDed with the mask and the result compared with the matching codes.
 * The nested PQ100LookupTables class hands out three 32-entry arrays, indexed by a quantity code,
 * through one shared IQuantityLookupTables instance.
 */
using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class PQ100Constants
    {
        #region PQ100/PQ110/PQ120
        #region VE events
        // Format of user variable registers
        public const ushort VE_TYPE_MASK = 0xF080;             // bits 15..12, Upper nibble identifies table type
        /// <summary>
        /// VE_TYPE_MASK (0xF080) keeps bits 15..12 plus bit 7, so the table type and the
        /// VE_TYPE_INFO flag survive together. Example: 0x2003 &amp; 0xF080 = 0x2000 (VE_TYPE_DIP)
        /// and 0x2003 &amp; 0x007F = 0x0003 (VE_INFO_ENABLE).
        /// </summary>
        public const ushort VE_TYPE_INFO = 0x0080;             // flag used in file parser
        /// <summary>
        /// The four type codes each set a different single bit of the upper nibble.
        /// </summary>
        public const ushort VE_TYPE_VEGR = 0x1000;              // valid for version 1.2
        public const ushort VE_TYPE_DIP = 0x2000;              //id.
        public const ushort VE_TYPE_INT = 0x4000;               //id.
        public const ushort VE_TYPE_SWELL = 0x8000;               //id.
        /// <summary>
        /// Seven bits allow info codes 0x00 to 0x7F; the codes below use 0x00 to 0x10 and 0x1A.
        /// </summary>
        public const ushort VE_INFO_MASK = 0x007f;        // bits 6..0    Lower nible contains the data
        public const ushort VE_INFO_FREE = 0x0000;        // bits 2..0
        public const ushort VE_INFO_TURNON = 0x0001;      //id.
        public const ushort VE_INFO_TURNOFF = 0x0002;     //id.
        public const ushort VE_INFO_ENABLE = 0x0003;      //id.
        public const ushort VE_INFO_DISABLE = 0x0004;     //id.
        public const ushort VE_INFO_LAST = 0x0005;      //id.
        public const ushort VE_INFO_MISSED = 0x0006;      //id.
        public const ushort VE_INFO_ERRFLAG = 0x0007;      //id.
        public const ushort VE_INFO_LIM_REF = 0x0008;      //id.
        public const ushort VE_INFO_LIM_DIP = 0x0009;      //id.
        public const ushort VE_INFO_LIM_INT = 0x000A;      //id.
        public const ushort VE_INFO_LIM_SWL = 0x000B;      //id.
        public const ushort VE_INFO_RESET = 0x000C;      //id.
        public const ushort VE_INFO_TIME = 0x000D;      //id.
        public const ushort VE_INFO_TOTINT = 0x000E;      //id.
        public const ushort VE_INFO_TOTDIP = 0x000F;      //id.
        public const ushort VE_INFO_TOTSWL = 0x0010;      //id.
        public const ushort VE_INFO_TOTVEGR = 0x001A;      //id.        

        // Format of alarm table
        public const ushort ALARM_INFO_FREE = 0x0000;        // bits 2..0
        /// <summary>
        /// Alarm codes sharing a name with a VE_INFO code carry the same value, for example RESET
        /// 0x000C and TIME 0x000D in both sets.
        /// </summary>
        public const ushort ALARM_INFO_TURNON = 0x0001;      //id.
        public const ushort ALARM_INFO_TURNOFF = 0x0002;     //id.
        public const ushort ALARM_INFO_ENABLE = 0x0003;      //id.
        public const ushort ALARM_INFO_DISABLE = 0x0004;     //id.
        public const ushort ALARM_INFO_LAST = 0x0005;      //id.
        public const ushort ALARM_INFO_MISSED = 0x0006;      //id.
        public const ushort ALARM_INFO_ERRFLAG = 0x0007;      //id.
        public const ushort ALARM_INFO_RESET = 0x000C;      //id.
        public const ushort ALARM_INFO_TIME = 0x000D;      //id.
        #endregion

        #region record header
        /// <summary>
        /// RECTYPE_MASK keeps bits 14..8 and leaves out bit 15, which RECTYPE_VEVENT uses, so the
        /// base type reads the same with or without that bit: 0x8111 &amp; 0x7F00 = 0x0100
        /// (RECTYPE_IP), 0x8551 gives 0x0500 (RECTYPE_RECORD), 0x8364 gives 0x0300 (RECTYPE_PQ).
        /// </summary>
        public const ushort RECTYPE_MASK = 0x7F00;
        public const ushort RECTYPE_IP = 0x0100;
        public const ushort RECTYPE_WAVE = 0x0200;
        public const ushort RECTYPE_PQ = 0x0300;
        public const ushort RECTYPE_RECORD = 0x0500;
        public const ushort RECTYPE_TRANS = 0x1000;
        public const ushort RECTYPE_VE_TAB = 0x2000;
        public const ushort RECTYPE_ALARM_TAB = 0x4000;
        public const ushort RECTYPE_FREE = 0x7FFF;
        public const ushort RECTYPE_VEVENT = 0x8000;

        // Info bits
        public const ushort REC_IP_EXT_MASK = 0x010F;   // extended IP
        /// <summary>
        /// REC_IP_EXT_MASK keeps bit 8 and the low nibble, which maps the longer record types onto
        /// the IP codes: 0x8133 &amp; 0x010F = 0x0103 (RECTYPE_IP_EXT), 0x8111 gives 0x0101
        /// (RECTYPE_IP_STD), 0x8364 gives 0x0104 (RECTYPE_IP_PQ), 0x0550 gives 0x0100
        /// (RECTYPE_IP_SMP). RECTYPE_RTCSYNCMASK tests bit 0 alone.
        /// </summary>
        public const ushort RECTYPE_RTCSYNCMASK = 0x0001;

        // record type IP
        public const ushort REC_IP_LOGINT_MASK = 0x00F0;

        /// <summary>
        /// REC_IP_LOGINT_MASK takes bits 7..4: 0x8111, 0x8121 and 0x8133 give 0x10, 0x20 and 0x30.
        /// </summary>
        public const ushort RECTYPE_IP_SMP = 0x0100;
        public const ushort RECTYPE_IP_STD = 0x0101;
        public const ushort RECTYPE_IP_EXT = 0x0103;
        public const ushort RECTYPE_IP_PQ = 0x0104;

        public const ushort RECTYPE_LOG_VCF = 0x8111;
        public const ushort RECTYPE_LOG_POW = 0x8121;
        public const ushort RECTYPE_LOG_HARM = 0x8133;

        public const ushort RECTYPE_REC_SMP = 0x0550;
        public const ushort RECTYPE_REC_STD = 0x8551;
        public const ushort RECTYPE_REC_EXT = 0x8553;

        public const ushort RECTYPE_INRUSH = 0x0140;
        public const ushort RECTYPE_LOG_PQ = 0x8364;
        public const ushort RECTYPE_DAY_LOG = 0x8452;

        // record type WAVE
        public const ushort RECTYPE_WAVE_MASK = 0x00F0;
        /// <summary>
        /// RECTYPE_WAVE_MASK uses the same bits 7..4, and the wave VCF, POW and HARM codes carry
        /// there the same 0x10, 0x20 and 0x30 as LOG_VCF, LOG_POW and LOG_HARM; every wave code
        /// masked with RECTYPE_MASK gives RECTYPE_WAVE.
        /// </summary>
        public const ushort RECTYPE_WAVE_TRIG = 0x0200;
        public const ushort RECTYPE_WAVE_VCF = 0x0210;
        public const ushort RECTYPE_WAVE_POW = 0x0220;
        public const ushort RECTYPE_WAVE_HARM = 0x0230;
        public const ushort RECTYPE_WAVE_VECT = 0x0240;

        // record STOP CAUSE
        public const ushort RECSTOP_COMPLETE = 0x8000;
        /// <summary>
        /// COMPLETE and RECOVERED occupy bits 15 and 14 while the causes below are single low bits,
        /// so one stop word can hold a status bit together with causes, each tested by AND;
        /// RECSTOP_UNKNOWN is zero, meaning no cause bit is set.
        /// </summary>
        public const ushort RECSTOP_RECOVERED = 0x4000;
        public const ushort RECSTOP_UNKNOWN = 0;	// INTERWRITE EXPERIMENT
        public const ushort RECSTOP_PROGRAM = 1;
        public const ushort RECSTOP_MANUAL = 2;
        public const ushort RECSTOP_MEMORY = 4;
        public const ushort RECSTOP_BATTERY = 8;
        public const ushort RECSTOP_MEMREC = 16;	//! Not writen, but used in file format as start flag
        public const ushort RECSTOP_MEMERR = 32;
        #endregion

        public const ushort FIRM_DATA_LEN = 16;
        public const ushort SERIAL_NO_LEN = 10;
        public const ushort INST_NAME_LEN = 10;
        public const ushort USER_DATA_LEN = 18;
        public const ushort PROD_DATE_LEN = 6;

        // calcaction table length
        public const ushort MAX_FREQ10s_TAB = 60;

        #region Flag masks
        // Error flag masks
        public const uint FLAG_U1_OF = 0x00000001;
        /// <summary>
        /// The error flags take one bit each from bit 0 to bit 15, three consecutive bits per group
        /// for phases 1 to 3, so several can be set at once: 0x00000041 means U1 overflow together
        /// with U1 dip.
        /// </summary>
        public const uint FLAG_U2_OF = 0x00000002;
        public const uint FLAG_U3_OF = 0x00000004;
        public const uint FLAG_I1_OF = 0x00000008;
        public const uint FLAG_I2_OF = 0x00000010;
        public const uint FLAG_I3_OF = 0x00000020;
        public const uint FLAG_U1_DIP = 0x00000040;
        public const uint FLAG_U2_DIP = 0x00000080;
        public const uint FLAG_U3_DIP = 0x00000100;
        public const uint FLAG_U1_SWELL = 0x00000200;
        public const uint FLAG_U2_SWELL = 0x00000400;
        public const uint FLAG_U3_SWELL = 0x00000800;
        public const uint FLAG_UN_OF = 0x00001000;
        public const uint FLAG_IN_OF = 0x00002000;
        public const uint FLAG_FREQ_DEV = 0x00004000;
        public const uint FLAG_FREQ_FAIL = 0x00008000;

        #region control flag masks
        /// <summary>
        /// CONTROL_RANGEI (0x000F) and CONTROL_CLAMPSELECT (0x001F) overlap in bits 3..0, so the
        /// same low bits are read as either a range code or a clamp code; five clamp bits give
        /// 0..31, which covers the CLAMP_ codes 0..25.
        /// </summary>
        public const ushort CONTROL_RANGEI = 0x000F; // Range code for industrial ranges
        /// <summary>
        /// Bits 8..7 choose among CONTROL_mA (0x0080), CONTROL_A (neither bit) and CONTROL_hA
        /// (0x0100); since CONTROL_A is zero, the masked value has to be compared with these flags
        /// rather than tested bit by bit.
        /// </summary>
        public const ushort CONTROL_STEPPRIM = 0x0180; // Range code for STEP clamps (primary
        // selection (A1099 type)
        public const ushort CONTROL_mA = 0x0080; // Flag for mA
        public const ushort CONTROL_A = 0x0000; // Flag for A
        public const ushort CONTROL_hA = 0x0100;  // Flag for hA
        public const ushort CONTROL_SECONDARY = 0x0060; // Secondary selection (STEP (A1099...)
        // only)
        public const ushort CONTROL_SEC_1A = 0x0000; // secondary 1A
        /// <summary>
        /// CONTROL_SECONDARY spans bits 6..5, but only the values 0x0000 and 0x0020 have codes
        /// here.
        /// </summary>
        public const ushort CONTROL_SEC_5A = 0x0020; // secondary 5A
        public const ushort CONTROL_CLAMPSELECT = 0x001F;		//! clamp selection mask
        public const ushort CONTROL_CLAMPTYPE = 0x0200;		//! clamp type bit
        /// <summary>
        /// CLAMPTYPE1 is the clear state and CLAMPTYPE2 the set state of bit 9.
        /// </summary>
        public const ushort CONTROL_CLAMPTYPE1 = 0x0000;
        public const ushort CONTROL_CLAMPTYPE2 = 0x0200;
        public const ushort CONTROL_CLAMPFLEX = 0x0400;		//! flex clamp flag
        public const ushort CONTROL_FIX100PERC = 0x0800;		//! fix the 100 percent calibration (no setup)
        #region phase per channel
        /// <summary>
        /// The wire count sits in bits 15..12; masking and shifting right by 12 yields 0 to 15.
        /// </summary>
        public const ushort CONTROL_WIRES_NO = 0xF000;	    // number of wires
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Clamp codes run from 0 to 25 with no gaps.
        /// </summary>
        public const ushort CLAMP_NONE = 0;
        public const ushort CLAMP_FLEX = 1;
        public const ushort CLAMP_CUSTOM = 2;
        //! \ingroup	ClampTypes
        public const ushort CLAMP_A1033 = 3;
        public const ushort CLAMP_A1069 = 4;
        public const ushort CLAMP_A1122 = 5;
        public const ushort CLAMP_A1037 = 6;
        public const ushort CLAMP_A1120_3000 = 7;
        public const ushort CLAMP_A1120_300 = 8;
        public const ushort CLAMP_A1120_30 = 9;
        public const ushort CLAMP_A1099_3000 = 10;
        public const ushort CLAMP_A1099_300 = 11;
        public const ushort CLAMP_A1099_30 = 12;
        public const ushort CLAMP_A1179_2000 = 13;
        public const ushort CLAMP_A1179_200 = 14;
        public const ushort CLAMP_A1179_20 = 15;
        public const ushort CLAMP_A1257_3000 = 16;
        public const ushort CLAMP_A1257_300 = 17;
        public const ushort CLAMP_A1257_30 = 18;
        public const ushort CLAMP_A1287_3000 = 19;
        public const ushort CLAMP_A1287_300 = 20;
        public const ushort CLAMP_A1287_30 = 21;
        public const ushort CLAMP_P50_1000 = 22;
        public const ushort CLAMP_P50_300 = 23;
        public const ushort CLAMP_P50_30 = 24;
        public const ushort CLAMP_P50_5 = 25;

        public const int FlashSize = 8650752;

        #region WfTrigger
        /// <summary>
        /// Trigger sources are sequential codes 0 to 2, not bit flags, so they are compared for
        /// equality.
        /// </summary>
        public const ushort WfTriggerManual = 0;
        public const ushort WfTriggerEvents = 1;
        public const ushort WfTriggerAlarms = 2;
        #endregion 
        
        #endregion 
        /// <summary>
        /// One static instance is shared, and QuantityLookupTables returns that same object on
        /// every call.
        /// </summary>
        private static IQuantityLookupTables _lookupTables = new PQ100LookupTables();

        public static IQuantityLookupTables QuantityLookupTables { get { return _lookupTables; } }

        public class PQ100LookupTables : IQuantityLookupTables
        {
            /// <summary>
            /// The properties hand out the static arrays themselves; readonly only stops the fields
            /// being reassigned, so a caller writing into an element changes it for every user.
            /// </summary>
            public QuantityType[] Totals { get { return TotalsQuantityLookupTable; } }

            public QuantityType[] PhaseQuantity { get { return PhaseQuantityLookupTable; } }

            public PhaseType[] PhaseType { get { return PhaseTypeLookupTable; } }
        }

        #region private lookup arrays
        /// <summary>
        /// 32 entries indexed 0x00..0x1F as marked; an index of 32 or more throws
        /// IndexOutOfRangeException. Entries 0x10..0x13 repeat, as energies, the Active, Apparent,
        /// Reactive, Apparent order of the powers at 0x4..0x7, and 0x14..0x17 and 0x18..0x1B repeat
        /// it as positive and negative energies.
        /// </summary>
        protected static readonly QuantityType[] TotalsQuantityLookupTable =
        {
            /***0***/  QuantityType.Frequency,
            /***1***/  QuantityType.Voltage,
            /***2***/  QuantityType.Current,
            /***3***/  QuantityType.ZeroCurrent,
            /***4***/  QuantityType.ActivePower,
            /***5***/  QuantityType.ApparentPower,
            /***6***/  QuantityType.ReactivePower,
            /***7***/  QuantityType.ApparentPower,
            /***8***/  QuantityType.PowerFactor,
            /***9***/  QuantityType.VoltageRelatedCustomQuantity,
            /***A***/  QuantityType.VoltageRelatedCustomQuantity,
            /***B***/  QuantityType.VoltageRelatedCustomQuantity,
            /***C***/  QuantityType.CurrentRelatedCustomQuantity,
            /***D***/  QuantityType.CurrentRelatedCustomQuantity,
            /***E***/  QuantityType.CurrentRelatedCustomQuantity,
            /***F***/  QuantityType.CurrentRelatedCustomQuantity,
            /***10***/ QuantityType.ActiveEnergy,
            /***11***/ QuantityType.ApparentEnergy,
            /***12***/ QuantityType.ReactiveEnergy,
            /***13***/ QuantityType.ApparentEnergy,
            /***14***/ QuantityType.ActiveEnergyPositive,
            /***15***/ QuantityType.ApparentEnergyPositive,
            /***16***/ QuantityType.ReactiveEnergyInductivePositive,
            /***17***/ QuantityType.ApparentEnergyPositive,
            /***18***/ QuantityType.ActiveEnergyNegative,
            /***19***/ QuantityType.ApparentEnergyNegative,
            /***1A***/ QuantityType.ReactiveEnergyInductiveNegative,
            /***1B***/ QuantityType.ApparentEnergyNegative,
            /***1C***/ QuantityType.VoltageRelatedCustomQuantity,
            /***1D***/ QuantityType.CurrentRelatedCustomQuantity,
            /***1E***/ QuantityType.VoltageRelatedCustomQuantity,
            /***1F***/ QuantityType.CurrentRelatedCustomQuantity
		};

        /// <summary>
        /// Also 32 entries; entries 16 to 31 match the totals table exactly, while the first 16
        /// list voltage, current and active power three times each, then apparent, reactive,
        /// apparent power, two more voltages and the two THD quantities.
        /// </summary>
        protected static readonly QuantityType[] PhaseQuantityLookupTable =
        {
            QuantityType.Voltage,
            QuantityType.Voltage,
            QuantityType.Voltage,
            QuantityType.Current,
            QuantityType.Current,
            QuantityType.Current,
            QuantityType.ActivePower,
            QuantityType.ActivePower,
            QuantityType.ActivePower,
            QuantityType.ApparentPower,
            QuantityType.ReactivePower,
            QuantityType.ApparentPower,
            QuantityType.Voltage,
            QuantityType.Voltage,
            QuantityType.VoltageTHD,
            QuantityType.CurrentTHD,
            QuantityType.ActiveEnergy,
            QuantityType.ApparentEnergy,
            QuantityType.ReactiveEnergy,
            QuantityType.ApparentEnergy,
            QuantityType.ActiveEnergyPositive,
            QuantityType.ApparentEnergyPositive,
            QuantityType.ReactiveEnergyInductivePositive,
            QuantityType.ApparentEnergyPositive,
            QuantityType.ActiveEnergyNegative,
            QuantityType.ApparentEnergyNegative,
            QuantityType.ReactiveEnergyInductiveNegative,
            QuantityType.ApparentEnergyNegative,
            QuantityType.VoltageRelatedCustomQuantity,
            QuantityType.CurrentRelatedCustomQuantity,
            QuantityType.VoltageRelatedCustomQuantity,
            QuantityType.CurrentRelatedCustomQuantity,
        };

        /// <summary>
        /// 32 entries; only indices 1, 4 and 7 are Totals and every other index is Line.
        /// </summary>
        protected static readonly PhaseType[] PhaseTypeLookupTable =
        {
            /***0***/  PhaseType.Line,
            /***1***/  PhaseType.Totals,
            /***2***/  PhaseType.Line,
            /***3***/  PhaseType.Line,
            /***4***/  PhaseType.Totals,
            /***5***/  PhaseType.Line,
            /***6***/  PhaseType.Line,
            /***7***/  PhaseType.Totals,
            /***8***/  PhaseType.Line,
            /***9***/  PhaseType.Line,
            /***A***/  PhaseType.Line,
            /***B***/  PhaseType.Line,
            /***C***/  PhaseType.Line,
            /***D***/  PhaseType.Line,
            /***E***/  PhaseType.Line,
            /***F***/  PhaseType.Line,
            /***10***/ PhaseType.Line,
            /***11***/ PhaseType.Line,
            /***12***/ PhaseType.Line,
            /***13***/ PhaseType.Line,
            /***14***/ PhaseType.Line,
            /***15***/ PhaseType.Line,
            /***16***/ PhaseType.Line,
            /***17***/ PhaseType.Line,
            /***18***/ PhaseType.Line,
            /***19***/ PhaseType.Line,
            /***1A***/ PhaseType.Line,
            /***1B***/ PhaseType.Line,
            /***1C***/ PhaseType.Line,
            /***1D***/ PhaseType.Line,
            /***1E***/ PhaseType.Line,
            /***1F***/ PhaseType.Line
		};
        #endregion
    }
}
