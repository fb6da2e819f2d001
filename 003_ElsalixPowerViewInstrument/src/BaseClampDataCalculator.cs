/*
 * Decodes a 16-bit clamp code, together with the CT value, hardware version and current range,
 * into native scaling constants (intK, outK, outrangeI, secondary, clampequivalent). It then turns
 * those constants into a PQClampData. Bit 9 chooses between two scaling schemes. Bits 12–15 hold a
 * primary multiplier, the low five bits pick clamp type and secondary, bit 10 marks a custom
 * clamp, and bits 7 and 8 are unit flags. The virtual members let a subclass replace single steps.
 */
using System;

using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    public class BaseClampDataCalculator : IClampDataCalculator
    {
        public virtual PQClampData GetSingleClampData(ushort Iclamp, ushort ct, ushort hw_version, double currentRange)
        {
            PQ92Native.CURRENT_SCALE scale = new PQ92Native.CURRENT_SCALE();
            ushort origIclamp = Iclamp;

            // Bit 9 (0x200) set: scaling comes from ct and the secondary chosen by bits 5–6.
            // Example: code 0x220, ct 500, range 100, hw 0. This gives secondary 5, outK 100,
            // outrangeI 500, intK 500·10·100/10 = 50000, and outrangeI ×10 = 5000.
            if ((Iclamp & (1 << 9)) == (1 << 9))
            {
                uint gain = 100;

                // Mask 0x60 keeps bits 5 and 6; the values 0x40 and 0x60 fall to default, which
                // matches 0.
                switch (Iclamp & 0x60)
                {
                    case 0:
                        scale.secondary = 1;
                        scale.clampequivalent = 5;
                        break;
                    case 0x20:
                        scale.secondary = 5;
                        scale.clampequivalent = 5;
                        break;
                    default:
                        scale.secondary = 1;
                        scale.clampequivalent = 5;
                        break;
                }

                scale.outK = ct;
                scale.outK /= scale.secondary;

                scale.outrangeI = (uint)(scale.outK * scale.clampequivalent);

                if ((Iclamp & (1 << 7)) > 0)
                {
                    // Bit 7 drops the gain to 1, so intK is divided by 10 instead of multiplied.
                    gain = 1;
                }

                scale.intK = scale.outrangeI;

                // Hardware version 10 scales intK by 12 for clamp setting 3 and by 15 for the
                // others; every other version uses 10.
                if (hw_version == 10)
                {
                    if ((Iclamp & 0x1f) == 0x3)
                        scale.intK *= 12;
                    else
                        scale.intK *= 15;
                }
                else
                {
                    scale.intK *= 10;
                }
                // Applying gain before the division by 10, so a gain of 100 multiplies by 10.
                scale.intK *= gain;
                scale.intK /= 10;

                // currentRange/10 is truncated to uint, so a range of 100 multiplies by 10 and any
                // range below 10 multiplies by 0.
                scale.outrangeI *= (uint)(currentRange / 10);
            }
            else
            {
                // Shift binds tighter than &, so this reads (Iclamp >> 12) & 0xF, the multiplier
                // in bits 12–15.
                scale.outK = (ushort)(0xF & (Iclamp) >> 12);
                scale.outrangeI = (uint)(ct * scale.outK);
                scale.outrangeI *= 1000;
                // Bit 7 or bit 8 cancels the ×1000 just applied. Example: code 0x1080 with ct 100
                // gives outK 1 and outrangeI 100000, which is divided back to 100.
                if ((Iclamp & (1 << 8)) > 0 || (Iclamp & (1 << 7)) > 0)
                    scale.outrangeI /= 1000;
                scale.intK = scale.outrangeI;
                // With bit 7 set and the hook true, the example continues to intK 1000 and
                // outrangeI 10. Otherwise intK is outrangeI ×100.
                if ((Iclamp & (1 << 7)) > 0 && ShouldMultiply_mA_x10)
                {
                    scale.intK *= 10;
                    scale.outrangeI /= 10;
                }
                else
                {
                    scale.intK *= 100;
                }
            }

            // Final scaling step. A range above 9999 multiplies intK by 1000 unless bit 9 is set.
            // A smaller range divides intK by 1000 only when bit 7 is set and bit 8 is clear, so
            // 0x1080 ends at intK 1. The /1 branches leave intK unchanged.
            if (scale.outrangeI > 9999)
            {
                if ((Iclamp & 0x200) == 0x200)
                    scale.intK /= 1;
                else
                    scale.intK *= 1000;
            }
            else
            {
                if ((Iclamp & 0x180) == 0x80)
                    scale.intK /= 1000;
                else
                    scale.intK /= 1;
            }

            if (Log.DebuggingEnabled)
            {
                Log.WriteLine(this, string.Format("CURRCLAMPSET Native (code = {0:X4}) - {1}", origIclamp, scale.ToString()));
            }

            // Iclamp is never reassigned, so the original code goes along and later steps can
            // re-read its flags.
            NativeClampConstants nativeClamp = new NativeClampConstants();
            nativeClamp.ClampCode = origIclamp;
            nativeClamp.IntK = scale.intK;
            nativeClamp.OutK = scale.outK;
            nativeClamp.OutRangeI = scale.outrangeI;
            nativeClamp.Secondary = scale.secondary;
            nativeClamp.ClampEquivalent = scale.clampequivalent;

            return GetClampDataFromNativeClamp(nativeClamp, ct, currentRange);
        }

        /// <summary>
        /// Subclasses return false to skip the ×10 intK / ÷10 range step for bit-7 codes.
        /// </summary>
        protected virtual bool ShouldMultiply_mA_x10 { get { return true; } }

        /// <summary>
        /// NativeConstants must be set first, because GetBasePrimary and GetSecondary read flags
        /// from it. ClampRatio is IntK/100000, so intK 50000 gives 0.5.
        /// </summary>
        protected virtual PQClampData GetClampDataFromNativeClamp(NativeClampConstants nativeClamp, ushort ct, double currentRange)
        {
            ushort iClamp = (ushort)nativeClamp.ClampCode;

            PQClampData clampData = new PQClampData();
            clampData.NativeConstants = nativeClamp;
            // Bits 12–15 as a number, e.g. code 0x3000 gives a multiplier of 3.
            clampData.PrimaryMultiplier = (double)((iClamp & 0xF000) >> 12);
            clampData.ClampType = GetClampType(iClamp);
            clampData.BasePrimary = GetBasePrimary(clampData, ct);
            clampData.Secondary = GetSecondary(clampData);
            clampData.ClampRatio = ((double)clampData.NativeConstants.IntK) / 100000.0d;
            clampData.SensitivityRangeInPercent = currentRange;

            if (Log.DebuggingEnabled)
            {
                Log.WriteLine(this, string.Format("Parsed ClampData (code = {0:X4}) - {1}", iClamp, clampData.ToString()));
            }

            return clampData;
        }

        /// <summary>
        /// Bit 10 marks a custom clamp and wins over the table. Otherwise the low five bits pick
        /// the type, and values 23–31 give Unknown.
        /// </summary>
        protected virtual ClampType GetClampType(ushort nativeCode)
        {
            if ((nativeCode & (1 << 10)) > 0)
            {
                return ClampType.Custom;
            }

            UInt32 settings = (UInt32)(nativeCode & 0x1F);

            switch (settings)
            {
                case 0:
                    return ClampType.A1033;
                case 1:
                    return ClampType.A1037;
                case 2:
                    return ClampType.A1037;
                case 3:
                    return ClampType.A1037;
                case 4:
                case 5:
                case 6:
                    return ClampType.A1037;
                case 7:
                case 8:
                case 9:
                    return ClampType.A1069;
                case 10:
                case 11:
                case 12:
                    return ClampType.A1122;
                case 13:
                case 14:
                case 15:
                    return ClampType.A1122;
                case 16:
                case 17:
                case 18:
                    return ClampType.A1069;
                case 19:
                case 20:
                case 21:
                case 22:
                    return ClampType.Flex;
                default:
                    return ClampType.Unknown;
            }
        }

        /// <summary>
        /// This depends only on the low five bits (2, 3 and 22 give 5, all others 1). It ignores
        /// the secondary worked out from bits 5–6 in GetSingleClampData.
        /// </summary>
        protected virtual double GetSecondary(PQClampData clampData)
        {
            switch (clampData.NativeConstants.ClampCode & 0x1F)
            {
                case (UInt32)2:
                case (UInt32)3:
                case (UInt32)22:
                    return 5.0d;
                default:
                    return 1.0d;
            }
        }

        /// <summary>
        /// With bit 9 set, the primary is ct/100 when bit 7 is set and ct otherwise. Without bit 9,
        /// bit 7 gives ct/1000, bit 8 gives ct, and neither gives 1000·ct (ct 50 gives 50000). Bit
        /// 7 is checked before bit 8 when both are set.
        /// </summary>
        protected virtual double GetBasePrimary(PQClampData clampData, ushort ct)
        {
            if (clampData.NativeConstants.ContainsFlags(0x200))
            {
                if (IsCONTROL_mA(clampData))
                {
                    return ((double)ct) / 100.0d;
                }
                else
                {
                    return (double)ct;
                }
            }
            else
            {
                if (IsCONTROL_mA(clampData))
                {
                    return ((double)ct) / 1000.0d;
                }

                if (IsCONTROL_hA(clampData))
                {
                    return (double)ct;
                }

                return (double)(1000 * ct);
            }
        }

        protected bool IsCONTROL_mA(PQClampData clampData)
        {
            return clampData.NativeConstants.ContainsFlags(0x80);
        }

        protected bool IsCONTROL_hA(PQClampData clampData)
        {
            return clampData.NativeConstants.ContainsFlags(0x100);
        }
    }
}
