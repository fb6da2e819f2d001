/*
 * Describes one record entry by its number, optionally with a destination and its PQType. Without
 * them the type is Undefined and the destination is null. GetListOfEntryInfos wraps plain entry
 * numbers into such descriptions.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument.Instruments
{
    public class RecordEntryInfo : IRecordEntryInfo
    {
        private readonly int _entryNumber;
        private readonly string _destination;
        private readonly PQType _type;

        public RecordEntryInfo(int entryNumber)
        {
            _type = PQType.Undefined;
            _entryNumber = entryNumber;
        }


        public RecordEntryInfo(int entryNumber, string destination, PQType destinationType) : 
            this(entryNumber)
        {
            _destination = destination;
            _type = destinationType;
        }

        public int RecordEntryNumber { get { return _entryNumber; } }

        public string Destination { get { return _destination; } }

        public PQType DestinationType { get { return _type; } }

        /// <summary>
        /// Produces one entry per number in input order and keeps duplicates; an empty array gives
        /// an empty list, and null throws at the foreach.
        /// </summary>
        public static List<IRecordEntryInfo> GetListOfEntryInfos(int[] recordEntryNumbers)
        {
            var entryInfoList = new List<IRecordEntryInfo>();

            foreach (var entryNum in recordEntryNumbers)
            {
                entryInfoList.Add(new RecordEntryInfo(entryNum));
            }

            return entryInfoList;
        }
    }
}
