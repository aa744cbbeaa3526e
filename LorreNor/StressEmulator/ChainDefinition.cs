/*
 * Holds a named, reusable list of strategy definitions read from a chainDefinition element, which
 * method chains reference by name.
 */
using System.Collections.Generic;
#nullable enable

namespace LorreNor.StressEmulator {
    internal sealed class ChainDefinition {
        public ChainDefinition(string chainName, IList<StrategyDefinition> strategiesDefinition) {
            ChainName = chainName;
            StrategiesDefinition = strategiesDefinition;
        }
        public IList<StrategyDefinition> StrategiesDefinition { get; }
        public string ChainName { get; }
    }
}
