/*
 * Holds the numeric codes for the PQ92 instrument: bit masks and values for packed control,
 * record-type, event and stop-status words, clamp and hardware identifiers, channel numbers, and
 * fixed lengths and limits. Most words are decoded by AND-ing them with a ..._MASK constant and
 * comparing the result with the value constants that lie inside the same bits. Three parallel
 * 32-entry tables map one position to a quantity type for totals, a quantity type for phase
 * values, and a phase type. The tables are reachable only through the QuantityLookupTables
 * property, which returns a single instance created when the static fields are initialised.
 */
using System;
using Elsalix.PowerView.PQ;
namespace Elsalix.PowerView.Instrument
{
    class PQ92Constants
    {
        public const UInt16 CLAMP_NO = 17;

        /// <summary>
        /// Fields of the control word are bits 0-3 (CONTROL_RANGEI), the 0x0180 pair
        /// (CONTROL_STEPPRIM) with values CONTROL_mA, CONTROL_A and CONTROL_hA, the 0x0060 pair
        /// (CONTROL_SECONDARY) with CONTROL_SEC_1A and CONTROL_SEC_5A, single flags 0x0200, 0x0400
        /// and 0x0800, and the top four bits. A field is compared after masking, e.g. (ctrl &amp;
        /// CONTROL_STEPPRIM) == CONTROL_hA is true for 0x0100, and CONTROL_A needs both bits clear.
        /// </summary>
        public const UInt16 CONTROL_RANGEI = 0x000F;
        public const UInt16 CONTROL_STEPPRIM = 0x0180;
        public const UInt16 CONTROL_mA = 0x0080;
        public const UInt16 CONTROL_A = 0x0000;
        public const UInt16 CONTROL_hA = 0x0100;
        public const UInt16 CONTROL_SECONDARY = 0x0060;
        public const UInt16 CONTROL_SEC_1A = 0x0000;
        public const UInt16 CONTROL_SEC_5A = 0x0020;
        /// <summary>
        /// Covers bits 0-4, so it overlaps CONTROL_RANGEI and yields indexes 0-31; the CLAMP_ codes
        /// below use 0-22.
        /// </summary>
        public const UInt16 CONTROL_CLAMPSELECT = 0x001F;
        /// <summary>
        /// A one-bit field: CONTROL_CLAMPTYPE1 means the bit is clear and CONTROL_CLAMPTYPE2 means
        /// it is set.
        /// </summary>
        public const UInt16 CONTROL_CLAMPTYPE = 0x0200;
        public const UInt16 CONTROL_CLAMPTYPE1 = 0x0000;
        public const UInt16 CONTROL_CLAMPTYPE2 = 0x0200;
        public const UInt16 CONTROL_CLAMPFLEX = 0x0400;
        public const UInt16 CONTROL_FIX100PERC = 0x0800;
        /// <summary>
        /// A four-bit count in bits 12-15 that must be shifted down after masking: (0x3000 &amp;
        /// CONTROL_WIRES_NO) &gt;&gt; 12 gives 3.
        /// </summary>
        public const UInt16 CONTROL_WIRES_NO = 0xF000;

        /// <summary>
        /// Clamp indexes run from 0 to 22 with no gaps, which fits inside the five bits of
        /// CONTROL_CLAMPSELECT.
        /// </summary>
        public const UInt16 CLAMP_A1033 = 0;
        public const UInt16 CLAMP_A1069 = 1;
        public const UInt16 CLAMP_A1122 = 2;
        public const UInt16 CLAMP_A1037 = 3;
        public const UInt16 CLAMP_A1120_3000 = 4;
        public const UInt16 CLAMP_A1120_300 = 5;
        public const UInt16 CLAMP_A1120_30 = 6;
        public const UInt16 CLAMP_A1099_3000 = 7;
        public const UInt16 CLAMP_A1099_300 = 8;
        public const UInt16 CLAMP_A1099_30 = 9;
        public const UInt16 CLAMP_A1179_2000 = 10;
        public const UInt16 CLAMP_A1179_200 = 11;
        public const UInt16 CLAMP_A1179_20 = 12;
        public const UInt16 CLAMP_A1257_3000 = 13;
        public const UInt16 CLAMP_A1257_300 = 14;
        public const UInt16 CLAMP_A1257_30 = 15;
        public const UInt16 CLAMP_A1287_3000 = 16;
        public const UInt16 CLAMP_A1287_300 = 17;
        public const UInt16 CLAMP_A1287_30 = 18;
        public const UInt16 CLAMP_P50_1000 = 19;
        public const UInt16 CLAMP_P50_300 = 20;
        public const UInt16 CLAMP_P50_30 = 21;
        public const UInt16 CLAMP_P50_5 = 22;

