using System;
using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Finds out which instrument model answers on a port; the answer comes through ModelDetected
    /// or ParsingError.
    /// </summary>
    public interface IModelParser : IDisposable
    {
        event EventHandler<InstrumentDetectedEventArgs> ModelDetected;

        event EventHandler<ParsingErrorEventArgs> ParsingError;

        void StartInstrumentDetection();
    }
}
