/*
 * Picks a chain by call index: the first chain, in list order, whose nonzero rate divides the
 * index.
 */
using System.Collections.Generic;

#nullable enable

namespace LorreNor.StressEmulator {
    internal class IterationAlgorithmSelection : IMapChainSelection {
        public IterationAlgorithmSelection(IList<Chain> chains) {
            Chains = chains;
        }

        public IList<Chain> Chains { get; }

        public bool TryGetChain(int indexExecution, out Chain? executionChain) {
            executionChain = null;

            foreach (var chain in Chains) {
                if (chain.Rate == 0)
                    continue;

                // With rates 10 then 3, index 30 picks the rate-10 chain, index 9 picks rate 3,
                // and index 7 picks none.
                if (indexExecution % chain.Rate != 0) 
                    continue;

                executionChain = chain;
                return true;
            }

            return false;
        }
    }
}