        /// <summary>
        /// The tens digit groups a hardware family (10, 30, 40) and the units digit adds the
        /// revision, so 31 is HW_NEWANALOG_rev1.
        /// </summary>
        public const UInt16 HW_OLDANALOG = 10;
        public const UInt16 HW_OLDANALOG_rev1 = 11;
        public const UInt16 HW_OLDANALOG_rev2 = 12;
        public const UInt16 HW_NEWANALOG = 30;
        public const UInt16 HW_NEWANALOG_rev1 = 31;
        public const UInt16 HW_NEWANALOG_rev2 = 32;
        public const UInt16 HW_FUTUREANALOG = 40;
        public const UInt16 HW_FUTUREANALOG_rev1 = 41;
        public const UInt16 HW_FUTUREANALOG_rev2 = 42;
        /// <summary>
        /// Each selection takes its own bit, so several can be combined; CS_SELMASK_0 is the OR of
        /// all eleven bits 0x0001 to 0x0400.
        /// </summary>
        public const UInt16 CS_U_0 = 0x0001;
        public const UInt16 CS_I_0 = 0x0002;
        public const UInt16 CS_THDU_0 = 0x0004;
        public const UInt16 CS_THDI_0 = 0x0008;
        public const UInt16 CS_DPFI_POS_0 = 0x0010;
        public const UInt16 CS_DPFC_POS_0 = 0x0020;
        public const UInt16 CS_DPFI_NEG_0 = 0x0040;
        public const UInt16 CS_DPFC_NEG_0 = 0x0080;
        public const UInt16 CS_ULINE_0 = 0x0100;
        public const UInt16 CS_USYM_0 = 0x0200;
        public const UInt16 CS_ISYM_0 = 0x0400;
        public const UInt16 CS_SELMASK_0 = 0x07FF;

        /// <summary>
        /// CS_SELMASK_1 is the OR of these twelve bits, and the values line up with channels
        /// CHAN_NO_S_POS to CHAN_NO_QC_NEG so that bit index n matches channel 17 + n, e.g.
        /// CS_QC_NEG_1 (bit 11) and channel 28.
        /// </summary>
        public const UInt16 CS_S_POS_1 = 0x0001;
        public const UInt16 CS_S_NEG_1 = 0x0002;
        public const UInt16 CS_P_POS_1 = 0x0004;
        public const UInt16 CS_P_NEG_1 = 0x0008;
        public const UInt16 CS_PFI_POS_1 = 0x0010;
        public const UInt16 CS_PFC_POS_1 = 0x0020;
        public const UInt16 CS_PFI_NEG_1 = 0x0040;
        public const UInt16 CS_PFC_NEG_1 = 0x0080;
        public const UInt16 CS_QI_POS_1 = 0x0100;
        public const UInt16 CS_QC_POS_1 = 0x0200;
        public const UInt16 CS_QI_NEG_1 = 0x0400;
        public const UInt16 CS_QC_NEG_1 = 0x0800;
        public const UInt16 CS_SELMASK_1 = 0x0FFF;

