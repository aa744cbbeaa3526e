/*
 * Internal registry of named strategy chains. Acquire, Get and TryGet look up a chain by name.
 * ApplyStrategyChain runs a chain, given directly or by name, in one direction against a strategy
 * context. The IfDefined variant returns a bool, while the other apply overloads return nothing.
 */
using LorreNor.Instrumentation;

namespace LorreNor.Shared
{
    internal interface IStrategyChainService
    {
        IPolicyContainer CreatePolicyContainer();
        IStrategyChain Acquire(string name);
        IStrategyChain Get(string name);
        bool TryGet(string name, out IStrategyChain chain);
        bool Contains(string name);

        void ApplyStrategyChain(IStrategyChain chain, ApplyDirection direction, IStrategyContext context);
        void ApplyStrategyChain(string name, ApplyDirection direction, IStrategyContext context);
        bool ApplyStrategyChainIfDefined(string name, ApplyDirection direction, IStrategyContext context);
    }
}
