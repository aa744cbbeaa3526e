/*
 * Internal binding of event names to strategy chains and directions, plus execution of a bound
 * event. AddBind registers a binding, while AcquireBind, GetBind and TryGetBind retrieve one. Each
 * apply method takes a profiling entry, services, event name, policies and an existing object. It
 * returns a value of the same type, with an IfDefined variant and a typed generic form.
 */
using LorreNor.Instrumentation;

namespace LorreNor.Shared
{
    internal interface IStrategyEventService
    {
        IPolicyContainer CreatePolicyContainer();
        void AddBind(string eventName, string chainName, ApplyDirection direction);
        void AddBind(EventBind eventBind);
        EventBind AcquireBind(string eventName, ApplyDirection direction);
        EventBind AcquireBind(string eventName, string chainName, ApplyDirection direction);
        EventBind GetBind(string eventName);
        bool TryGetBind(string eventName, out EventBind bind);

        object ApplyStrategyEvent(IProfilingEntry instrumentationEntry, IReadOnlyServiceCollection serviceCollection, string eventName, IPolicyContainer policyContainer, object existing);
        object ApplyStrategyEventIfDefined(IProfilingEntry instrumentationEntry, IReadOnlyServiceCollection serviceCollection, string eventName, IPolicyContainer policyContainer, object existing);
        TExisting ApplyTypedStrategyEvent<TExisting>(IProfilingEntry instrumentationEntry, IReadOnlyServiceCollection serviceCollection, string eventName, IPolicyContainer policyContainer, TExisting existing);
    }
}
