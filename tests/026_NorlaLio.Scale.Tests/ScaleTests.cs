/*
 * Drives ScaleClass over a serial port: once against a Scale that sends a fixed reading, and once
 * against a port name that cannot be opened.
 */
using ScaleStandIn;
using Xunit;

namespace NorlaLio.Tests
{
    public class ScaleTests
    {
        [Fact]
        public void GetWeightReturnsWhatTheScaleSends()
        {
            // Scale sends the given reading on a port whose name it gives through PortName. The
            // using block disposes it after the test.
            using (Scale scale = new Scale("0012.45"))
            {
                ScaleClass host = new ScaleClass { Com_Port = scale.PortName };
                Assert.Equal(0, host.Com_Init());
                Assert.Equal("Port com connected", host.Status);
                string weight;
                Assert.True(host.GetWeight(out weight));
                Assert.Equal("0012.45", weight);
                // The host's port is closed before the Scale is disposed at the end of the using
                // block.
                host.sp.Close();
            }
        }

        [Fact]
        public void InitFailsAgainWhileThePortCannotOpen()
        {
            ScaleClass host = new ScaleClass { Com_Port = "/dev/no-such-scale" };
            // Init is called twice on a port that cannot open. Both calls return -1, so a failed
            // init is tried again rather than remembered.
            Assert.Equal(-1, host.Com_Init());
            Assert.Equal(-1, host.Com_Init());
        }
    }
}