        /// <summary>
        /// Channels 1, 2, 9 and 17-28 fit within the 32-entry lookup tables at index channel − 1;
        /// the numbers from 129 up lie beyond their last index of 31.
        /// </summary>
        public const UInt16 CHAN_NO_U = 1;
        public const UInt16 CHAN_NO_I = 2;
        public const UInt16 CHAN_NO_THDU = 129;
        public const UInt16 CHAN_NO_THDI = 130;
        public const UInt16 CHAN_NO_DPFI_POS = 131;
        public const UInt16 CHAN_NO_DPFC_POS = 132;
        public const UInt16 CHAN_NO_DPFI_NEG = 133;
        public const UInt16 CHAN_NO_DPFC_NEG = 134;
        public const UInt16 CHAN_NO_ULINE = 9;
        public const UInt16 CHAN_USYM = 135;
        public const UInt16 CHAN_ISYM = 136;
        public const UInt16 CHAN_NO_S_POS = 17;
        public const UInt16 CHAN_NO_S_NEG = 18;
        public const UInt16 CHAN_NO_P_POS = 19;
        public const UInt16 CHAN_NO_P_NEG = 20;
        public const UInt16 CHAN_NO_PFI_POS = 21;
        public const UInt16 CHAN_NO_PFC_POS = 22;
        public const UInt16 CHAN_NO_PFI_NEG = 23;
        public const UInt16 CHAN_NO_PFC_NEG = 24;
        public const UInt16 CHAN_NO_QI_POS = 25;
        public const UInt16 CHAN_NO_QC_POS = 26;
        public const UInt16 CHAN_NO_QI_NEG = 27;
        public const UInt16 CHAN_NO_QC_NEG = 28;

        /// <summary>
        /// The four masks do not overlap: bits 0-1, 4-7, 8-11 and 12-15; bits 2-3 belong to none of
        /// them.
        /// </summary>
        public const UInt16 RECTYPE_MASK_CPX = 0x0003;
        public const UInt16 RECTYPE_MASK_SUB = 0x00F0;
        public const UInt16 RECTYPE_MASK_MAIN = 0x0F00;
        public const UInt16 RECTYPE_MASK_FLAGS = 0xF000;

        /// <summary>
        /// Every subtype value lies inside RECTYPE_MASK_SUB, so (type &amp; RECTYPE_MASK_SUB) is
        /// compared directly with these.
        /// </summary>
        public const UInt16 RECSUBTYPE_NONE = 0x0000;
        public const UInt16 RECSUBTYPE_VCF = 0x0010;
        public const UInt16 RECSUBTYPE_POW = 0x0020;
        public const UInt16 RECSUBTYPE_HARM = 0x0030;
        public const UInt16 RECSUBTYPE_INR_VECT = 0x0040;
        public const UInt16 RECSUBTYPE_GEN_FLICK = 0x0050;
        public const UInt16 RECSUBTYPE_PQ = 0x0060;
        // vaga eventa
        public const UInt16 VE_TYPE_MASK = 0xE000;
        public const UInt16 VE_TYPE_DIP = 0x2000;
        public const UInt16 VE_TYPE_INTER = 0x4000;
        public const UInt16 VE_TYPE_SWELL = 0x8000;
        public const UInt16 VE_TYPE_GROUP = 0x1000;
        // info zapis
        public const UInt16 VE_TYPE_INFO = 0x0080;
        public const UInt16 VE_INFO_MASK = 0x007F;
        public const UInt16 VE_INFO_FREE = 0x0000;
        public const UInt16 VE_INFO_TURNON = 0x0001;
        public const UInt16 VE_INFO_TURNOFF = 0x0002;
        public const UInt16 VE_INFO_ENABLE = 0x0003;
        public const UInt16 VE_INFO_DISABLE = 0x0004;
        public const UInt16 VE_INFO_LAST = 0x0005;
        public const UInt16 VE_INFO_MISSED = 0x0006;
        public const UInt16 VE_INFO_ERRFLAG = 0x0007;
        public const UInt16 VE_INFO_LIM_REF = 0x0008;
        public const UInt16 VE_INFO_LIM_DIP = 0x0009;
        public const UInt16 VE_INFO_LIM_INT = 0x000A;
        public const UInt16 VE_INFO_LIM_SWL = 0x000B;
        public const UInt16 VE_INFO_RESET = 0x000C;
        public const UInt16 VE_INFO_TIME = 0x000D;
        public const UInt16 VE_INFO_TOTINT = 0x000E;
        public const UInt16 VE_INFO_TOTDIP = 0x000F;
        public const UInt16 VE_INFO_TOTSWL = 0x0010;
        public const UInt16 VE_INFO_TOTVEGR = 0x001A;
        public const UInt16 VE_INFO_GPRS = 0x001B;

