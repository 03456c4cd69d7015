using System;

namespace RoboTools
{
    /// <summary>Converts between sample indices and times in µs at a sample rate in Hz.</summary>
    public static class Conv
    {
        /// <summary>Time in µs of a sample index, rounded to whole µs.</summary>
        public static long SamplesToTime(int samples, int sampleRate)
        {
            return (long)Math.Round(samples * 1000000.0 / sampleRate);
        }

        /// <summary>Sample index nearest to a time in µs; the inverse of SamplesToTime for rates below 1 MHz.</summary>
        public static int TimeToSamples(long timeMicroSec, int sampleRate)
        {
            return (int)Math.Round(timeMicroSec * (double)sampleRate / 1000000.0);
        }

        /// <summary>µs per sample.</summary>
        public static int GetTick(int sampleRate)
        {
            return (int)Math.Round(1000000.0 / sampleRate);
        }
    }
}
