/*
 * Checks a one-shot watchdog timer and the watchdog of an async processor. The timer fires once
 * per Start and not at all once stopped. The processor's watchdog stays silent in standby and
 * fires while the processor runs. ForceStop ends both states and runs the final cleanup.
 */
using System.Threading;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Xunit;

namespace PowerView.Tests.Connections
{
    public class WatchdogTests
    {
        [Fact]
        public void WatchdogTimerExpiresOnceUnlessStopped()
        {
            var timer = new WatchdogTimer(100);
            int expired = 0;
            timer.TimeExpired += (s, e) => Interlocked.Increment(ref expired);

            timer.Start();
            SpinWait.SpinUntil(() => expired > 0, 5000);
            // Waiting well past the 100 ms period shows that the timer did not restart itself.
            Thread.Sleep(300);
            Assert.Equal(1, expired);

            timer.Start();
            Thread.Sleep(30);
            // Stopped 30 ms into its 100 ms period, the timer must not fire.
            timer.Stop();
            Thread.Sleep(300);
            Assert.Equal(1, expired);
        }

        [Fact]
        public void ProcessorWatchdogFiresOnlyWhileRunningAndQuiet()
        {
            using (var processor = new QuietProcessor())
            {
                processor.Standby();
                Thread.Sleep(300);
                // In standby the 100 ms watchdog never fires, even after 300 ms.
                Assert.Equal(0, processor.Timeouts);

                processor.Start();
                SpinWait.SpinUntil(() => processor.Timeouts > 0, 5000);
                // Timeouts rose while running; the range allows a few more to land before the
                // count is read.
                Assert.InRange(processor.Timeouts, 1, 3);
                Assert.True(processor.IsRunning);

                processor.ForceStop();
                Assert.False(processor.StandbyOrRunning);
                Assert.True(processor.CleanedUp);
            }
        }

        private class QuietProcessor : AsyncProcessor
        {
            public int Timeouts;
            public bool CleanedUp;

            public QuietProcessor() : base("QuietProcessor") { }

            /// <summary>
            /// The body does no work; a 5 ms loop delay keeps the loop turning quickly.
            /// </summary>
            protected override void MainLoopBody() { LoopDelayInMs = 5; }
            protected override void FinalCleanup() { CleanedUp = true; }
            protected override bool ShouldStopRunning { get { return false; } }
            protected override void OnWatchdogTimeout() { Timeouts++; }
            /// <summary>
            /// A 100 ms watchdog makes timeouts come soon within the test's waits.
            /// </summary>
            public override int WatchdogTime { get { return 100; } }
        }
    }
}
