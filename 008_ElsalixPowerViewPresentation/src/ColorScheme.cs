using System;
using System.Drawing;
using System.Xml.Serialization;

using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Chart colours: a fixed base per phase, shifted by the sign and qualifier of the quantity,
    /// and darkened for each harmonic order.
    /// </summary>
    public class ColorScheme
    {
        // These colors are matching those used in the design:
        // Phase 1: Blue 
        // Phase 2: Red
        // Phase 3: Green
        // Neutral: Light blue
        private String[] phaseColors = new String[] {"#3366cc", "#cd5c5c", "#80aa00", "#28c1bc"};
        private readonly Color qualifierOffset = Color.FromArgb(60, 60, 50); // upper max, lower a bit less
        private readonly Color signOffset = Color.FromArgb(60, 50, 40); // positive max, negative a bit less
        private readonly Color phaseOffset = Color.FromArgb(45, 50, 70); // light is max, dark is a bit less, or vice versa
        private readonly Color harmOffset = Color.FromArgb(25, 30, 40); // keep it just a bit darker each harmonic or vice versa

        [XmlAttribute]
        public String Type { get { return "Default"; } set { } }

        // Gain: 0-255 value, always lightens the original color
        public static Color GetLighterColor(Color color, int gain)
        {
            // A channel is raised only when it stays below 255 - gain, so it never passes 255;
            // channels at or above that limit stay as they are.
            int maxValue = 255 - gain;
            Byte r = color.R;
            Byte g = color.G;
            Byte b = color.B;
            return Color.FromArgb(color.A, (r < maxValue) ? r + gain : r, (g < maxValue) ? g + gain : g, (b < maxValue) ? b + gain : b);
        }

        // Gain: 0-255 value, always darkens the original color
        public static Color GetDarkerColor(Color color, int gain)
        {
            Byte r = color.R;
            Byte g = color.G;
            Byte b = color.B;
            return Color.FromArgb(color.A, (r > gain) ? r - gain : 0, (g > gain) ? g - gain : 0, (b > gain) ? b - gain : 0);
        }

        // Apply offset to a base color, subtract offset if subtract=true. Never go below cC=0,0,0 and above cX=255,255,255
        public static Color GetOffsetColor(Color color, Color offset, bool subtract)
        {
            int offR = offset.R;
            int offG = offset.G;
            int offB = offset.B;
            if (subtract)
            {
                offR = -offR;
                offG = -offG;
                offB = -offB;
            }
            int r, g, b;
            r = color.R + offR;
            if (r > 255) r = 255;
            g = color.G + offG;
            if (g > 255) g = 255;
            b = color.B + offB;
            if (b > 255) b = 255;
            // After the add, a very high red and green would draw close to yellow, so all three
            // channels are lowered by 20 before the values are held to 0..255.
            if ((r > 240) && (g > 240))
            {
                r -= 20; g -= 20; b -= 20; // protects from yellowed trace color during Report screen, PC side e.g.
            }
            if (r < 0) r = 0;
            if (g < 0) g = 0;
            if (b < 0) b = 0;
            return Color.FromArgb(r, g, b);
        }

        public Color GetTotalsColor()
        {
            return ColorTranslator.FromHtml("#b830bd");
        }

        // Phase # 1-3, PhaseNO=0 for totals or N line
        public Color GetPhaseColor(int phaseNo)
        {
            // Phase 0 maps to the fourth entry, the neutral colour; phaseNo must lie in 0..3 or
            // the array index fails.
            if (phaseNo == 0) phaseNo = 4;
            phaseNo--;
            return ColorTranslator.FromHtml(phaseColors[phaseNo]);
        }

        // Line # 1-3 (3-4 wire), LineNO=0 for Ni line (4 wire)
        public Color GetLineColor(int phaseNo)
        {
            return GetOffsetColor(GetPhaseColor(phaseNo), phaseOffset, true);
        }

        public Color GetColor(QuantityInfo quantityInfo)
        {
            if (quantityInfo.IsSingleHarmonic || quantityInfo.IsInterharmonic)
            {
                return GetColor(quantityInfo.PhaseNumber, quantityInfo.HarmonicNumber);
            }
            else
            {
                return GetColor(quantityInfo.QuantityType, quantityInfo.PhaseType, quantityInfo.PhaseNumber);
            }
        }

        public Color GetColor(int phaseNo, int harmNo)
        {
            Color col = GetPhaseColor(phaseNo);
            // Each harmonic above the first darkens by 10 per channel, stopping early once the
            // colour reaches black, e.g. order 5 darkens by 40.
            while ((harmNo > 1) && ((col.R > 0) || (col.G > 0) || (col.B > 0)))
            {
                col = GetDarkerColor(col, 10);
                harmNo--;
            }
            return col;
        }

        public Color GetColor(QuantityType quantityType, PhaseType phaseType, int p)
        {
            QuantityType qt = PQConversion.GetQuantityTypeWithoutQualifierAndSign(quantityType);
            QuantitySign qs = PQConversion.GetQuantitySign(quantityType);
            Qualifier ql = PQConversion.GetQualifier(quantityType);
            Color phaseCol;
            // Predefined color for each phase
            switch (phaseType)
            {
                case PhaseType.Phase:
                    phaseCol = GetPhaseColor(p);
                    break;
                case PhaseType.Line:
                    phaseCol = GetLineColor(p);
                    break;
                case PhaseType.Totals:
                    phaseCol = GetTotalsColor();
                    break;
                default:
                    phaseCol = Color.LightGray;
                    break;
            }
            // The sign shift is applied first and the qualifier shift is applied to that result,
            // so both offsets combine and each step is held to 0..255.
            switch (qs)
            {
                case QuantitySign.Positive:
                    phaseCol = GetOffsetColor(phaseCol, signOffset, false);
                    break;
                case QuantitySign.Negative:
                    phaseCol = GetOffsetColor(phaseCol, signOffset, true);
                    break;
            }
            switch (ql)
            {
                case Qualifier.UpperLimit:
                    phaseCol = GetOffsetColor(phaseCol, qualifierOffset, false);
                    break;
                case Qualifier.LowerLimit:
                    phaseCol = GetOffsetColor(phaseCol, qualifierOffset, true);
                    break;
            }
            return phaseCol;
        }
    }
}
