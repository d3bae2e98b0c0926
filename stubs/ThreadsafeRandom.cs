// Stand-in for the VisionNET library: only what STFDemo calls, written from its callers.
using System;

namespace VisionNET
{
    /// <summary>
    /// Random numbers that any thread may ask for.
    /// </summary>
    public static class ThreadsafeRandom
    {
        private static Random _random = new Random();

        /// <summary>
        /// A random non-negative int.
        /// </summary>
        /// <returns>The number</returns>
        public static int Next()
        {
            lock (_random)
            {
                return _random.Next();
            }
        }
    }
}
