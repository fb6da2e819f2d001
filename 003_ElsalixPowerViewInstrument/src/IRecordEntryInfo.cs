using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// A record entry to download and the site or subsite the downloaded record goes to.
    /// </summary>
    public interface IRecordEntryInfo
    {
        int RecordEntryNumber { get; }

        /// <summary>
        /// ID of the destination site or subsite; null for none.
        /// </summary>
        string Destination { get; }

        PQType DestinationType { get; }
    }
}
