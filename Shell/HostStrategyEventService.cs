/*
 * Keeps two registries keyed by exact, case-sensitive name: event-to-chain binds and named
 * strategy chains. Each registry has its own lock, and entries are added on demand.
 * ApplyStrategyEvent creates a Forward bind for an unknown event, while
 * ApplyStrategyEventIfDefined hands the input object back when no bind exists, so an unbound event
 * runs nothing. The chain is looked up only at apply time, so a bind may name a chain that
 * AcquireChain first creates during that apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorreNor.Instrumentation;
using LorreNor.Shared;

namespace Shell
{
    /// <summary>
    /// Сервис событий стратегий хоста: событие связывается (<see cref="EventBind"/>) с именованной цепочкой стратегий
    /// и направлением; применение события выполняет предобработчики стратегий цепочки в порядке направления
    /// (до отметки <see cref="IStrategyContext.Complete"/>), затем постобработчики выполненных стратегий в обратном порядке,
    /// и возвращает объект, который стратегии оставили в контексте.
    /// </summary>
    internal sealed class HostStrategyEventService : IStrategyEventService
    {
        /// <summary>
        /// Keyed by event name, with at most one bind per event; nothing in this class replaces or
        /// removes a bind once added.
        /// </summary>
        private readonly Dictionary<string, EventBind> binds = new Dictionary<string, EventBind>(StringComparer.Ordinal);
        /// <summary>
        /// Filled lazily by AcquireChain; chains stay here for the lifetime of the service.
        /// </summary>
        private readonly Dictionary<string, StrategyChain> chains = new Dictionary<string, StrategyChain>(StringComparer.Ordinal);

        /// <summary>
        /// Each call gives a new container; Apply also makes one when the caller passes null.
        /// </summary>
        public IPolicyContainer CreatePolicyContainer() => new PolicyContainer();

        /// <summary>
        /// Цепочка стратегий по имени (создается пустой при первом обращении).
        /// </summary>
        public StrategyChain AcquireChain(string chainName)
        {
            if (string.IsNullOrEmpty(chainName)) throw new ArgumentNullException(nameof(chainName));
            // Lookup and insert happen under one lock, so concurrent callers asking for the same
            // name receive the same chain instance.
            lock (this.chains)
            {
                if (!this.chains.TryGetValue(chainName, out var chain))
                    this.chains.Add(chainName, chain = new StrategyChain(chainName));
                return chain;
            }
        }

        public void AddBind(string eventName, string chainName, ApplyDirection direction) => this.AddBind(new EventBind(eventName, chainName, direction));

        public void AddBind(EventBind eventBind)
        {
            if (eventBind == null) throw new ArgumentNullException(nameof(eventBind));
            lock (this.binds)
            {
                // A second bind for the same event is rejected rather than overwritten;
                // AcquireBind is the tolerant path that returns the existing bind instead.
                if (this.binds.ContainsKey(eventBind.EventName))
                    throw new ArgumentException("Событие [" + eventBind.EventName + "] уже связано с цепочкой.", nameof(eventBind));
                this.binds.Add(eventBind.EventName, eventBind);
            }
        }

        /// <summary>
        /// Связь события; если ее нет - событие связывается с одноименной цепочкой.
        /// </summary>
        public EventBind AcquireBind(string eventName, ApplyDirection direction) => this.AcquireBind(eventName, eventName, direction);

        /// <summary>
        /// If the event is already bound, the stored bind is returned and chainName and direction
        /// are ignored. For example, after AddBind("A", "X", Backward), a call to AcquireBind("A",
        /// "Y", Forward) still yields chain X with Backward.
        /// </summary>
        public EventBind AcquireBind(string eventName, string chainName, ApplyDirection direction)
        {
            if (string.IsNullOrEmpty(eventName)) throw new ArgumentNullException(nameof(eventName));
            lock (this.binds)
            {
                if (!this.binds.TryGetValue(eventName, out var bind))
                    this.binds.Add(eventName, bind = new EventBind(eventName, chainName, direction));
                return bind;
            }
        }

        /// <summary>
        /// Unlike AcquireBind, this never creates a bind; an unbound or null name throws
        /// KeyNotFoundException.
        /// </summary>
        public EventBind GetBind(string eventName)
        {
            if (!this.TryGetBind(eventName, out var bind))
                throw new KeyNotFoundException("Событие [" + eventName + "] не связано ни с одной цепочкой стратегий.");
            return bind;
        }

        public bool TryGetBind(string eventName, out EventBind bind)
        {
            lock (this.binds)
            {
                bind = null;
                // A null name yields false instead of reaching Dictionary.TryGetValue, which
                // throws on a null key; an empty name is simply looked up and not found unless
                // bound.
                return eventName != null && this.binds.TryGetValue(eventName, out bind);
            }
        }

        /// <summary>
        /// As a side effect, an unbound event is permanently bound to the chain of the same name
        /// with Forward direction.
        /// </summary>
        public object ApplyStrategyEvent(IProfilingEntry instrumentationEntry, IReadOnlyServiceCollection serviceCollection, string eventName, IPolicyContainer policyContainer, object existing)
            => this.Apply(instrumentationEntry, serviceCollection, this.AcquireBind(eventName, ApplyDirection.Forward), policyContainer, existing);

        /// <summary>
        /// When the event is unbound, existing is returned as given and no strategy context is
        /// built.
        /// </summary>
        public object ApplyStrategyEventIfDefined(IProfilingEntry instrumentationEntry, IReadOnlyServiceCollection serviceCollection, string eventName, IPolicyContainer policyContainer, object existing)
            => this.TryGetBind(eventName, out var bind) ? this.Apply(instrumentationEntry, serviceCollection, bind, policyContainer, existing) : existing;

        /// <summary>
        /// The cast throws if the strategies leave an object of an incompatible type in the
        /// context.
        /// </summary>
        public TExisting ApplyTypedStrategyEvent<TExisting>(IProfilingEntry instrumentationEntry, IReadOnlyServiceCollection serviceCollection, string eventName, IPolicyContainer policyContainer, TExisting existing)
            => (TExisting)this.ApplyStrategyEvent(instrumentationEntry, serviceCollection, eventName, policyContainer, existing);

        private object Apply(IProfilingEntry instrumentationEntry, IReadOnlyServiceCollection serviceCollection, EventBind bind, IPolicyContainer policyContainer, object existing)
        {
            // One context is shared by every pre and post handler of this apply, so values a
            // strategy sets there are visible to all later handlers.
            var context = new StrategyContext(instrumentationEntry, serviceCollection, policyContainer ?? this.CreatePolicyContainer(), existing, bind.EventName);
            var executed = new List<IStrategy>();
            foreach (var strategy in this.AcquireChain(bind.ChainName).MakeStrategyList(bind.Direction))
            {
                context.CurrentStrategy = strategy;
                context.CurrentHandler = StrategyHandler.Pre;
                strategy.ExecutePreHandler(context);
                // The strategy is recorded before Complete is checked, so the strategy that
                // completes still gets its post handler.
                executed.Add(strategy);
                if (context.Complete)
                    break;
            }

            // Post handlers run like nested scopes. With strategies A, B, C where C sets Complete,
            // pre handlers run A, B, C and post handlers run C, B, A; any strategy after C gets
            // neither handler.
            for (var i = executed.Count - 1; i >= 0; i--)
            {
                context.CurrentStrategy = executed[i];
                context.CurrentHandler = StrategyHandler.Post;
                executed[i].ExecutePostHandler(context);
            }

            // Read after every post handler has run, so a post handler's change to Existing takes
            // precedence over one made by a pre handler.
            return context.Existing;
        }
    }
}
