/*
 * Orders floats by magnitude alone, ignoring sign and treating NaN as zero, so -3 and 3 compare
 * equal.
 */
namespace Elsalix.PowerView.PQ
{
    using System;
    using System.Collections.Generic;

    public class CompareByAbsoluteValue : IComparer<Single>
    {
        public int Compare(Single fx, Single fy)
        {
            if (Single.IsNaN(fx))
                fx = 0;
            if (Single.IsNaN(fy))
                fy = 0;

            return Math.Sign(Math.Abs(fx) - Math.Abs(fy));
        }
    }
}