        //PQ92 v3.20
        public const UInt16 RECTYPE_MASK = 0x7F00;
        public const UInt16 RECTYPE_IP = 0x0100;
        public const UInt16 RECTYPE_WAVE = 0x0200;
        public const UInt16 RECTYPE_PQ = 0x0300;
        public const UInt16 RECTYPE_GEN_IP = 0x0500;
        public const UInt16 RECTYPE_GOST = 0x0700;
        public const UInt16 RECTYPE_TRANS = 0x1000;
        public const UInt16 RECTYPE_VE_TAB = 0x2000;
        public const UInt16 RECTYPE_AL_TAB = 0x4000;
        public const UInt16 RECTYPE_VEVENT = 0x8000;

        public const UInt16 RECTYPE_RTCSYNC = 0x0001;

        //instrument profile IP
        public const UInt16 REC_IP_EXT_MASK = 0x0003;
        public const UInt16 RECTYPE_SMP = 0x0000;
        public const UInt16 RECTYPE_STD = 0x0001;
        public const UInt16 RECTYPE_EXT = 0x0003;
        public const UInt16 RECTYPE_IP_SMP = 0x0100;
        public const UInt16 RECTYPE_IP_STD = 0x0101;
        public const UInt16 RECTYPE_IP_EXT = 0x0103;
        /// <summary>
        /// Covers the same bits as RECTYPE_MASK_SUB.
        /// </summary>
        public const UInt16 REC_IP_LOGINT_MASK = 0x00F0;

        /// <summary>
        /// Decodes like the VCF example: RECTYPE_LOG_HARM 0x8133 gives main 0x0100, subtype 0x0030
        /// (RECSUBTYPE_HARM), low bits 0x0003 (RECTYPE_EXT) and bit 15 set.
        /// </summary>
        public const UInt16 RECTYPE_LOG_VCF = 0x8111;
        public const UInt16 RECTYPE_LOG_POW = 0x8121;
        public const UInt16 RECTYPE_LOG_HARM = 0x8133;
        /// <summary>
        /// Unlike the LOG_ values, bit 15 is clear: main 0x0100, subtype 0x0040 (equal to
        /// RECSUBTYPE_INR_VECT), low bits 0 (RECTYPE_SMP).
        /// </summary>
        public const UInt16 RECTYPE_INRUSH = 0x0140;
        public const UInt16 RECTYPE_LOG_PQ = 0x8353;

        /// <summary>
        /// Each RECTYPE_WAVE_* value is RECTYPE_WAVE plus a subtype nibble in bits 4-7;
        /// RECTYPE_WAVE_TRIG has a subtype of zero.
        /// </summary>
        public const UInt16 RECTYPE_WAVE_MASK = 0x00F0;
        public const UInt16 RECTYPE_WAVE_TRIG = 0x0200;
        public const UInt16 RECTYPE_WAVE_VCF = 0x0210;
        public const UInt16 RECTYPE_WAVE_POW = 0x0220;
        public const UInt16 RECTYPE_WAVE_HARM = 0x0230;
        public const UInt16 RECTYPE_WAVE_VECT = 0x0240;
        //PQ92 v 3.30
        public const UInt16 RECTYPE_FREE = 0x7FFF;

