using System;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// One shared <see cref="Random"/> for the whole program, safe to call from any thread.
    /// </summary>
    public static class StaticRandom
    {
        private static readonly Random _random = new Random();

        /// <summary>
        /// A number from 0 up to, but not including, maxValue.
        /// </summary>
        public static int Next(int maxValue)
        {
            lock (_random)
            {
                return _random.Next(maxValue);
            }
        }

        /// <summary>
        /// A number from minValue up to, but not including, maxValue.
        /// </summary>
        public static int Next(int minValue, int maxValue)
        {
            lock (_random)
            {
                return _random.Next(minValue, maxValue);
            }
        }
    }
}
