using System;

#pragma warning disable 1591

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// Represents a basic interval type like MIN, MAX, AVG, etc
    /// <remarks>
    /// This interval type specification is independent of decorations 
    /// like GROUPED or POINTFORM, etc.
    /// </remarks>
    /// </summary>
    [Flags]
    public enum BasicIntervalType
    {
        /// <summary>
        /// None is 0, so testing for it with a bitwise AND is always true.
        /// </summary>
        None = 0,
        /// <summary>
        /// Indicates minimum
        /// </summary>
        Min = 1,
        /// <summary>
        /// Indicates maximum
        /// </summary>
        Max = 2,
        /// <summary>
        /// Indicates average
        /// </summary>
        Avg = 4,
        /// <summary>
        /// Indicates average on
        /// </summary>
        AvgOn = 8,
        /// <summary>
        /// Indicates the 0-2 cycle values
        /// </summary>
        Cycle0_2 = 16,
    }
}
