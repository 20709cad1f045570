/*
 * Measures elapsed time with the Windows performance counter and writes it to the
 * "Obdalin.DALTimer" log. The counter frequency is read once in the constructor. Start and Stop
 * store raw counter values, and Duration divides their difference by the frequency.
 * CreateAndStartTimer and StopAndLogTimerDuration wrap the usual sequence of starting, doing the
 * work, then stopping and logging.
 */
using System.ComponentModel;
using System.Threading;
using System.Runtime.InteropServices;
using log4net;

namespace Obdalin.CYTELIO.DAL
{
    public class HiPerfTimer
    {
        private static ILog log = LogManager.GetLogger("Obdalin.DALTimer");

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);

        private long startTime, stopTime;
        private long freq;

        // Constructor
        public HiPerfTimer()
        {
            startTime = 0;
            stopTime = 0;

            // QueryPerformanceFrequency returns false when the counter is not available; the
            // Win32Exception then carries the last Win32 error.
            if (QueryPerformanceFrequency(out freq) == false)
            {
                // high-performance counter not supported 
                throw new Win32Exception();
            }
        }

        // Start the timer
        public void Start()
        {
            // lets do the waiting threads their work
            Thread.Sleep(0);

            // Sleep(0) gives up the rest of the time slice before the start value is read.
            QueryPerformanceCounter(out startTime);
        }

        // Stop the timer
        public void Stop()
        {
            QueryPerformanceCounter(out stopTime);
        }

        // Returns the duration of the timer (in seconds)
        public double Duration
        {
            get
            {
                // Example: a frequency of 10,000,000 and a difference of 25,000,000 give 2.5 s,
                // and DurationInMiliseconds gives 2500. The value is meaningful only after Start
                // and then Stop.
                return (double)(stopTime - startTime) / (double)freq;
            }
        }

        // Returns the duration of the timer (in miliseconds)
        public double DurationInMiliseconds
        {
            get
            {
                return Duration * 1000;
            }
        }

        public static HiPerfTimer CreateAndStartTimer()
        {
            var hiPerfTimer = new HiPerfTimer();
            hiPerfTimer.Start();
            return hiPerfTimer;
        }

        public void StopAndLogTimerDuration(string info)
        {
            this.Stop();
            // Stops first, so the logged milliseconds cover the span from the last Start to this
            // call.
            log.DebugFormat("{0} : {1} ms", info, this.DurationInMiliseconds);
        }
    }
}
