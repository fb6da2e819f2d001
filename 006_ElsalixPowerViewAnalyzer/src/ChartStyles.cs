/*
 * Builds the styling of chart series from a fixed twelve-entry palette with lighter and
 * transparent variants. Its Set methods append SeriesConfiguration and FieldMap entries to a
 * ChartDataSetup. SetSeriesStyle adds a line series with a Value field. SetBandAreaMin adds a
 * shaded area series with a FromValue field. SetBandAreaMax adds only a Value field and no series.
 * Line width, dash style, gallery and color come from the measurement's interval type, the axis's
 * quantity and range flags, and the current display settings.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using ChartFX.WinForms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer
{
    class ChartStyles
    {
        /// <summary>
        /// Each RGB channel below MaxRGBComponent (230) is raised by ColorGain (25), and a channel
        /// at 230 or more is left as is, so the sum stays within a byte: at most 229 + 25 = 254.
        /// </summary>
        const int ColorGain = 25;
        const int MaxRGBComponent = 0xe6;

        /// <summary>
        /// The three arrays are index-aligned, with one entry per palette color, and hold OLE color
        /// values produced by ColorTranslator.ToOle.
        /// </summary>
        readonly uint[] colors;
        readonly uint[] colorsLighter;
        readonly uint[] colorsTransparent;

        readonly DashStyle[] style = { DashStyle.Solid, DashStyle.Solid, DashStyle.Solid, DashStyle.Dash };

        Chart chart;
        ChartData chartData;

        public uint DefaultBackColor;
        public uint DefaultLineColor;

        public ChartStyles(object chart, ChartData chartData)
        {
            this.chart = chart as Chart;
            this.chartData = chartData;

            string[] htmlColors = { "#3366cc", "#cd5c5c", "#739100", "#48d1cc", "#092c99", "#8b0000",
                "#295a11", "#008080", "#ff69b4", "#c71585", "#ff8c00", "#40b040" };

            colors = new uint[htmlColors.Length];
            colorsLighter = new uint[htmlColors.Length];
            colorsTransparent = new uint[htmlColors.Length];

            for (int i = 0; i < htmlColors.Length; i++)
            {
                System.Drawing.Color dc = System.Drawing.ColorTranslator.FromHtml(htmlColors[i]);
                byte R = dc.R;
                byte G = dc.G;
                byte B = dc.B;

                // Worked example for "#3366cc": R 51 becomes 76, G 102 becomes 127, and B 204
                // becomes 229, because each is below 230.
                System.Drawing.Color lighter = System.Drawing.Color.FromArgb( 128,
                     R < MaxRGBComponent ? R + ColorGain : R,
                     G < MaxRGBComponent ? G + ColorGain : G,
                     B < MaxRGBComponent ? B + ColorGain : B );

                colors[i] = (uint)System.Drawing.ColorTranslator.ToOle( dc );

                colorsLighter[i] = (uint)System.Drawing.ColorTranslator.ToOle(lighter);

                // The transparent variant is the lighter OLE value with 0x28 ORed into its top
                // byte.
                colorsTransparent[i] = 0x28000000u | colorsLighter[i];
            }

            DefaultBackColor = 0x3C000000u | (uint)System.Drawing.ColorTranslator.ToOle( System.Drawing.ColorTranslator.FromHtml( "#BFEBB8" ) );
            // Index 11 is the last palette entry, "#40b040", so the palette must keep at least
            // twelve entries or this line throws.
            DefaultLineColor = colors[11];
        }

        /// <summary>
        /// Phase colors come from the current settings' text color scheme, not from the palette in
        /// this class.
        /// </summary>
        public System.Drawing.Color GetPhaseColor(int phaseNo)
        {
            return SettingsHelper<ViewOptions>.Current.Display.TextColorScheme.GetPhaseColor( phaseNo );
        }

        /// <summary>
        /// The series takes the chart's current gallery and the axis color, and its field is named
        /// "Field" plus itemNo; for example, itemNo 3 maps "Field3" as a plain value.
        /// </summary>
        public void SetSeriesStyle( int itemNo, int seriesNo, ChannelAxis channelAxis, ValueMeasurement interval, ChartDataSetup setup )
        {
            Log.DebugWriteLine( this, "SetSeriesStyle start" );
            SeriesConfiguration sc = new SeriesConfiguration( Localization.GetSymbolPhaseUnitInterval((IPQMeasurementInfo)interval), chart.Gallery, channelAxis.Color );
            sc.LineWidth = GetWidth( interval );
            sc.AxisID = channelAxis.Properties.ActualAxisID;
            // Only the active and apparent energy categories switch to a step chart; every other
            // quantity keeps the chart's gallery even when the setting is on.
            if (SettingsHelper<ViewOptions>.Current.Display.DisplayPowerAndEnergyUsingStepChart)
            {
                if (channelAxis.Intervals.QuantityInfo.QuantityCategory == QuantityCategory.ActiveEnergy ||
                    channelAxis.Intervals.QuantityInfo.QuantityCategory == QuantityCategory.ApparantEnergy)
                    sc.Gallery = ChartFX.WinForms.Gallery.Step;
            }

            // Average intervals draw dotted and RmsMax and 30-second maximum intervals draw
            // dashed; every other interval type keeps the style SeriesConfiguration gives it by
            // default.
            if (IntervalTypeFilters.IsAvgOn(interval.IntervalType))
            {
                sc.LineStyle = DashStyle.Dot;
            }
            else if (interval.IntervalType == IntervalType.RmsMax
                   || interval.IntervalType == IntervalType._30sMaximum)
            {
                sc.LineStyle = DashStyle.Dash;
            }

            setup.Series.Add(sc);
            setup.Fields.Add( new FieldMap( "Field" + itemNo, FieldUsage.Value ) );
            Log.DebugWriteLine( this, "SetSeriesStyle done" );
        }

        public void SetBandAreaMin( int itemNo, int seriesNo, ChannelAxis channelAxis, ValueMeasurement interval, ChartDataSetup setup )
        {
            Log.DebugWriteLine( this, "SetBandAreaMin" );
            // The area series is labeled with the symbol, phase and unit plus "(range)", and it
            // always uses the Area gallery, whatever the chart's gallery is.
            SeriesConfiguration sc = new SeriesConfiguration( Localization.GetSymbolPhaseUnit((ISupportQuantityUnit)interval) 
                + "(range)", Gallery.Area );
            if (SettingsHelper<ViewOptions>.Current.Display.ChartUseTransparency)
            {
                sc.Color = GetTransparentColor(channelAxis.Color);
            }
            else
            {
                sc.Color = GetLighterColor(channelAxis.Color);
            }
            Log.DebugWriteLine( this, "LineWidth/Style tic" );
            // A min/max range axis gets its width from the interval type and a dotted style for
            // 3-second data; any other axis draws its lower bound at width 1. The axis ID is set
            // in both branches.
            if (channelAxis.IsMinMaxRange)
            {
                sc.LineWidth = GetWidth( interval );
                sc.AxisID = channelAxis.Properties.ActualAxisID;
                if (interval.IntervalType == IntervalType._3s)
                {
                    sc.LineStyle = DashStyle.Dot;
                }
            }
            else
            {
                // minimum shall have minimum line width
                sc.LineWidth = 1.0f;
                sc.AxisID = channelAxis.Properties.ActualAxisID;
            }
            setup.Series.Add(sc);
            // FromValue marks this field as the lower edge of the band; the upper edge comes from
            // the Value field that SetBandAreaMax adds.
            setup.Fields.Add( new FieldMap( "Field" + itemNo, FieldUsage.FromValue ) );
            Log.DebugWriteLine( this, "LineWidth/Style tac" );
        }

        /// <summary>
        /// Uses the same gain rule as the palette in the constructor and returns the color with
        /// alpha 128.
        /// </summary>
        System.Drawing.Color GetLighterColor(System.Drawing.Color color)
        {
            byte R = color.R;
            byte G = color.G;
            byte B = color.B;

            return System.Drawing.Color.FromArgb( 128,
                 R < MaxRGBComponent ? R + ColorGain : R,
                 G < MaxRGBComponent ? G + ColorGain : G,
                 B < MaxRGBComponent ? B + ColorGain : B );
        }

        System.Drawing.Color GetTransparentColor(System.Drawing.Color color)
        {
            // Sets alpha 128 on the result of GetLighterColor.
            return System.Drawing.Color.FromArgb(128, GetLighterColor(color));
        }

        public void SetBandAreaMax( int itemNo, int seriesNo, ChannelAxis channelAxis, ValueMeasurement interval, ChartDataSetup setup )
        {
            // Adds no series, only the Value field that gives the upper edge of the band.
            setup.Fields.Add( new FieldMap( "Field" + itemNo, FieldUsage.Value ) );
        }

        short GetWidth( IPQMeasurementInfo pqCommonQuantityData )
        {
            // Ten-minute aggregated and 200 ms data draw at width 1, and every other interval type
            // at width 2.
            if ((pqCommonQuantityData.IntervalType == IntervalType.TenMinAggregated) ||
                (pqCommonQuantityData.IntervalType == IntervalType._200ms))
                return 1;
            else
                return 2;
        }

        /// <summary>
        /// Maps a quantity to a palette index. Totals give 6, and a phase number t gives t - 1,
        /// with phase 0 treated as 4. For example, phase 2 gives 1, phase 0 gives 3, and phase 20
        /// gives 19, which is clamped to 11, the last index.
        /// </summary>
        int GetIndex( IPQMeasurementInfo pqCommonData )
        {
            int n = 0;
            if (pqCommonData.QuantityInfo.PhaseType == PhaseType.Totals)
                n = 6;
            else
            {
                int t = pqCommonData.QuantityInfo.PhaseNumber;
                if (t == 0)
                    t = 4;
                n = t - 1;
            }

            if (n >= colors.Length)
                n = colors.Length - 1;

            return n;
        }
    }
}
