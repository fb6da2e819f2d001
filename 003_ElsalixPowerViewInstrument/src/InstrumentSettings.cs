/*
 * Declares an instrument settings type with no members beyond ConnectionSettings.
 */
using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.Instrument
{
    public class InstrumentSettings : ConnectionSettings
    {

    }
}
