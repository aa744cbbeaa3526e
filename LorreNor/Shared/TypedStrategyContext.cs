/*
 * Carries the state of one strategy run over a value of type TExisting. That state is the service
 * collection, the policies, the profiling entry, the recovery stack, an optional event name and
 * the existing value, plus settable flags for completion, recovery and immutability. This class is
 * the managing side. GetRuntimeProxy wraps it in a view that reads through to the same state and
 * silently ignores writes to the existing value while ImmutabletExisting is set. The untyped
 * Existing and the typed TypedExisting share one backing field.
 */
using System;
using System.Diagnostics.Contracts;

using LorreNor.Instrumentation;
using LanneTra;

namespace LorreNor.Shared
{
    public sealed class TypedStrategyContext<TExisting> : IStrategyContextManager<TExisting>
    {
        /// <summary>
        /// Passes a null event name to the full constructor.
        /// </summary>
        public TypedStrategyContext(
            IProfilingEntry instrumentationEntry,
            IReadOnlyServiceCollection serviceCollection,
            IPolicyContainer policyContainer,
            TExisting existing)
            : this(instrumentationEntry, serviceCollection, policyContainer, existing, null)
        {

        }

        public TypedStrategyContext(
            IProfilingEntry instrumentationEntry,
            IReadOnlyServiceCollection serviceCollection,
            IPolicyContainer policyContainer,
            TExisting existing,
            String eventName)
        {
            // These postconditions depend on the null check and the fallbacks that follow.
            Contract.Ensures(this.ServiceCollection != null);
            Contract.Ensures(this.Policies != null);
            Contract.Ensures(this.ProfilingEntry != null);
            Contract.Ensures(this.RecoveryStack != null);

            // The policy container is the only required argument; the other null arguments get
            // defaults or stay null.
            if (policyContainer == null)
            {
                throw new ArgumentNullException(nameof(policyContainer));
            }

            // Falls back to NullReadOnlyServiceCollection.ServiceCollection, so the property is
            // not left null.
            this.ServiceCollection = serviceCollection ?? NullReadOnlyServiceCollection.ServiceCollection;
            this.Policies = policyContainer;
            this.Existing = existing;
            this.ProfilingEntry = instrumentationEntry ?? NullProfilingEntry.NullEntry;

            this.EventName = eventName;

            // Each context starts with a new recovery stack of its own.
            this.RecoveryStack = new RecoveryStack();
        }

        #region IStrategyContextManager<TExisting> Members

        public string EventName { get; private set; }

        [RealtimeMonitoringIgnore]
        public IReadOnlyServiceCollection ServiceCollection { get; private set; }

        [RealtimeMonitoringIgnore]
        public IProfilingEntry ProfilingEntry { get; private set; }

        [RealtimeMonitoringIgnore]
        public IPolicyContainer Policies { get; private set; }

        [RealtimeMonitoringIgnore]
        public IRecoveryStack RecoveryStack { get; private set; }

        [RealtimeMonitoringIgnore]
        public Object Existing
        {
            get { return existing; }

            // The cast throws InvalidCastException for a value of another type. Null is accepted
            // for reference types but throws NullReferenceException when TExisting is a
            // non-nullable value type.
            set { existing = (TExisting)value; }
        }

        private TExisting existing;

        public bool Complete { get; set; }

        public bool Recovered { get; set; }

        /// <summary>
        /// This class does not enforce the flag; only the runtime proxy checks it before writing
        /// the existing value.
        /// </summary>
        public bool ImmutabletExisting { get; set; }

        public IStrategy CurrentStrategy { get; set; }

        public StrategyHandler CurrentHandler { get; set; }

        public bool IsVertexStrategy { get; set; }

        /// <summary>
        /// Each call returns a new proxy over this same instance, so every proxy shares its state.
        /// </summary>
        public IStrategyContext GetRuntimeProxy()
        {
            return new RuntimeStrategyContext(this);
        }

        public void Finished()
        {
        }

        /// <summary>
        /// Gives typed access to the field behind Existing, with no cast.
        /// </summary>
        [RealtimeMonitoringIgnore]
        public TExisting TypedExisting
        {
            get { return existing; }

            set { existing = value; }
        }

        #endregion

        /// <summary>
        /// Exposes the manager's state through IStrategyContext. Only Existing, TypedExisting,
        /// Complete and Recovered can be set through it; every other member is read-only.
        /// </summary>
        private class RuntimeStrategyContext : IStrategyContext<TExisting>
        {
            private readonly TypedStrategyContext<TExisting> manager;

            public RuntimeStrategyContext(TypedStrategyContext<TExisting> dataContextStrategyContext)
            {
                this.manager = dataContextStrategyContext;
            }

            #region IStrategyContext Members

            IProfilingEntry IStrategyContext.ProfilingEntry => manager.ProfilingEntry;

            String IStrategyContext.EventName => manager.EventName;

            [RealtimeMonitoringIgnore]
            IReadOnlyServiceCollection IStrategyContext.ServiceCollection => manager.ServiceCollection;

            [RealtimeMonitoringIgnore]
            IPolicyContainer IStrategyContext.Policies => manager.Policies;

            IStrategy IStrategyContext.CurrentStrategy => manager.CurrentStrategy;

            [RealtimeMonitoringIgnore]
            IRecoveryStack IStrategyContext.RecoveryStack => manager.RecoveryStack;

            [RealtimeMonitoringIgnore]
            Object IStrategyContext.Existing
            {
                get { return manager.Existing; }

                set
                {
                    // A write to an immutable context is dropped without an error, so the caller
                    // gets no sign that it was ignored.
                    if (manager.ImmutabletExisting)
                    {
                        return;
                    }

                    // The value goes through the manager's cast, so a value of the wrong type
                    // still throws.
                    manager.Existing = value;
                }
            }

            Boolean IStrategyContext.ImmutabletExisting => manager.ImmutabletExisting;

            Boolean IStrategyContext.Complete
            {
                get { return manager.Complete; }
                set { manager.Complete = value; }
            }

            Boolean IStrategyContext.Recovered
            {
                get { return manager.Recovered; }
                set { manager.Recovered = value; }
            }

            StrategyHandler IStrategyContext.CurrentHandler => manager.CurrentHandler;

            bool IStrategyContext.IsVertexStrategy => manager.IsVertexStrategy;

            #endregion

            #region IStrategyContext<TExisting> Members

            [RealtimeMonitoringIgnore]
            TExisting IStrategyContext<TExisting>.TypedExisting
            {
                get { return manager.TypedExisting; }
                set
                {
                    // Applies the same silent guard as the untyped setter.
                    if (manager.ImmutabletExisting)
                    {
                        return;
                    }

                    manager.TypedExisting = value;
                }
            }

            #endregion
        }
    }
}
