/*
 * Event-argument types hand a PQData, a raw byte array or a PQInstrument to event handlers. The
 * PQData and instrument payloads have public setters, so they can be replaced after construction.
 */
using System;

namespace Elsalix.PowerView.PQ
{
	public class PQDataEventArgs : EventArgs
	{
        private PQData _pqData;

        public PQDataEventArgs(PQData pqData)
        {
            _pqData = pqData;
        }

        public PQData PQData
        {
            get { return _pqData;  }
            set { _pqData = value; }
        }
    }

    public class FlashDataEventArgs : PQDataEventArgs
    {
        /// <summary>
        /// Stores the array reference as passed in; this class makes no copy.
        /// </summary>
        private byte[] _rawData;

        public byte[] RawData
        {
            get { return _rawData; }
        }

        /// <summary>
        /// Passes null to the base, so PQData starts out null; handlers read the payload from
        /// RawData.
        /// </summary>
        public FlashDataEventArgs(byte[] rawData)
            : base(null)
        {
            _rawData = rawData;
        }
    }

	public class PQInstrumentEventArgs : EventArgs
	{
        private PQInstrument _inst;

        public PQInstrumentEventArgs(PQInstrument instrument)
        {
            _inst = instrument;
        }

        public PQInstrument Instrument
        {
            get { return _inst;  }
            set { _inst = value; }
        }
    }
}
