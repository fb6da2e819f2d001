using System;
using System.Threading;

namespace Elsalix.PowerView.Common
{
	public class Condition
	{
		/// <summary>
		/// Waits for a condition to become true. It will sleep in 50 millisecond sleep interals
		/// until the condition is true.
		/// </summary>
		/// <param name="condition">The condition (lambda/delegate) to wait for</param>
		/// <param name="timeoutMs">The timeout in ms. If the timeout expires while waiting this method will return false</param>
		/// <returns>true if the condition has been triggered, otherwise - false</returns>
		public static bool WaitForTrue(Func<bool> condition, int timeoutMs)
		{
			const int SLEEP_INTERVAL = 50;
			int ctr = 0;

			if (condition())
				return true;

			// Turns the timeout into a count of 50 ms sleeps, dropping any remainder: 120 ms gives
			// 2 waits. Under 50 ms, the condition is only checked again, with no wait.
			timeoutMs = timeoutMs / SLEEP_INTERVAL;

			if (timeoutMs == 0)
				return condition();

			while (ctr++ < timeoutMs)
			{
				if (condition())
					return true;

				Thread.Sleep(SLEEP_INTERVAL);
			}

			return false;
		}
	}
}
