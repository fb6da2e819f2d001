namespace Elsalix.PowerView.PQ
{
    using System;

    /// <summary>
    /// Exception that set when merging of two records is not possible because of overlapping dat and time
    /// </summary>
    public class PQMergeRecordsOverlapException : InvalidOperationException
    {
        public PQMergeRecordsOverlapException()
        {

        }
    }
}
