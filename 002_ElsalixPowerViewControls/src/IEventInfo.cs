using System;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// One event as the event chart draws it: a named span of time on one phase at one signal
    /// level.
    /// </summary>
    public interface IEventInfo
    {
        string Name { get; }

        string Description { get; }

        int SignalLevel { get; }

        DateTime Start { get; }

        DateTime Stop { get; }

        int PhaseNo { get; }
    }
}
