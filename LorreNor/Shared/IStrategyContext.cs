/*
 * State handed to strategies while an event runs. It holds the event name, services, profiling
 * entry, policies, recovery stack, current strategy and handler phase, a settable existing object,
 * and completion and recovery flags. The manager interface exposes the same state with setters,
 * yields a context through GetRuntimeProxy and has Finished. The generic forms add a typed
 * existing value.
 */
using LorreNor.Instrumentation;

namespace LorreNor.Shared
{
    public interface IStrategyContext
    {
        string EventName { get; }
        IReadOnlyServiceCollection ServiceCollection { get; }
        IProfilingEntry ProfilingEntry { get; }
        IPolicyContainer Policies { get; }
        IStrategy CurrentStrategy { get; }
        IRecoveryStack RecoveryStack { get; }
        object Existing { get; set; }
        bool ImmutabletExisting { get; }
        bool Complete { get; set; }
        bool Recovered { get; set; }
        StrategyHandler CurrentHandler { get; }
        bool IsVertexStrategy { get; }
    }

    public interface IStrategyContext<TExisting> : IStrategyContext
    {
        TExisting TypedExisting { get; set; }
    }

    public interface IStrategyContextManager
    {
        IStrategy CurrentStrategy { get; set; }
        object Existing { get; set; }
        bool Complete { get; set; }
        bool Recovered { get; set; }
        bool ImmutabletExisting { get; set; }
        StrategyHandler CurrentHandler { get; set; }
        bool IsVertexStrategy { get; set; }

        IStrategyContext GetRuntimeProxy();
        void Finished();
    }

    public interface IStrategyContextManager<TExisting> : IStrategyContextManager
    {
        TExisting TypedExisting { get; set; }
    }
}
