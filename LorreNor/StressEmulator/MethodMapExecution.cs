/*
 * Binds one configured method name to its call counter and to the chain selector chosen by its
 * trigger.
 */
#nullable enable
namespace LorreNor.StressEmulator {
    internal sealed class MethodMapExecution {
        public CallMethodHistory CallMethodHistory { get; }

        private readonly IMapChainSelection mapChainSelectorEngine;

        public MethodMapExecution(CallMethodHistory callMethodHistory, IMapChainSelection mapChainSelectorEngine) {
            CallMethodHistory = callMethodHistory;
            this.mapChainSelectorEngine = mapChainSelectorEngine;
        }

        public void Execute(string methodName, string? activityKey, int callIndex) {
            // The index is passed in by the caller, so each call uses exactly the value
            // RegisterCall returned to it.
            if (mapChainSelectorEngine.TryGetChain(callIndex, out var chain))
                chain!.Execute(methodName, activityKey, callIndex);
        }
    }
}
