using System.Xml.Serialization;

#pragma warning disable 1591

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// Provides the interval type and unit information.
    /// </summary>
    public interface IIntervalInfo
    {
        /// <summary>
        /// Gets the <see cref="IntervalType"/>
        /// </summary>
        IntervalType IntervalType { get; }

        /// <summary>
        /// Gets the unit
        /// </summary>
        Unit Unit { get; }

        /// <summary>
        /// Gets the unit prefix
        /// </summary>
        UnitPrefix UnitPrefix { get; }
    }
}
