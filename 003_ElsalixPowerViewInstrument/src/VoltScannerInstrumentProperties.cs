/*
 * Describes a VoltScanner instrument: it keeps the calibration constants and header checksum
 * passed in and builds a fixed PQInstrument definition. It also reports that it holds only one
 * record and creates a VoltScannerParser for a given port.
 */
using System;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class VoltScannerInstrumentProperties : PQ92InstrumentProperties
    {
        private readonly IVoltScannerCalibConstants _calibConstants;
        private readonly byte _headerChecksum;
        public VoltScannerInstrumentProperties(IVoltScannerCalibConstants consts, byte headerChecksum)
        {
            _calibConstants = consts;
            _headerChecksum = headerChecksum;
            // LastConnected is taken from DateTime.Now when this object is constructed, not when a
            // connection happens.
            PQInstrumentDefinition = new PQInstrument()
                {
                    Family = Family.VoltScanner,
                    Company = "Elsalix",
                    Model = "MI2130",
                    Name = "VoltScanner",
                    LastConnected = DateTime.Now
                };
        }


        public IVoltScannerCalibConstants CalibConstants
        {
            get { return _calibConstants; }
        }

        public byte HeaderChecksum
        {
            get { return _headerChecksum; }
        }

        public override bool CanContainMultipleRecords
        {
            get { return false; }
        }

        /// <summary>
        /// Each call creates a new parser bound to this instance and the given port.
        /// </summary>
        internal override IParser GetParser(PortWrapper portWrapper)
        {
            return new VoltScannerParser(this, portWrapper);
        }
    }
}
