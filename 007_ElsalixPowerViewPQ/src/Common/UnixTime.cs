using System;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// A time as the instruments keep it: whole seconds since 1970-01-01 00:00:00, with no time
    /// zone of its own.
    /// </summary>
    public class UnixTime
    {
        /// <summary>
        /// The time that a zero count stands for; instruments also write it for a time not set.
        /// </summary>
        public static readonly DateTime MinUnixDateTime = new DateTime(1970, 1, 1, 0, 0, 0);

        private readonly uint _time;

        public UnixTime(uint time)
        {
            _time = time;
        }

        /// <summary>
        /// Seconds since <see cref="MinUnixDateTime"/>.
        /// </summary>
        public uint Time
        {
            get { return _time; }
        }

        public static DateTime ConvertToDateTime(uint seconds)
        {
            return ConvertToDateTime(seconds, 0);
        }

        public static DateTime ConvertToDateTime(uint seconds, uint milliseconds)
        {
            return MinUnixDateTime.AddSeconds(seconds).AddMilliseconds(milliseconds);
        }

        /// <summary>
        /// Whole seconds only: the milliseconds of the time are dropped.
        /// </summary>
        public static UnixTime FromDateTime(DateTime dateTime)
        {
            return new UnixTime((uint)(dateTime - MinUnixDateTime).TotalSeconds);
        }
    }
}
