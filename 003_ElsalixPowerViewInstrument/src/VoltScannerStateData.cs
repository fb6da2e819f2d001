using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// What VoltScannerParser learns from the record header and keeps for decoding the record
    /// body.
    /// </summary>
    internal class VoltScannerStateData
    {
        public VSBasicSettings Settings;
        public DateTime ReferenceTime;
        public DateTime StartTime;
        public ICalibConsts Consts;
        public int RecLengthInBytes;
        public VoltScannerEventSettings EventSettings;
        public VoltScannerPeriodicsSettings PeriodicsSettings;

        /// <summary>
        /// A partial interrupt whose end packet has not arrived yet.
        /// </summary>
        public PQEvent PartialInterrupt;
    }
}
