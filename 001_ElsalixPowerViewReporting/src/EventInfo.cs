/*
 * Holds one event as the chart plots it: phase number, magnitude in percent of nominal, duration
 * in seconds, and the source object in Tag. FromPQEvent builds an instance from a PQEvent.
 * Equality and hashing use the same three numeric fields, so equal events hash alike.
 */
using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Reporting
{
    public class EventInfo : IEquatable<EventInfo>
    {
        public byte PhaseNo { get; set; }
        public double RecordedValue { get; set; }
        public double DurationSeconds { get; set; }
        public object Tag { get; set; }

        /// <summary>
        /// Tag is ignored, so events from different sources with equal numbers compare equal.
        /// Because of the double comparisons, an event with a NaN field equals only itself, through
        /// the reference check.
        /// </summary>
        public bool Equals(EventInfo other)
        {
            if (other == null) { return false; }
            if (object.ReferenceEquals(this, other)) { return true; }

            return
                PhaseNo == other.PhaseNo &&
                RecordedValue == other.RecordedValue &&
                DurationSeconds == other.DurationSeconds;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EventInfo);
        }

        public override int GetHashCode()
        {
            const int prime = 31;

            int result = 17;
            result = result * prime + PhaseNo;
            result = result * prime + RecordedValue.GetHashCode();
            result = result * prime + DurationSeconds.GetHashCode();
            return result;
        }

        public static EventInfo FromPQEvent(PQEvent evt, double nominalVoltage, double gridFreq)
        {
            // Example: 1500 ms and 115 V recorded against a 230 V nominal give 1.5 s and 50%.
            var durationSeconds = evt.DurationMs / 1000.0;
            var value = (double)evt.RecordedValue / nominalVoltage * 100.0;
            var phase = (byte)evt.PhaseNo;

            return new EventInfo()
            {
                DurationSeconds = durationSeconds,
                PhaseNo = phase,
                RecordedValue = value,
                Tag = evt
            };
        }
    }
}
