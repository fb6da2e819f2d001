namespace Elsalix.PowerView.PQ
{
    using System;

    /// <summary>
    /// Exception that set when the names of two PQChannels that are being MERGED differs
    /// </summary>
    public class PQMergeChannelsNotEqualException : InvalidOperationException
    {
        public PQMergeChannelsNotEqualException()
        {
        }

    }
}
