using System;

namespace Ralratix.AcctAddIn
{
    class RalratixUtil
    {
        /// <summary>
        /// A figure with two decimals between 0 and 100000; the same seed gives the same figure.
        /// </summary>
        public static double GetRandomDouble(int Seed)
        {
            Random rnd = new Random(Seed);
            return Math.Round(rnd.NextDouble() * 100000, 2);
        }

        public static Int64 GetRandomKey(int Seed, int MinValue, int MaxValue)
        {
            Random rnd = new Random(Seed);
            return rnd.Next(MinValue, MaxValue);
        }
    }
}
