using System.Diagnostics;

namespace Win32
{
    /// <summary>
    /// Measures the time between Start and Stop with the high resolution counter.
    /// </summary>
    public class HiPerfTimer
    {
        private readonly Stopwatch mStopwatch = new Stopwatch();

        public void Start()
        {
            mStopwatch.Restart();
        }

        public void Stop()
        {
            mStopwatch.Stop();
        }

        /// <summary>
        /// Seconds between the last Start and Stop.
        /// </summary>
        public double Duration
        {
            get { return mStopwatch.Elapsed.TotalSeconds; }
        }
    }
}
