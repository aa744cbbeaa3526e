/*
 * A chain is an ordered list of strategies that all run, one after another, for a selected call.
 * The meaning of its rate depends on the selector that holds it.
 */
using System.Collections.Generic;
#nullable enable

namespace LorreNor.StressEmulator {
    internal sealed class Chain {
        public Chain(int rate) {
            Rate = rate;
            Strategies = new List<IStressStrategy>();
        }

        public int Rate { get; }
        public IList<IStressStrategy> Strategies { get; }

        public void Execute(string methodName, string? activityKey, int callIndex) {
            // Strategies run in list order on the caller's thread, so their delays add up.
            foreach (var strategy in Strategies) {
                strategy.Emulate(methodName, activityKey, callIndex);
            }
        }
    }

}
