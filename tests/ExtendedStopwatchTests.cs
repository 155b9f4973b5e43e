/*
 * Checks that ExtendedStopwatch.Start times a using block and calls back exactly once, on the
 * first Dispose. Result stays fixed afterwards, even as more time passes.
 */
using System;
using System.Threading;
using _prironor.ApplicationExtensions.Performance;
using Xunit;

namespace pelranor.Tests
{
    public class ExtendedStopwatchTests
    {
        [Fact]
        public void TimesABlockAndCallsBackOnceOnDisposeWithAFrozenResult()
        {
            var calls = 0;
            var reported = TimeSpan.Zero;
            var watch = ExtendedStopwatch.Start(t => { calls++; reported = t; });
            using (watch)
            {
                Thread.Sleep(30);
                Assert.Equal(0, calls);
            }

            Assert.Equal(1, calls);
            // The lower bound of 25 ms is below the 30 ms slept, leaving room for timer
            // resolution.
            Assert.True(reported >= TimeSpan.FromMilliseconds(25), reported.ToString());
            Thread.Sleep(20);
            // A second Dispose neither calls back again nor updates the measured time.
            watch.Dispose();
            Assert.Equal(1, calls);
            Assert.Equal(reported, watch.Result);
        }
    }
}
