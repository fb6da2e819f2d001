/*
 * Hands downloaded record entries to handlers through a public field holding the same array that
 * was passed in.
 */
using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    public class RecordListDownloadedEventArgs : EventArgs
    {
        public IntermediateData[] RecordEntryList;

        public RecordListDownloadedEventArgs(IntermediateData[] recordEntryList)
        {
            RecordEntryList = recordEntryList;
        }
    }
}
