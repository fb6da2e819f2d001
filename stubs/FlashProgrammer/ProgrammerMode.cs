// Stands in for the instrument flash programmer: the modes the Updater starts it in.
using System;

namespace Elsalix.PowerView.Flash
{
    [Flags]
    public enum ProgrammerMode
    {
        /// <summary>The firmware file is given; the wizard does not ask for it.</summary>
        SourceAndDestinationProvided = 1,
        /// <summary>The wizard warns before it programs the instrument.</summary>
        WarningMode = 2
    }
}
