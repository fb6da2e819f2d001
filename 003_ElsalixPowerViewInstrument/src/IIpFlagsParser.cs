using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Reads the interval flag word of a model into IpFlags.
    /// </summary>
    public interface IIpFlagsParser
    {
        IpFlags GetFlags(uint flags);
    }
}