        /// <summary>
        /// The top three bits are status flags and bits 0-5 are one bit per stop reason, so flags
        /// and reasons combine, e.g. 0x8002 is complete with RECSTOP_MANUAL; RECSTOP_UNKNOWN means
        /// no reason bit is set.
        /// </summary>
        public const UInt16 RECSTOP_COMPLETE = 0x8000;
        public const UInt16 RECSTOP_RECOVERED = 0x4000;
        public const UInt16 RECSTOP_SCOPEBUF = 0x2000;
        public const UInt16 RECSTOP_UNKNOWN = 0x0000;
        public const UInt16 RECSTOP_PROGRAM = 0x0001;
        public const UInt16 RECSTOP_MANUAL = 0x0002;
        public const UInt16 RECSTOP_MEMORY = 0x0004;
        public const UInt16 RECSTOP_BATTERY = 0x0008;
        public const UInt16 RECSTOP_MEMREC = 0x0010;
        public const UInt16 RECSTOP_MEMERR = 0x0020;

        public const UInt16 FIRM_DATA_LEN = 16;
        public const UInt16 SERIAL_NO_LEN = 10;
        public const UInt16 INST_NAME_LEN = 10;
        public const UInt16 USER_DATA_LEN = 20;
        public const UInt16 PROD_DATE_LEN = 6;

        public const UInt16 PMINUS_MASK = 0x0001; //0b000000001;
        public const UInt16 QMINUS_MASK = 0x0002; //0b000000010;
        public const UInt16 U_ACTIVE_MASK = 0x0004; //0b000000100;
        public const UInt16 I_ACTIVE_MASK = 0x0008; //0b000001000;
        /// <summary>
        /// Equals 0x000C: (x &amp; UI_ACTIVE_MASK) == UI_ACTIVE_MASK needs both U and I, while a
        /// nonzero result means at least one.
        /// </summary>
        public const UInt16 UI_ACTIVE_MASK = U_ACTIVE_MASK | I_ACTIVE_MASK;
        public const UInt16 POW_MASK = 0x0010; //0b000010000;
        public const UInt16 FREQ_MASK = 0x0080; //0b010000000;

        public const UInt16 RAW_INPUT_BUFFER_MAX_SIZE = 16384;
        public const UInt16 RAW_COMMAND_BUFFER_MAX_SIZE = 8;

        public const UInt16 MEASTYPE_W3 = 0;
        public const UInt16 MEASTYPE_W4 = 1;

        public const UInt16 LINE_FREQUENCY_60Hz = 0x8000;

        public const UInt64 WAVEFORM_SNAPSHOT_LENGTH_ms = 200;

        /// <summary>
        /// Created once during static initialisation and handed out by QuantityLookupTables; every
        /// caller gets this same object.
        /// </summary>
        private static IQuantityLookupTables _lookupTables = new PQ92LookupTables();

        /// <summary>
        /// Entries 16-27 follow the CHAN_NO_S_POS to CHAN_NO_QC_NEG order; it differs from
        /// PhaseQuantityLookupTable only at entries 0 and 1.
        /// </summary>
        private static readonly QuantityType[] TotalsQuantityLookupTable = new QuantityType[]
        {
             QuantityType.ApparentPower,
             QuantityType.ReactivePowerCapacitivePositive,
             QuantityType.ActivePowerNegative,
             QuantityType.ReactivePowerCapacitiveNegative,
             QuantityType.PowerFactorInductiveNegative,
             QuantityType.PowerFactorCapacitiveNegative,
             QuantityType.PowerFactorInductiveNegative,
             QuantityType.DisplacementFactor,
             QuantityType.Voltage,
             QuantityType.ReactivePowerInductiveNegative,
             QuantityType.ReactivePowerCapacitiveNegative,
             QuantityType.None,
             QuantityType.None,
             QuantityType.None,
             QuantityType.None,
             QuantityType.None,
             QuantityType.ApparentPowerPositive,
             QuantityType.ApparentPowerNegative,
             QuantityType.ActivePowerPositive,
             QuantityType.ActivePowerNegative,
             QuantityType.PowerFactorInductivePositive,
             QuantityType.PowerFactorCapacitivePositive,
             QuantityType.PowerFactorInductiveNegative,
             QuantityType.PowerFactorCapacitiveNegative,
             QuantityType.ReactivePowerInductivePositive,
             QuantityType.ReactivePowerCapacitivePositive,
             QuantityType.ReactivePowerInductiveNegative,
             QuantityType.ReactivePowerCapacitiveNegative,
             QuantityType.None,
             QuantityType.None,
             QuantityType.None,
             QuantityType.None,
        };

