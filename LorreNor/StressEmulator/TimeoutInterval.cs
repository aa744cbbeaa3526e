/*
 * Picks random timeouts from a fixed range checked at construction, each instance drawing from its
 * own Random.
 */
using System;

namespace LorreNor.StressEmulator
{
    internal sealed class TimeoutInterval
    {
        private readonly Int32 lowerLimit;
        private readonly Int32 upperLimit;
        private readonly Random randomizer;


        public TimeoutInterval(Int32 lowerLimit, Int32 upperLimit)
        {
            if (lowerLimit < 0)
                throw new ArgumentNullException(nameof(lowerLimit));

            if (upperLimit <= 0)
                throw new ArgumentNullException(nameof(upperLimit));

            if (lowerLimit > upperLimit)
                throw new ArgumentException("lowerLimit должен быть меньше чем upperLimit");

            this.lowerLimit = lowerLimit;
            this.upperLimit = upperLimit;
            this.randomizer = new Random();
        }


        /// <summary>
        /// Random.Next excludes its upper bound, so limits 100 and 500 give values from 100 to 499,
        /// and equal limits always give the lower one.
        /// </summary>
        public Int32 GetRandomValue()
        {
            return randomizer.Next(lowerLimit, upperLimit);
        }
    }
}
