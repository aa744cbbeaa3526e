/*
 * Pairs a strategy class with the parameters read from its element. Both are required, and every
 * chain that references the definition creates its own instance of the type.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.StressEmulator {
    internal sealed class StrategyDefinition {
        public StrategyDefinition(Type type, IDictionary<string, string> paramsConfiguration) {
            Type = type ?? throw new ArgumentNullException(nameof(type));
            ParamsConfiguration = paramsConfiguration ?? throw new ArgumentNullException(nameof(paramsConfiguration));
        }

        public IDictionary<string, string> ParamsConfiguration { get; }

        public Type Type { get; }
    }
}
