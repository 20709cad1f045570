using System.Threading;
using Xunit;

namespace Obdalin.CYTELIO.DAL.Tests
{
    public class HiPerfTimerTests
    {
        [Fact]
        public void Duration_MeasuresTheTimeBetweenStartAndStop()
        {
            // The performance counter comes from kernel32 (the Win32 stand-in under Mono).
            var timer = new HiPerfTimer();
            timer.Start();
            Thread.Sleep(120);
            timer.Stop();
            Assert.InRange(timer.Duration, 0.1, 2.0);
        }
    }
}
