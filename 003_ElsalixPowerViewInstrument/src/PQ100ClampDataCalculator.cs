/*
 * Maps a PQ100 clamp's native code to a clamp type and a secondary current for
 * BaseClampDataCalculator. Both methods read only the low five bits of the code, so only the
 * values 0 to 31 count, and codes 26 to 31 give Unknown.
 */
namespace Elsalix.PowerView.Instrument {
    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.PQ;

    public class PQ100ClampDataCalculator : BaseClampDataCalculator {
        protected override ClampType GetClampType(ushort nativeCode) {
            // Masking with 0x1F keeps bits 0 to 4. For example, native code 37 (0x25) becomes 5,
            // which returns A1099.
            ushort code = (ushort)(nativeCode & 0x1F);
            switch (code) {
                case 0:
                    return ClampType.Undefined;
                case 1:
                    return ClampType.A1099;
                case 2:
                    return ClampType.A1099;
                case 3:
                    return ClampType.A1099;
                case 4:
                    return ClampType.A1099;
                case 5:
                    return ClampType.A1099;
                case 6:
                    return ClampType.A1120;

                case 7:
                case 8:
                case 9:
                    return ClampType.A1120;

                case 10:
                case 11:
                case 12:
                    return ClampType.A1120;

                case 13:
                case 14:
                case 15:
                    return ClampType.A1120;

                // Codes 16 to 21 map to A1287, and codes 22 to 25 go back to A1099.
                case 16:
                case 17:
                case 18:
                    return ClampType.A1287;

                case 19:
                case 20:
                case 21:
                    return ClampType.A1287;

                case 22:
                case 23:
                case 24:
                case 25:
                    return ClampType.A1099;

                default:
                    return ClampType.Unknown;
            }
        }

        protected override double GetSecondary(PQClampData clampData) {
            // This uses the same five-bit mask as GetClampType, so native code 38 masks to 6 and
            // returns 5.0. Codes 5 and 25 also give 5.0, and every other code gives 1.0.
            switch (clampData.NativeConstants.ClampCode & 0x1f) {
                case 5:
                case 6:
                case 25:
                    return 5.0;
                default:
                    return 1.0;
            }
        }

        protected override bool ShouldMultiply_mA_x10 {
            get { return false; }
        }
    }
}
