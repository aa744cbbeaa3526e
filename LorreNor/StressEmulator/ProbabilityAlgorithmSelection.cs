/*
 * Picks a chain at random, with odds that follow each chain's share of the total rate. The
 * constructor splits the range 0 to 100 into contiguous half-open intervals, one per chain in list
 * order, each sized by that chain's share of the total rate. TryGetChain draws a number and
 * ChainSearch binary-searches the intervals for it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
#nullable enable

namespace LorreNor.StressEmulator {
    internal class ProbabilityAlgorithmSelection : IMapChainSelection {
        private readonly Random randomProbability;
        /// <summary>
        /// Ascending and contiguous by construction, which ChainSearch relies on. It has length 0
        /// when there are no chains, and every search then returns false.
        /// </summary>
        private ChainProbabilityHalfInterval[]? chainProbabilityHalfIntervals;

        public ProbabilityAlgorithmSelection(IList<Chain> chains) {
            randomProbability = new Random(Environment.TickCount);
            Chains = chains;

            CalculateChainsProbabilityInterval();
        }

        private void CalculateChainsProbabilityInterval() {
            chainProbabilityHalfIntervals = new ChainProbabilityHalfInterval[Chains.Count];
            var totalRate = Chains.Sum(c => c.Rate);
            var iterationCount = Chains.Count;
            var countMinus = iterationCount - 1;
            const byte chainProbabilityHalfIntervalsUpperLimit = 100;

            // A single chain gets the whole range, whatever its rate.
            if (iterationCount == 1) {
                chainProbabilityHalfIntervals[0] = new ChainProbabilityHalfInterval(Chains[0], 0, chainProbabilityHalfIntervalsUpperLimit);
            }
            else {
                for (var index = 0; index < iterationCount; index++) {
                    if (index != countMinus) {
                        var chain = Chains[index];
                        // Floor rounding: rates 1,1,1 give a total of 3 and deltas of 33 and 33,
                        // so the intervals are [0,33) and [33,66), and the last chain takes
                        // [66,100). Values stay within byte range because no limit exceeds 100.
                        var deltaProbability = (byte) Math.Floor((double) chain.Rate / totalRate * chainProbabilityHalfIntervalsUpperLimit);

                        if (index == 0) {
                            chainProbabilityHalfIntervals[index] = new ChainProbabilityHalfInterval(chain, 0, deltaProbability);
                        }
                        else {
                            var previousInterval = chainProbabilityHalfIntervals[index - 1];

                            if (previousInterval != null)
                                chainProbabilityHalfIntervals[index] = new ChainProbabilityHalfInterval(chain, previousInterval.UpperLimit, (byte)(previousInterval.UpperLimit + deltaProbability));
                        }
                    }
                    else {
                        // The last chain ends at 100 rather than at its own delta, so any rounding
                        // loss from earlier floors lands in it.
                        var previousInterval = chainProbabilityHalfIntervals[index - 1];

                        if (previousInterval != null)
                            chainProbabilityHalfIntervals[index] = new ChainProbabilityHalfInterval(Chains[index], previousInterval.UpperLimit, chainProbabilityHalfIntervalsUpperLimit);
                    }
                }
            }
        }

        public IList<Chain> Chains { get; }

        public bool TryGetChain(int indexExecution, out Chain? executionChain) {
            // Next(1, 100) yields 1 to 99. With rates 1,1,2 the intervals are [0,25), [25,50) and
            // [50,100), so draws 1 to 24 pick the first chain: 24 of the 99 possible values.
            var probability = randomProbability.Next(1, 100);
            if (ChainSearch.TrySearch(chainProbabilityHalfIntervals, probability, out executionChain)) {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// A chain's slice of the draw range, including LowerLimit and excluding UpperLimit. Equal
    /// limits, as a zero rate produces, form an empty slice that no draw matches.
    /// </summary>
    [DebuggerDisplay("[{LowerLimit}-{UpperLimit}]")]
    internal sealed class ChainProbabilityHalfInterval {
        public ChainProbabilityHalfInterval(Chain chain, byte lowerLimit, byte upperLimit) {
            Chain = chain;
            LowerLimit = lowerLimit;
            UpperLimit = upperLimit;
        }

        public Chain Chain { get; }
        public byte LowerLimit { get; }
        public byte UpperLimit { get; }
    }

    internal static class ChainSearch {
        /// <summary>
        /// Binary search for the interval containing probability. With [0,25), [25,50), [50,100)
        /// and probability 10, mid 1 fails, 10 is below 25 so end becomes 1, and then mid 0
        /// matches.
        /// </summary>
        public static bool TrySearch(ChainProbabilityHalfInterval[] array, int probability, out Chain? chain) {
            var begin = 0;
            var end = array.Length;
            chain = null;

            while (begin < end) {
                var mid = (begin + (end - begin) / 2);
                if (probability >= array[mid].LowerLimit && probability < array[mid].UpperLimit) {
                    chain = array[mid].Chain;
                    return true;
                }

                if (probability < array[mid].LowerLimit) {
                    end = mid;
                }
                else {
                    begin = mid + 1;
                }
            }

            return false;
        }
    }
}
