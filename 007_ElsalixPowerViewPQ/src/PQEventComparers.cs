namespace Elsalix.PowerView.PQ
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Used to sort events in order of their occurrence during the recording period.
    /// </summary>
    internal class SingleEventNumberComparer : IComparer<PQEvent>
    {
        public int Compare(PQEvent x, PQEvent y)
        {
            // The difference is truncated to int and can overflow for far-apart numbers.
            return (int)(x.Number - y.Number);
        }
    }

    /// <summary>
    /// Used to sort events in order of their occurrence during the recording period.
    /// </summary>
    internal class SingleEventStartTimeComparer : IComparer<PQEvent>
    {
        public int Compare(PQEvent x, PQEvent y)
        {
            // Equal start times fall back to end time.
            if(x.StartTime != y.StartTime)
                return x.StartTime.CompareTo(y.StartTime);

            return x.EndTime.CompareTo(y.EndTime);
        }
    }
}
