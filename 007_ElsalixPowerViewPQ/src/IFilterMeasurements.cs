using System;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// Provides ability to filter measurement.
    /// <remarks>
    /// Would be better if tools supported this interface natively instead of casting.
    /// </remarks>
    /// </summary>
    public interface IFilterMeasurements
    {
        /// <summary>
        /// Filters and returns the measurements which match the given criteria
        /// </summary>
        /// <param name="channelCriteriaMatch">The channel filter</param>
        /// <param name="measurementCriteriaMatch">The measurement filter</param>
        /// <returns>A list with filtered measurements</returns>
        SmartPQMList GetMeasurements(Predicate<QuantityInfo> channelCriteriaMatch, Predicate<IntervalType> measurementCriteriaMatch);

        /// <summary>
        /// Filters and returns the measurements which match the given criteria
        /// </summary>
        /// <param name="channelCriteriaMatch">The channel filter</param>
        /// <returns>A list with filtered measurements</returns>
        SmartPQMList GetMeasurements(Predicate<QuantityInfo> channelCriteriaMatch);
    }

    /// <summary>
    /// Defines the limit for an instrument event
    /// </summary>
    public interface IEventThreshold
    {
        /// <summary>
        /// Gets the description
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the <see cref="QuantityType"/>
        /// </summary>
        QuantityType QuantityType { get; }

        /// <summary>
        /// Gets the <see cref="EventType"/>
        /// </summary>
        EventType EventType { get; }

        /// <summary>
        /// Gets the event limit value.
        /// </summary>
        double Threshold { get; }
    }
}
