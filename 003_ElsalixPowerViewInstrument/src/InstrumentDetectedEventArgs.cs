/*
 * Carries the properties of a detected instrument to event handlers. The properties are either
 * taken as given or built from a PQInstrument definition through
 * InstrumentProperties.FromInstrument, and they are fixed once constructed.
 */
using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    public class InstrumentDetectedEventArgs : EventArgs
    {
        private InstrumentProperties _instrumentModel;

        public InstrumentDetectedEventArgs(InstrumentProperties instrumentModel)
        {
            _instrumentModel = instrumentModel;
        }

        public InstrumentDetectedEventArgs(PQInstrument pqInstrumentDefinition)
        {
            _instrumentModel = InstrumentProperties.FromInstrument(pqInstrumentDefinition);
        }

        public InstrumentProperties InstrumentModel
        {
            get { return _instrumentModel; }
        }
    }
}