        /// <summary>
        /// Position i matches channel number i + 1: CHAN_NO_U 1 is at 0 (Voltage), CHAN_NO_I 2 at 1
        /// (Current), CHAN_NO_ULINE 9 at 8 (Voltage), CHAN_NO_S_POS 17 at 16
        /// (ApparentPowerPositive).
        /// </summary>
        private static readonly QuantityType[] PhaseQuantityLookupTable = new QuantityType[]
       {
             QuantityType.Voltage,
             QuantityType.Current,
             QuantityType.ActivePowerNegative,
             QuantityType.ReactivePowerCapacitiveNegative,
             QuantityType.PowerFactorInductiveNegative,
             QuantityType.PowerFactorCapacitiveNegative,
             QuantityType.PowerFactorInductiveNegative,
             QuantityType.DisplacementFactor,
             QuantityType.Voltage,
             QuantityType.ReactivePowerInductiveNegative,
             QuantityType.ReactivePowerCapacitiveNegative,
             QuantityType.None,
             QuantityType.None,
             QuantityType.None,
             QuantityType.None,
             QuantityType.None,
             QuantityType.ApparentPowerPositive,
             QuantityType.ApparentPowerNegative,
             QuantityType.ActivePowerPositive,
             QuantityType.ActivePowerNegative,
             QuantityType.PowerFactorInductivePositive,
             QuantityType.PowerFactorCapacitivePositive,
             QuantityType.PowerFactorInductiveNegative,
             QuantityType.PowerFactorCapacitiveNegative,
             QuantityType.ReactivePowerInductivePositive,
             QuantityType.ReactivePowerCapacitivePositive,
             QuantityType.ReactivePowerInductiveNegative,
             QuantityType.ReactivePowerCapacitiveNegative,
             QuantityType.None,
             QuantityType.None,
             QuantityType.None,
             QuantityType.None,
       };

        /// <summary>
        /// Parallel to both quantity tables: index 8 is PhaseType.Line and indexes 11-15 and 28-31
        /// are Undefined, the same positions that hold QuantityType.None.
        /// </summary>
        private static readonly PhaseType[] PhaseTypeLookupTable = new PhaseType[]
       {
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Line,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Undefined,
             PhaseType.Undefined,
             PhaseType.Undefined,
             PhaseType.Undefined,
             PhaseType.Undefined,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Phase,
             PhaseType.Undefined,
             PhaseType.Undefined,
             PhaseType.Undefined,
             PhaseType.Undefined,
        };

        /// <summary>
        /// Each getter returns the static array itself rather than a copy; readonly only stops the
        /// field from being reassigned, so a change to an element through one caller's reference is
        /// visible to all others.
        /// </summary>
        private class PQ92LookupTables : IQuantityLookupTables
        {
            public QuantityType[] Totals 
            {
                get
                {
                    return TotalsQuantityLookupTable;
                }
            }

            public QuantityType[] PhaseQuantity 
            {
                get 
                {
                    return PhaseQuantityLookupTable;
                }
            }

            public PhaseType[] PhaseType
            {
                get
                {
                    return PhaseTypeLookupTable;
                }
            }
        }

        /// <summary>
        /// The only public way to reach the three tables, which are otherwise private to this
        /// class.
        /// </summary>
        public static IQuantityLookupTables QuantityLookupTables
        { 
            get
            {
                return _lookupTables;
            }
        }
    }
}
