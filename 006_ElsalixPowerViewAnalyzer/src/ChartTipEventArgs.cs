/*
 * Carries a chart hit's series index, point index and hit type to event subscribers, plus a Text
 * that stays null unless a subscriber sets it; ChartEvents copies a non-null Text into the
 * tooltip.
 */
using System;
using ChartFX.WinForms;

namespace Elsalix.PowerView.Analyzer
{
    class ChartTipEventArgs : EventArgs
    {
        int point, series;
        string text;

        HitType hitType;

        public HitType HitType
        {
            get { return hitType; }
            set { hitType = value; }
        }
 
        public int Point
        {
            get { return point; }
            set { point = value; }
        }
        public int Series
        {
            get { return series; }
            set { series = value; }
        }
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public ChartTipEventArgs(int series, int point, HitType hitType)
        {
            this.point = point;
            this.series = series;
            this.hitType = hitType;
        }
    }
}
