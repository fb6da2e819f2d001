/*
 * Keeps a caller-supplied instrument list current by serial number: an incoming instrument
 * refreshes the matching entry or is appended, and the batch overload sends each item through the
 * same single-item path.
 */
namespace Elsalix.PowerView.RemoteConnection
{
    using System.Collections.Generic;

    public class KnownInstrumentsManager
    {
        private readonly IList<KnownInstrument> _instruments;

        public KnownInstrumentsManager(IList<KnownInstrument> instrumentList)
        {
            _instruments = instrumentList;
        }

        public void UpdateList(KnownInstrument instrument)
        {
            foreach (var instr in _instruments)
            {
                if (instr.SerialNumber == instrument.SerialNumber)
                {
                    instr.LastSeen = instrument.LastSeen;
                    instr.FirmwareVersion = instrument.FirmwareVersion;
                    // Only the first match changes; its other fields stay, and the incoming object
                    // is not stored.
                    return;
                }
            }

            _instruments.Add(instrument);
        }

        public void UpdateList(IEnumerable<KnownInstrument> instruments)
        {
            foreach (var instrument in instruments)
                UpdateList(instrument);
        }
    }
}
