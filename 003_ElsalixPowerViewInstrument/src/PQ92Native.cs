/*
 * Declares byte-exact layouts for binary PQ92 data, so that buffers can be marshalled directly
 * into managed structs. Every sequential layout uses Pack = 1, so fields sit back to back with no
 * padding and each size is simply the sum of its field sizes. Several records begin with a ushort
 * cookie field. The union types REC_SPEC, IP_REC, IP_REC_EXT and IP_REC_SMP overlay alternative
 * layouts at offset 0, so one buffer can be read as whichever variant applies. The small getter
 * methods only regroup per-phase or per-channel fields into new arrays.
 */
using System;
using System.Runtime.InteropServices;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Native structures for PQ92 PQ.
    /// </summary>
    internal class PQ92Native
    {
        /// <summary>
        /// Packs to 26 bytes: the same cookie, flags and time header as IP_START, then ms, rmscnt,
        /// six harmonic counters and addEvent. Field order must not change, because marshalling
        /// maps bytes by position.
        /// </summary>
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
            public ushort harmcntI1;
            public ushort harmcntI2;
            public ushort harmcntI3;
            public ushort addEvent;

            /// <summary>
            /// Returns a new three-element array in U1, U2, U3 order, so changing the array leaves
            /// the struct untouched.
            /// </summary>
            public ushort[] GetVoltageHarmCounter()
            {
                return new[] {harmcntU1, harmcntU2, harmcntU3};
            }

            /// <summary>
            /// Uses the same pattern for currents, ordered I1, I2, I3.
            /// </summary>
            public ushort[] GetCurrentHarmCounter()
            {
                return new[] {harmcntI1, harmcntI2, harmcntI3};
            }
        }

        /// <summary>
        /// Holds 32 ushorts in 64 bytes: eight RMS flags followed by twenty-four harmonic flags. It
        /// is embedded at the start of both IP_REC_SPEC and INR_REC_SPEC.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CHSEL
        {
            public ushort rms_00;
            public ushort rms_01;
            public ushort rms_02;
            public ushort rms_03;
            public ushort rms_04;
            public ushort rms_05;
            public ushort rms_06;
            public ushort rms_07;

            public ushort harm_00;
            public ushort harm_01;
            public ushort harm_02;
            public ushort harm_03;
            public ushort harm_04;
            public ushort harm_05;
            public ushort harm_06;
            public ushort harm_07;
            public ushort harm_08;
            public ushort harm_09;
            public ushort harm_10;
            public ushort harm_11;
            public ushort harm_12;
            public ushort harm_13;
            public ushort harm_14;
            public ushort harm_15;
            public ushort harm_16;
            public ushort harm_17;
            public ushort harm_18;
            public ushort harm_19;
            public ushort harm_20;
            public ushort harm_21;
            public ushort harm_22;
            public ushort harm_23;

            /// <summary>
            /// Index i of the result holds rms_0i, so array positions follow the field suffixes 00
            /// to 07.
            /// </summary>
            public ushort[] GetRmsChannelFlags()
            {
                return new[] {rms_00,rms_01,rms_02,rms_03,rms_04,rms_05,rms_06,rms_07};
            }

            /// <summary>
            /// Returns 24 entries in which index n holds harm_n; a new array is built on each call.
            /// </summary>
            public ushort[] GetHarmChannelFlags()
            {
                return new[]
                            {
                                harm_00, harm_01, harm_02, harm_03, harm_04, harm_05, harm_06, harm_07, harm_08,
                                harm_09, harm_10, harm_11, harm_12, harm_13, harm_14, harm_15, harm_16, harm_17,
                                harm_18, harm_19, harm_20, harm_21, harm_22, harm_23
                            };
            }
        }

        /// <summary>
        /// Takes 54 bytes: an 18-byte header from wavnumber through ms, then six groups of three
        /// per-phase ushorts for gain, off and corr values of U and I.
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
            
            public ushort offU_L1;
            public ushort offU_L2;
            public ushort offU_L3;
            
            public ushort offI_L1;
            public ushort offI_L2;
            public ushort offI_L3;

            public ushort corrU_L1;
            public ushort corrU_L2;
            public ushort corrU_L3;
            
            public ushort corrI_L1;
            public ushort corrI_L2;
            public ushort corrI_L3;

            /// <summary>
            /// Each getter below returns a new array ordered L1, L2, L3 for one group of three
            /// fields.
            /// </summary>
            public ushort[] GetVoltageGains()
            {
                return new[] {gainU_L1, gainU_L2, gainU_L3};
            }

            public ushort[] GetCurrentGains()
            {
                return new[] {gainI_L1, gainI_L2, gainI_L3};
            }

            public ushort[] GetVoltageOffsets()
            {
                return new[] {offU_L1, offU_L2, offU_L3};
            }

            public ushort[] GetCurrentOffsets()
            {
                return new[] {offI_L1, offI_L2, offI_L3};
            }

            /// <summary>
            /// The corr fields are exposed here as noise thresholds; the getter applies no
            /// conversion.
            /// </summary>
            public ushort[] GetVoltageNoiseThresholds()
            {
                return new[] {corrU_L1, corrU_L2, corrU_L3};
            }

            public ushort[] GetCurrentNoiseThresholds()
            {
                return new[] {corrI_L1, corrI_L2, corrI_L3};
            }
        }

        /// <summary>
        /// Works as a union in which all three record specifications start at offset 0 and share
        /// the same bytes. The object is therefore as large as its largest member, INR_REC_SPEC at
        /// 92 bytes. Reading any member reinterprets those bytes, and nothing in the type records
        /// which member applies.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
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
        /// Packs to 102 bytes: CRCs and record identifiers, programmed and actual start and stop
        /// times, stopType, vt, ct, meastype, dptrStart and dptrEnd, then instrument identification
        /// strings and version bytes.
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
            public ushort meastype;

            public uint actStartTime;
            public uint actStopTime;
            public ushort actStartMs;
            public ushort actStopMs;

            public uint dptrStart;
            public uint dptrEnd;
           
            public ushort rec_crc;

            /// <summary>
            /// Each ByValTStr string takes a fixed inline byte count (16, 10, 10 and 18 here) under
            /// the default ANSI marshalling. Those counts fix the offsets of Iclamp and the version
            /// bytes after them.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string firm_data;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string serial_no;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string instrument;
            /// <summary>
            /// user_data takes 18 bytes here but 20 in INSTDATA, so the string blocks of the two
            /// layouts cannot be read interchangeably.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 18)]
            public string user_data;

            public ushort Iclamp;
            public byte hw_version;
            public byte fw_version;
        }

        /// <summary>
        /// Packs to 13 bytes. ToString lists all five fields as name=value pairs, for example
        /// intK=1000,outK=10,outrangeI=5,clampequivalent=2,secondary=0.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CURRENT_SCALE
        {
            public uint intK;    /* internal scaling factor */
            public ushort outK;   /* output scaling factor */
            public uint outrangeI; /* output scaling factor */
            public ushort clampequivalent;/* max RMS clamp equivalent factor for actual mode*/
            public byte secondary;/* is current transformer */

            public override string ToString()
            {
                return string.Format("intK={0},outK={1},outrangeI={2},clampequivalent={3},secondary={4}", 
                    intK, outK, outrangeI, clampequivalent, secondary);
            }
        }


        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PROD_DATE
        {
            public byte sec;
            public byte min;
            public byte hour;
            public byte mday;
            public byte mon;
            public byte year;

            /// <summary>
            /// Adds each field as an offset to a local-time base at the start of 1900. For example,
            /// year 100, mon 5, mday 3 and hour 14 advance it by 100 years, 5 months, 3 days and 14
            /// hours. So mon 0 and mday 0 leave the base month and day unchanged.
            /// </summary>
            public DateTime GetDateTime()
            {
                return new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Local).AddYears(year).AddMonths(mon).AddDays(mday).AddHours(hour).AddMinutes(min).AddSeconds(sec);
            }
        }

        /// <summary>
        /// Packs to 84 bytes. Four uint registers and four ushort remainders come first, then the
        /// same eight with the Sub suffix, then four IP changes, ofe and bitse, and finally four
        /// last-IP values.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ENERGY_DATA
        {
            public uint ePpos;      /* active pow+ internal reg.                 */
            public uint ePneg;      /* active pow- internal reg.                 */
            public uint eQpos;      /* reactive cap internal reg.                */
            public uint eQneg;      /* reactive ind internal reg.                */
            public ushort ePpos2;    /* Active pow+ remaining internal reg.       */
            public ushort ePneg2;    /* Active pow- remaining  internal reg.      */
            public ushort eQpos2;    /* Reactive cap  remaining  internal reg.    */
            public ushort eQneg2;    /* Reactive ind  remaining  internal reg.    */
            public uint ePposSub;      /* active pow+ internal reg.                 */
            public uint ePnegSub;      /* active pow- internal reg.                 */
            public uint eQposSub;      /* reactive cap internal reg.                */
            public uint eQnegSub;      /* reactive ind internal reg.                */
            public ushort ePpos2Sub;    /* Active pow+ remaining internal reg.       */
            public ushort ePneg2Sub;    /* Active pow- remaining  internal reg.      */
            public ushort eQpos2Sub;    /* Reactive cap  remaining  internal reg.    */
            public ushort eQneg2Sub;    /* Reactive ind  remaining  internal reg.    */
            public uint ePposIP;      /* pow+ change during inst. period       */
            public uint ePnegIP;      /* pow- change during inst. period       */
            public uint eQposIP;      /* cap change during inst. period        */
            public uint eQnegIP;      /* ind change during inst. period        */
            public ushort ofe;         /* overflow register                     */
            public ushort bitse;       /* time base                             */
            public uint ePposlastIP;      /* last inst. period prirast */ 
            public uint ePneglastIP;      /* last inst. period prirast */ 
            public uint eQposlastIP;      /* last inst. period prirast */ 
            public uint eQneglastIP;      /* last inst. period prirast */
        }

        /// <summary>
        /// Takes 92 bytes: the 64-byte CHSEL block, rmsChSel and harmChSel, four uint values and
        /// four trigger ushorts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct INR_REC_SPEC
        {
            public CHSEL ipsel;
            public ushort rmsChSel;
            public ushort harmChSel;
            public uint ipnumber;
            public uint interval;
            public uint pretrig_len;
            public uint trig_len;
            public ushort trig_level;
            public ushort trig_sel;
            public ushort trig_detect;
            public ushort trig_level_detect;
        }

        /// <summary>
        /// Takes 64 bytes: four fixed ANSI strings of 16, 10, 10 and 20 bytes, the six-byte
        /// PROD_DATE and two version bytes. Unlike REC_ENTRY, it has no Iclamp field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct INSTDATA
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string firm_data;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string serial_no;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string instrument;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string user_data;
            public PROD_DATE production_date;
            public byte hw_version;
            public byte fw_version;
        }

        /// <summary>
        /// IP_HARM (6 bytes), IP_HARM_EXT (8 bytes, adding avgperc) and IP_HARM_SMP (2 bytes, avgon
        /// only) are the same sizes as IP_RMS, IP_RMS_EXT and IP_RMS_SMP, which they overlay in the
        /// unions below.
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
        /// Overlays the 6-byte RMS and harmonic entries at offset 0; both are the same size, so the
        /// union is 6 bytes.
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
        /// Applies the same overlay to the 8-byte extended entries.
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
        /// Applies the same overlay to the 2-byte single-value entries.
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
        /// Takes 84 bytes. Its first 72 bytes, CHSEL through ipnumber, match INR_REC_SPEC, so
        /// inside REC_SPEC those fields read the same whichever member is used.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IP_REC_SPEC
        {
            public CHSEL ipsel;
            public ushort rmsChSel;
            public ushort harmChSel;
            public uint ipnumber;
            public uint iplen;
            public ushort unom;
            public ushort swellPerc;
            public ushort dipPerc;
            public ushort interPerc;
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
        /// Takes 8 bytes, the same fields and layout as the first 8 bytes of IP_START_EXT.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IP_START
        {
            public ushort cookie;
            public ushort flags;
            public uint time;
        }

        /// <summary>
        /// Takes 8 bytes: cookie, rec_no and rec_type as in REC_START but without its time and ms,
        /// followed by crc.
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
        /// Takes 30 bytes. Each uint register is directly followed by its ushort remainder, unlike
        /// ENERGY_DATA, where all four uints precede the four ushorts.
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
        /// Takes 12 bytes; rec_type comes after the time and ms, not next to rec_no as in REC_END.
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
        /// Takes 22 bytes, with separate second and millisecond fields for both start and end.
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
        }

        /// <summary>
        /// Takes 20 bytes; its time and ms come last, after the wave, channel and frequency fields.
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
        }
    }
}
