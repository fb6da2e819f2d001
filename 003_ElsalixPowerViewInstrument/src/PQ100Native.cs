/*
 * Declares managed mirrors of binary records with byte-exact layouts, so the runtime's marshaler
 * can copy raw record bytes into fields and back. Most types use sequential layout with Pack = 1,
 * so fields follow each other in declaration order with no padding. Explicit-layout types overlay
 * several record views on the same bytes, and the caller decides which view applies. Getter
 * methods copy fixed groups of named fields into newly allocated arrays, and implicit operators
 * convert some records into PQ92Native counterparts by copying the fields the two share. The types
 * hold no shared state.
 */
using System;
using System.Runtime.InteropServices;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Holds only nested layout types. Field order and field widths in every nested type make up
    /// the binary contract, so reordering, retyping or removing a field shifts every later offset.
    /// </summary>
    internal class PQ100Native
    {
        /// <summary>
        /// Two totals flags are followed by forty phase flags, 42 ushorts in all, which makes this
        /// struct 84 bytes with Pack = 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CHSEL
        {
            public ushort tot_00;
            public ushort tot_01;
            public ushort ph_00;
            public ushort ph_01;
            public ushort ph_02;
            public ushort ph_03;
            public ushort ph_04;
            public ushort ph_05;
            public ushort ph_06;
            public ushort ph_07;
            public ushort ph_08;
            public ushort ph_09;
            public ushort ph_10;
            public ushort ph_11;
            public ushort ph_12;
            public ushort ph_13;
            public ushort ph_14;
            public ushort ph_15;
            public ushort ph_16;
            public ushort ph_17;
            public ushort ph_18;
            public ushort ph_19;
            public ushort ph_20;
            public ushort ph_21;
            public ushort ph_22;
            public ushort ph_23;
            public ushort ph_24;
            public ushort ph_25;
            public ushort ph_26;
            public ushort ph_27;
            public ushort ph_28;
            public ushort ph_29;
            public ushort ph_30;
            public ushort ph_31;
            public ushort ph_32;
            public ushort ph_33;
            public ushort ph_34;
            public ushort ph_35;
            public ushort ph_36;
            public ushort ph_37;
            public ushort ph_38;
            public ushort ph_39;

            /// <summary>
            /// Returns a new two-element array on every call, so changing the array does not change
            /// the struct.
            /// </summary>
            public ushort[] GetTotalsChannelFlags()
            {
                return new ushort[] { tot_00, tot_01 };
            }

            /// <summary>
            /// Copies ph_00 through ph_39 into a new 40-element array in declaration order, so
            /// array index n holds ph_n.
            /// </summary>
            public ushort[] GetPhaseChannelFlags()
            {
                return new ushort[] { ph_00, ph_01, ph_02, ph_03, ph_04, ph_05, ph_06, ph_07, ph_08, ph_09, ph_10, ph_11, ph_12, ph_13, ph_14, ph_15, ph_16, ph_17, ph_18, ph_19, ph_20, ph_21, ph_22, ph_23, ph_24, ph_25, ph_26, ph_27, ph_28, ph_29, ph_30, ph_31, ph_32, ph_33, ph_34, ph_35, ph_36, ph_37, ph_38, ph_39 };
            }
        }

        /// <summary>
        /// Declared as a class, not a struct, so a variable of this type holds a reference and can
        /// be null, unlike the struct records in this file.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class INSTDATA_EXT
        {
            public ushort function;
            public ushort buildNo;
            public ushort spareData;
        }

        /// <summary>
        /// Starts with cookie and rec_no, like the other event records here, followed by start and
        /// end timestamps that each pair a uint with a ushort millisecond field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct REC_VEVENT
        {
            public ushort cookie;
            public ushort rec_no;
            public uint start_time;
            public ushort start_ms;
            public uint end_time;
            public ushort end_ms;
            public ushort type;
            public ushort val;
            public ushort no;
            public ushort threshold;
            public ushort VEgroup;
            public ushort vt;
            public ushort meastype;

            /// <summary>
            /// The conversion is implicit, so assigning this record to a PQ92Native.REC_VEVENT
            /// compiles without a cast. Only nine fields are copied, and threshold, VEgroup, vt and
            /// meastype are silently dropped.
            /// </summary>
            public static implicit operator PQ92Native.REC_VEVENT(PQ100Native.REC_VEVENT REC_VEVENT_PP)
            {
                return new PQ92Native.REC_VEVENT()
                {
                    cookie = REC_VEVENT_PP.cookie,
                    end_ms = REC_VEVENT_PP.end_ms,
                    end_time = REC_VEVENT_PP.end_time,
                    no = REC_VEVENT_PP.no,
                    rec_no = REC_VEVENT_PP.rec_no,
                    start_ms = REC_VEVENT_PP.start_ms,
                    start_time = REC_VEVENT_PP.start_time,
                    type = REC_VEVENT_PP.type,
				    val = REC_VEVENT_PP.val
                };
            }

            /// <summary>
            /// Goes the other way from the implicit operator. The object initializer sets only the
            /// nine shared fields, so threshold, VEgroup, vt and meastype keep their default of
            /// zero, and a round trip through PQ92Native loses those four values.
            /// </summary>
            public static PQ100Native.REC_VEVENT GetPPVevent(PQ92Native.REC_VEVENT REC_VEVENT)
            {
                return new PQ100Native.REC_VEVENT()
                {
                    cookie = REC_VEVENT.cookie,
                    end_ms = REC_VEVENT.end_ms,
                    end_time = REC_VEVENT.end_time,
                    no = REC_VEVENT.no,
                    rec_no = REC_VEVENT.rec_no,
                    start_ms = REC_VEVENT.start_ms,
                    start_time = REC_VEVENT.start_time,
                    type = REC_VEVENT.type,
                    val = REC_VEVENT.val
                };
            }
        }

        /// <summary>
        /// Its first four fields, cookie, flags, time and ms, line up byte for byte with
        /// IP_START_EXT and begin with the three fields of IP_START. After them come counters and a
        /// table of sixty ushorts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IP_START_PQ
        {
            public ushort cookie;
            public ushort flags;
            public uint time;
            public ushort ms;
            public ushort firstVEadr;
            public ushort firstVEgroup;
            public ushort lastVEgroup;
            public ushort freqNOK99_5;
            public ushort freqNOK100;
            public ushort freqOK;
            public ushort sigOKcnt1;
            public ushort sigOKcnt2;
            public ushort sigOKcnt3;
            public ushort sigNOKcnt1;
            public ushort sigNOKcnt2;
            public ushort sigNOKcnt3;
            public ushort freq10sTab_00;
            public ushort freq10sTab_01;
            public ushort freq10sTab_02;
            public ushort freq10sTab_03;
            public ushort freq10sTab_04;
            public ushort freq10sTab_05;
            public ushort freq10sTab_06;
            public ushort freq10sTab_07;
            public ushort freq10sTab_08;
            public ushort freq10sTab_09;
            public ushort freq10sTab_10;
            public ushort freq10sTab_11;
            public ushort freq10sTab_12;
            public ushort freq10sTab_13;
            public ushort freq10sTab_14;
            public ushort freq10sTab_15;
            public ushort freq10sTab_16;
            public ushort freq10sTab_17;
            public ushort freq10sTab_18;
            public ushort freq10sTab_19;
            public ushort freq10sTab_20;
            public ushort freq10sTab_21;
            public ushort freq10sTab_22;
            public ushort freq10sTab_23;
            public ushort freq10sTab_24;
            public ushort freq10sTab_25;
            public ushort freq10sTab_26;
            public ushort freq10sTab_27;
            public ushort freq10sTab_28;
            public ushort freq10sTab_29;
            public ushort freq10sTab_30;
            public ushort freq10sTab_31;
            public ushort freq10sTab_32;
            public ushort freq10sTab_33;
            public ushort freq10sTab_34;
            public ushort freq10sTab_35;
            public ushort freq10sTab_36;
            public ushort freq10sTab_37;
            public ushort freq10sTab_38;
            public ushort freq10sTab_39;
            public ushort freq10sTab_40;
            public ushort freq10sTab_41;
            public ushort freq10sTab_42;
            public ushort freq10sTab_43;
            public ushort freq10sTab_44;
            public ushort freq10sTab_45;
            public ushort freq10sTab_46;
            public ushort freq10sTab_47;
            public ushort freq10sTab_48;
            public ushort freq10sTab_49;
            public ushort freq10sTab_50;
            public ushort freq10sTab_51;
            public ushort freq10sTab_52;
            public ushort freq10sTab_53;
            public ushort freq10sTab_54;
            public ushort freq10sTab_55;
            public ushort freq10sTab_56;
            public ushort freq10sTab_57;
            public ushort freq10sTab_58;
            public ushort freq10sTab_59;

            /// <summary>
            /// Each getter returns a new three-element array in which index 0 holds the cnt1 field
            /// and index 2 holds the cnt3 field.
            /// </summary>
            public ushort[] GetSigOKcnt()
            {
                return new ushort[] { sigOKcnt1, sigOKcnt2, sigOKcnt3 };
            }

            public ushort[] GetSigNotOKcnt()
            {
                return new ushort[] { sigNOKcnt1, sigNOKcnt2, sigNOKcnt3 };
            }

            /// <summary>
            /// Copies freq10sTab_00 through freq10sTab_59 into a new 60-element array, so index n
            /// holds field freq10sTab_n.
            /// </summary>
            public ushort[] GetFreq10sBuffer()
            {
                return new ushort[] { freq10sTab_00, freq10sTab_01, freq10sTab_02, freq10sTab_03, freq10sTab_04, freq10sTab_05, freq10sTab_06, freq10sTab_07, freq10sTab_08, freq10sTab_09, freq10sTab_10, freq10sTab_11, freq10sTab_12, freq10sTab_13, freq10sTab_14, freq10sTab_15, freq10sTab_16, freq10sTab_17, freq10sTab_18, freq10sTab_19, freq10sTab_20, freq10sTab_21, freq10sTab_22, freq10sTab_23, freq10sTab_24, freq10sTab_25, freq10sTab_26, freq10sTab_27, freq10sTab_28, freq10sTab_29, freq10sTab_30, freq10sTab_31, freq10sTab_32, freq10sTab_33, freq10sTab_34, freq10sTab_35, freq10sTab_36, freq10sTab_37, freq10sTab_38, freq10sTab_39, freq10sTab_40, freq10sTab_41, freq10sTab_42, freq10sTab_43, freq10sTab_44, freq10sTab_45, freq10sTab_46, freq10sTab_47, freq10sTab_48, freq10sTab_49, freq10sTab_50, freq10sTab_51, freq10sTab_52, freq10sTab_53, freq10sTab_54, freq10sTab_55, freq10sTab_56, freq10sTab_57, freq10sTab_58, freq10sTab_59 };
            }
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IP_START_EXT
        {
            public ushort cookie;
            public ushort flags;
            public uint time;
            public ushort ms;
            public ushort rmscnt;
            public ushort harmcntU1;
            public ushort harmcntU2;
            public ushort harmcntU3;
            public ushort harmcntU4;
            public ushort harmcntI1;
            public ushort harmcntI2;
            public ushort harmcntI3;
            public ushort harmcntI4;
            public ushort addEvent;

            public ushort[] GetVoltageHarmCounter()
            {
                return new ushort[] { harmcntU1, harmcntU2, harmcntU3, harmcntU4 };
            }

            /// <summary>
            /// Produces the same result as the initializer style of the voltage getter: index 0
            /// holds harmcntI1 and index 3 holds harmcntI4.
            /// </summary>
            public ushort[] GetCurrentHarmCounter()
            {
                ushort[] array = new ushort[4];
                array[0] = harmcntI1;
                array[1] = harmcntI2;
                array[2] = harmcntI3;
                array[3] = harmcntI4;

                return array;
            }
        }

        /// <summary>
        /// A 20-byte header runs from cookie to ms. After it come per-channel min, max and peak
        /// values, three flicker groups of three values, eight uint sums and six dummy words, 130
        /// bytes in all with Pack = 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct WF_START
        {
            public ushort cookie;
            public ushort wavNo;
            public uint len;
            public ushort chNo;
            public ushort tRel;
            public ushort freq;
            public uint time;
            public ushort ms;
            public ushort min12U_0;
            public ushort min12U_1;
            public ushort min12U_2;
            public ushort min12I_0;
            public ushort min12I_1;
            public ushort min12I_2;
            public ushort min12Un;
            public ushort min12In;
            public ushort max12U_0;
            public ushort max12U_1;
            public ushort max12U_2;
            public ushort max12I_0;
            public ushort max12I_1;
            public ushort max12I_2;
            public ushort max12Un;
            public ushort max12In;
            public ushort peakU_0;
            public ushort peakU_1;
            public ushort peakU_2;
            public ushort peakI_0;
            public ushort peakI_1;
            public ushort peakI_2;
            public ushort peakUn;
            public ushort peakIn;
            public ushort pst_0;
            public ushort pst_1;
            public ushort pst_2;
            public ushort plt_0;
            public ushort plt_1;
            public ushort plt_2;
            public ushort pst1min_0;
            public ushort pst1min_1;
            public ushort pst1min_2;
            /// <summary>
            /// The digit pairs in these names are the row and column used by GetPreviousSums, so
            /// prevSumTab_2_1 lands in array[2, 1].
            /// </summary>
            public uint prevSumTab_0_0;
            public uint prevSumTab_0_1;
            public uint prevSumTab_1_0;
            public uint prevSumTab_1_1;
            public uint prevSumTab_2_0;
            public uint prevSumTab_2_1;
            public uint prevSumTab_3_0;
            public uint prevSumTab_3_1;
            /// <summary>
            /// These words carry no data read by this code but must stay, because removing them
            /// shrinks the marshaled size of the struct.
            /// </summary>
            public ushort dummy0;
            public ushort dummy1;
            public ushort dummy2;
            public ushort dummy3;
            public ushort dummy4;
            public ushort dummy5;

            /// <summary>
            /// Implicit conversion that copies only the eight header fields. Every min, max, peak,
            /// flicker and sum field is dropped, so code that needs those values must keep the
            /// PQ100Native record.
            /// </summary>
            public static implicit operator PQ92Native.WF_START(PQ100Native.WF_START WF_START_PP)
            {
                return new PQ92Native.WF_START()
                {
                    chNo = WF_START_PP.chNo,
                    cookie = WF_START_PP.cookie,
                    freq = WF_START_PP.freq,
                    len = WF_START_PP.len,
                    ms = WF_START_PP.ms,
                    time = WF_START_PP.time,
                    tRel = WF_START_PP.tRel,
                    wavNo = WF_START_PP.wavNo
                };
            }

            /// <summary>
            /// Each of the six RMS getters puts the n channel at index 0 and channels 0, 1 and 2 at
            /// indexes 1 to 3. For example, GetURmsPeak()[1] is peakU_0.
            /// </summary>
            public ushort[] GetURms12Min()
            {
                return new ushort[] { min12Un, min12U_0, min12U_1, min12U_2 };
            }

            public ushort[] GetURms12Max()
            {
                return new ushort[] { max12Un, max12U_0, max12U_1, max12U_2 };
            }

            public ushort[] GetIRms12Min()
            {
                return new ushort[] { min12In, min12I_0, min12I_1, min12I_2 };
            }

            public ushort[] GetIRms12Max()
            {
                return new ushort[] { max12In, max12I_0, max12I_1, max12I_2 };
            }

            public ushort[] GetURmsPeak()
            {
                return new ushort[] { peakUn, peakU_0, peakU_1, peakU_2 };
            }

            public ushort[] GetIRmsPeak()
            {
                return new ushort[] { peakIn, peakI_0, peakI_1, peakI_2 };
            }

            /// <summary>
            /// These three flicker records have no n field, so index 0 is filled with the constant
            /// 0xFFFF. That keeps the four-element shape and index order of the RMS getters, and
            /// channel 0 stays at index 1.
            /// </summary>
            public ushort[] GetFlickerPLT()
            {
                return new ushort[] { 0xFFFF, plt_0, plt_1, plt_2 };
            }

            public ushort[] GetFlickerPST()
            {
                return new ushort[] { 0xFFFF, pst_0, pst_1, pst_2 };
            }

            public ushort[] GetFlickerPST1min()
            {
                return new ushort[] { 0xFFFF, pst1min_0, pst1min_1, pst1min_2 };
            }

            /// <summary>
            /// Fills a new 4-by-2 array so that array[i, j] equals field prevSumTab_i_j. For
            /// example, array[3, 0] is prevSumTab_3_0.
            /// </summary>
            public uint[,] GetPreviousSums()
            {
                uint[,] array = new uint[4, 2];
                array[0, 0] = prevSumTab_0_0;
                array[0, 1] = prevSumTab_0_1;
                array[1, 0] = prevSumTab_1_0;
                array[1, 1] = prevSumTab_1_1;
                array[2, 0] = prevSumTab_2_0;
                array[2, 1] = prevSumTab_2_1;
                array[3, 0] = prevSumTab_3_0;
                array[3, 1] = prevSumTab_3_1;
                return array;
            }
        }

        /// <summary>
        /// Starts with wavnumber at offset 0, unlike the other two views in REC_SPEC, which start
        /// with a CHSEL block. Its gain, offset and corr groups each have three phase fields
        /// followed by separate n fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct WF_REC_SPEC
        {
            public ushort wavnumber;
            public ushort chNum;
            public uint len;
            public ushort sel;
            public ushort fun;
            public uint time;
            public ushort ms;
            public ushort gainU_L1;
            public ushort gainU_L2;
            public ushort gainU_L3;
            public ushort gainI_L1;
            public ushort gainI_L2;
            public ushort gainI_L3;
            public ushort gainUn;
            public ushort gainIn;
            public ushort offU_L1;
            public ushort offU_L2;
            public ushort offU_L3;
            public ushort offI_L1;
            public ushort offI_L2;
            public ushort offI_L3;
            public ushort offUn;
            public ushort offIn;
            public ushort corrU_L1;
            public ushort corrU_L2;
            public ushort corrU_L3;
            public ushort corrI_L1;
            public ushort corrI_L2;
            public ushort corrI_L3;
            public ushort corrUn;
            public ushort corrIn;
            public uint pretrigLen;
            public ushort trigSel;
            /// <summary>
            /// The only signed field in this struct, so values with the top bit set read as
            /// negative numbers.
            /// </summary>
            public short trigVal;
            public ushort trigBuffer;
            public ushort trigSample;
            public ushort trigSetVal;
            public ushort dummy3;
            public ushort dummy4;
            public ushort dummy5;
            public ushort dummy6;

            /// <summary>
            /// These four getters return only the three phase fields, in L1, L2, L3 order. gainUn,
            /// gainIn, offUn and offIn are not included, and callers read those fields directly.
            /// </summary>
            public ushort[] GetVoltageGains()
            {
                return new ushort[] { gainU_L1, gainU_L2, gainU_L3 };
            }

            public ushort[] GetCurrentGains()
            {
                return new ushort[] { gainI_L1, gainI_L2, gainI_L3 };
            }

            public ushort[] GetVoltageOffsets()
            {
                return new ushort[] { offU_L1, offU_L2, offU_L3 };
            }

            public ushort[] GetCurrentOffsets()
            {
                return new ushort[] { offI_L1, offI_L2, offI_L3 };
            }

            /// <summary>
            /// Despite the method names, these two getters return the corr fields in L1, L2, L3
            /// order. corrUn and corrIn are left out.
            /// </summary>
            public ushort[] GetVoltageNoiseThresholds()
            {
                return new ushort[] { corrU_L1, corrU_L2, corrU_L3 };
            }

            public ushort[] GetCurrentNoiseThresholds()
            {
                return new ushort[] { corrI_L1, corrI_L2, corrI_L3 };
            }
        }

        /// <summary>
        /// All three views start at offset 0, so each reads the same bytes in a different way.
        /// IP_REC_SPEC and INR_REC_SPEC both begin with an 84-byte CHSEL followed by chSel and a
        /// uint ipnumber, so ipsel, chSel and ipnumber read the same through either view. The
        /// caller must choose the view that matches the record.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public class REC_SPEC
        {
            [FieldOffset(0)]
            public IP_REC_SPEC ipRec;
            [FieldOffset(0)]
            public INR_REC_SPEC inRec;
            [FieldOffset(0)]
            public WF_REC_SPEC wfRec;
        }

        /// <summary>
        /// Declared as a class, so it is handled by reference. With Pack = 1 its numeric and
        /// fixed-length string fields follow each other with no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class REC_ENTRY
        {
            public ushort entry_crc;
            public ushort rec_no;
            public ushort rec_type;
            public uint prgStartTime;
            public uint prgStopTime;
            public ushort stopType;
            public ushort vt;
            public ushort ct;
            public ushort v10_ctN;
            public ushort meastype;
            /// <summary>
            /// These two fields are declared as Byte, so each takes one byte of the layout. That is
            /// why later fields are not at even offsets counted in ushorts.
            /// </summary>
            public Byte v10_syncFreq;
            public Byte v10_EventAlarmBits;
            public uint actStartTime;
            public uint actStopTime;
            public ushort actStartMs;
            public ushort actStopMs;
            public uint dptrStart;
            public uint dptrEnd;
            public ushort rec_crc;
            /// <summary>
            /// ByValTStr stores a fixed-length inline character buffer, and SizeConst includes the
            /// terminating null. A 16-character field therefore holds at most 15 visible
            /// characters. With the default Ansi character set the four strings take 16 + 10 + 10 +
            /// 18 = 54 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string firm_data;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string serial_no;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string instrument;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 18)]
            public string user_data;
            public ushort Iclamp;
            public ushort v10_Iclamp_N;
            public Byte hw_version;
            public Byte fw_version;
            public ushort v10_build_no;
            public ushort selected_channel_groups;
            public ushort unusedW2;

            /// <summary>
            /// Implicit conversion that copies the fields shared with PQ92Native.REC_ENTRY. The
            /// fields prefixed v10_, selected_channel_groups and unusedW2 are not copied, and
            /// meastype is bit-remapped instead of copied as is.
            /// </summary>
            public static implicit operator PQ92Native.REC_ENTRY(PQ100Native.REC_ENTRY REC_ENTRY_PP)
            {
                PQ92Native.REC_ENTRY newValue = new PQ92Native.REC_ENTRY();

                newValue.actStartMs = REC_ENTRY_PP.actStartMs;
                newValue.actStartTime = REC_ENTRY_PP.actStartTime;
                newValue.actStopMs = REC_ENTRY_PP.actStopMs;
                newValue.actStopTime = REC_ENTRY_PP.actStopTime;
                newValue.ct = REC_ENTRY_PP.ct;
                newValue.dptrEnd = REC_ENTRY_PP.dptrEnd;
                newValue.dptrStart = REC_ENTRY_PP.dptrStart;
                newValue.entry_crc = REC_ENTRY_PP.entry_crc;
                newValue.firm_data = REC_ENTRY_PP.firm_data;
                newValue.fw_version = REC_ENTRY_PP.fw_version;
                newValue.hw_version = REC_ENTRY_PP.hw_version;
                newValue.Iclamp = REC_ENTRY_PP.Iclamp;
                newValue.instrument = REC_ENTRY_PP.instrument;
                newValue.prgStartTime = REC_ENTRY_PP.prgStartTime;
                newValue.prgStopTime = REC_ENTRY_PP.prgStopTime;
                newValue.rec_crc = REC_ENTRY_PP.rec_crc;
                newValue.rec_no = REC_ENTRY_PP.rec_no;
                newValue.rec_type = REC_ENTRY_PP.rec_type;
                newValue.serial_no = REC_ENTRY_PP.serial_no;
                newValue.stopType = REC_ENTRY_PP.stopType;
                newValue.user_data = REC_ENTRY_PP.user_data;
                newValue.vt = REC_ENTRY_PP.vt;

                // Keeps bit 0 and bits 4 to 11 in place, moves bit 2 up to bit 15, and drops bits
                // 1, 3 and 12 to 15. For example, 0x0135 keeps 0x0001, 0x0030 and 0x0100, and its
                // bit 2 becomes 0x8000, giving 0x8131. The largest possible result, 0x8FF1, fits
                // the ushort cast.
                ushort Meastype = REC_ENTRY_PP.meastype;
                int MeastypeBit0 = Meastype & 0x0001;
                int MeastypeBits8_11 = Meastype & 0x0F00;
                int MeastypeBits4_7 = Meastype & 0x00F0;
                int MeastypeBit2Move = (Meastype & 0x0004) << 13;
                newValue.meastype = (ushort)(MeastypeBit2Move | MeastypeBits8_11 | MeastypeBits4_7 | MeastypeBit0);

                return newValue;
            }
        }

        /// <summary>
        /// Same layout as RMS_IPTEMP: a ushort, a uint sum, then cnt, max and min, 12 bytes in all.
        /// Through TEMP_IP, both views read identical values.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AVG_IPTEMP
        {
            public ushort esum;
            public uint sum;
            public ushort cnt;
            public ushort max;
            public ushort min;
        }

        /// <summary>
        /// Matches AVG_IPTEMP byte for byte, except that the first ushort is named flag instead of
        /// esum. Inside TEMP_IP, flag and esum therefore share the same two bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FLIK_IPTEMP
        {
            public ushort flag;
            public uint sum;
            public ushort cnt;
            public ushort max;
            public ushort min;
        }

        /// <summary>
        /// Same layout as THD_IPTEMP, also 12 bytes. In place of cnt and min, the last three
        /// ushorts are max, maxTHDperc and maxTHDrms.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct HARM_IPTEMP
        {
            public ushort esum;
            public uint sum;
            public ushort max;
            public ushort maxTHDperc;
            public ushort maxTHDrms;
        }

        /// <summary>
        /// One of the REC_SPEC views. It opens with the same CHSEL, chSel and ipnumber fields as
        /// IP_REC_SPEC, so those bytes mean the same in both views. After them the two layouts
        /// differ.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct INR_REC_SPEC
        {
            public CHSEL ipsel;
            public ushort chSel;
            public uint ipnumber;
            public uint interval;
            public uint pretrig_len;
            public uint trig_len;
            public ushort trig_level;
            public ushort trig_sel;
            public ushort trig_dir;
            public ushort trig_detected;
            public ushort trig_detected_level;
            public ushort dummy1;
            public ushort dummy2;
            public ushort dummy3;
            public ushort dummy4;
        }

        /// <summary>
        /// The union views in the IP_REC types line up position by position. Inside IP_REC, avgon
        /// overlays IP_RMS.avg, maxTHDrms overlays min, and max overlays max.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IP_HARM
        {
            public ushort avgon;
            public ushort maxTHDrms;
            public ushort max;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IP_HARM_EXT
        {
            public ushort avgon;
            public ushort maxTHDrms;
            public ushort max;
            public ushort avgperc;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IP_HARM_SMP
        {
            public ushort avgon;
        }

        /// <summary>
        /// Both views are 6 bytes at offset 0, so writing one view changes the other.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct IP_REC
        {
            [FieldOffset(0)]
            public IP_RMS rms;
            [FieldOffset(0)]
            public IP_HARM harm;
        }

        /// <summary>
        /// Both views are 8 bytes. Position by position, avg, min, max and avgon share bytes with
        /// avgon, maxTHDrms, max and avgperc.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct IP_REC_EXT
        {
            [FieldOffset(0)]
            public IP_RMS_EXT erms;
            [FieldOffset(0)]
            public IP_HARM_EXT eharm;
        }

        /// <summary>
        /// A 2-byte union in which srms.avg and sharm.avgon are the same ushort.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct IP_REC_SMP
        {
            [FieldOffset(0)]
            public IP_RMS_SMP srms;
            [FieldOffset(0)]
            public IP_HARM_SMP sharm;
        }

        /// <summary>
        /// The interval-record view in REC_SPEC. After the shared CHSEL, chSel and ipnumber prefix
        /// come lengths, percentages, addresses of the first VE entries and counters, laid out with
        /// no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IP_REC_SPEC
        {
            public CHSEL ipsel;
            public ushort chSel;
            public uint ipnumber;
            public uint iplen;
            public ushort unom;
            public ushort swellPerc;
            public ushort dipPerc;
            public ushort interPerc;
            public uint firstVEadr;
            public ushort firstVEgroup;
            public ushort firstVEid;
            public ushort totVE;
            public ushort totAlarms;
            public uint firstIP;
            public ushort signalFreq1;
            public ushort signalFreq2;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IP_RMS
        {
            public ushort avg;
            public ushort min;
            public ushort max;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IP_RMS_EXT
        {
            public ushort avg;
            public ushort min;
            public ushort max;
            public ushort avgon;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IP_RMS_SMP
        {
            public ushort avg;
        }

        /// <summary>
        /// The common 8-byte prefix of IP_START_PQ and IP_START_EXT, so it can read cookie, flags
        /// and time before the caller knows which longer record follows.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IP_START
        {
            public ushort cookie;
            public ushort flags;
            public uint time;
        }

        /// <summary>
        /// Uses the same opening fields as REC_VEVENT, cookie, rec_no and the start and end time
        /// pairs, and then holds channel, value, delay and threshold data along with scaling
        /// fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct REC_ALARM
        {
            public ushort cookie;
            public ushort rec_no;
            public uint start_time;
            public ushort start_ms;
            public uint end_time;
            public ushort end_ms;
            public ushort chan_no;
            public ushort val;
            public ushort delay;
            public ushort threshold;
            public ushort Iclamp;
            public ushort vt;
            public ushort ct;
        }

        /// <summary>
        /// Four ushorts, 8 bytes, holding cookie, rec_no, rec_type and crc.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct REC_END
        {
            public ushort cookie;
            public ushort rec_no;
            public ushort rec_type;
            public ushort crc;
        }

        /// <summary>
        /// Each of the four energy values is stored as a uint followed immediately by a ushort. The
        /// total size is 30 bytes, with no padding between the pairs.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct REC_POWLOGEN
        {
            public ushort cookie;
            public uint ePpos;
            public ushort ePpos2;
            public uint ePneg;
            public ushort ePneg2;
            public uint eQpos;
            public ushort eQpos2;
            public uint eQneg;
            public ushort eQneg2;
            public ushort ofe;
            public ushort bitse;
        }

        /// <summary>
        /// Holds the same cookie and rec_no as REC_END, but places time and ms before rec_type. The
        /// fields come in a different order from REC_END, so the two records cannot share a view.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct REC_START
        {
            public ushort cookie;
            public ushort rec_no;
            public uint time;
            public ushort ms;
            public ushort rec_type;
        }

        /// <summary>
        /// After the shared event-record prefix, it holds a type, an address, a count and a group
        /// number.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct REC_VEGROUP
        {
            public ushort cookie;
            public ushort rec_no;
            public uint start_time;
            public ushort start_ms;
            public uint end_time;
            public ushort end_ms;
            public ushort type;
            public ushort firstVEinVEgrAdr;
            public ushort no;
            public ushort firstVEinVEgr;
            public ushort VEgroup;
        }

        /// <summary>
        /// Has a single uint start_time without the millisecond pair used by the other event
        /// records. dummy1, dummy2 and dummy3 are placeholders that keep the later offsets and the
        /// total size fixed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct REC_VEINFO_TOTALS
        {
            public ushort cookie;
            public ushort rec_no;
            public uint start_time;
            public ushort dummy1;
            public ushort totph0;
            public ushort totph1;
            public ushort totph2;
            public ushort type;
            public ushort totals;
            public ushort no;
            public ushort dummy2;
            public ushort dummy3;
        }

        /// <summary>
        /// 12 bytes: esum, a uint sum, then cnt, max and min. Its layout is identical to
        /// AVG_IPTEMP.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RMS_IPTEMP
        {
            public ushort esum;
            public uint sum;
            public ushort cnt;
            public ushort max;
            public ushort min;
        }

        /// <summary>
        /// Five 12-byte views overlaid at offset 0, so writing through one view changes the bytes
        /// every other view reads. For example, rms.cnt and harm.max occupy the same two bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct TEMP_IP
        {
            [FieldOffset(0)]
            public RMS_IPTEMP rms;
            [FieldOffset(0)]
            public AVG_IPTEMP avg;
            [FieldOffset(0)]
            public FLIK_IPTEMP flik;
            [FieldOffset(0)]
            public HARM_IPTEMP harm;
            [FieldOffset(0)]
            public THD_IPTEMP thd;
        }

        /// <summary>
        /// Field for field it matches HARM_IPTEMP, so inside TEMP_IP the thd and harm views always
        /// return the same values.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct THD_IPTEMP
        {
            public ushort esum;
            public uint sum;
            public ushort max;
            public ushort maxTHDperc;
            public ushort maxTHDrms;
        }
    }
}
