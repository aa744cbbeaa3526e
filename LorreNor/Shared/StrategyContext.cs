/*
 * Holds the state of one strategy run: event name, services, policies, profiling entry, a fresh
 * recovery stack, the object being worked on and flags that strategies read and set. The manager
 * exposes every member for writing. GetRuntimeProxy returns a view that forwards reads to the
 * manager but lets handlers set only Existing, TypedExisting, Complete and Recovered, and it drops
 * writes to the object while ImmutabletExisting is set. Existing and TypedExisting share one
 * field, so every view sees the same object.
 */
namespace LorreNor.Shared
{
    using System;
    using LorreNor.Instrumentation;

    public sealed class StrategyContext : IStrategyContextManager<object>, IStrategyContextManager, IStrategyContext<object>, IStrategyContext
    {
        /// <summary>
        /// Backing field shared by Existing and TypedExisting, so a write through either one is
        /// seen by both.
        /// </summary>
        private object existing;

        /// <summary>
        /// Leaves EventName null.
        /// </summary>
        public StrategyContext(IProfilingEntry instrumentationEntry, IReadOnlyServiceCollection serviceCollection, IPolicyContainer policyContainer, object existing)
            : this(instrumentationEntry, serviceCollection, policyContainer, existing, null)
        {
        }

        /// <summary>
        /// Only policyContainer is required. A null service collection or profiling entry is
        /// replaced by the null-object instances, so readers need no null checks. Each context gets
        /// its own new RecoveryStack, so recoveries are never shared between contexts.
        /// </summary>
        public StrategyContext(IProfilingEntry instrumentationEntry, IReadOnlyServiceCollection serviceCollection, IPolicyContainer policyContainer, object existing, string eventName)
        {
            if (policyContainer == null)
                throw new ArgumentNullException("policyContainer");

            this.ServiceCollection = serviceCollection ?? NullReadOnlyServiceCollection.ServiceCollection;
            this.Policies = policyContainer;
            this.Existing = existing;
            this.ProfilingEntry = instrumentationEntry ?? NullProfilingEntry.NullEntry;
            this.EventName = eventName;
            this.RecoveryStack = new RecoveryStack();
        }

        /// <summary>
        /// Получает событие, в результате которого был создан контекст.
        /// </summary>
        public string EventName { get; private set; }

        /// <summary>
        /// Получает контейнер сервисов.
        /// </summary>
        [RealtimeMonitoringIgnore]
        public IReadOnlyServiceCollection ServiceCollection { get; private set; }

        /// <summary>
        /// Получает запись измерения.
        /// </summary>
        [RealtimeMonitoringIgnore]
        public IProfilingEntry ProfilingEntry { get; private set; }

        /// <summary>
        /// Получает политики, которые были установлены .
        /// </summary>
        [RealtimeMonitoringIgnore]
        public IPolicyContainer Policies { get; private set; }

        /// <summary>
        /// Получает стек для восстановления.
        /// </summary>
        [RealtimeMonitoringIgnore]
        public IRecoveryStack RecoveryStack { get; private set; }

        /// <summary>
        /// Получает или задает очищаемый объект. Может быть мутабельным или иммутабельным.
        /// </summary>
        [RealtimeMonitoringIgnore]
        public object Existing { get => this.existing; set => this.existing = value; }

        /// <summary>
        /// Получает или задает значение, указывающее, является ли текущая операция завершенной.
        /// </summary>
        public bool Complete { get; set; }

        /// <summary>
        ///     Получает или задает значение, указывающее, следует ли считать текущую операцию восстановленной после ошибки.
        /// </summary>
        public bool Recovered { get; set; }

        /// <summary>
        ///     Получает или задает значение, указывающее, является ли свойство <see cref="Existing"/> иммутабельным.
        /// </summary>
        public bool ImmutabletExisting { get; set; }

        /// <summary>
        ///     Получает или задает текущую стратегию.
        /// </summary>
        public IStrategy CurrentStrategy { get; set; }

        /// <summary>
        ///     Получает или задает обработчик текущей фазы.
        /// </summary>
        public StrategyHandler CurrentHandler { get; set; }

        /// <summary>
        ///     Получает или задает значение, указывающее, что текущая стратегия вершинная.
        /// </summary>
        public bool IsVertexStrategy { get; set; }

        /// <summary>
        /// Each call makes a new wrapper over this same context without copying state, so changes
        /// made through any proxy show on the manager at once, and the reverse.
        /// </summary>
        public IStrategyContext GetRuntimeProxy()
        {
            return new RuntimeStrategyContext(this);
        }

        /// <summary>
        /// Завершает использование контекста.
        /// </summary>
        public void Finished()
        {
        }

        /// <summary>
        /// Members are explicit interface implementations, so they are reachable only through
        /// IStrategyContext or IStrategyContext&lt;object&gt;.
        /// </summary>
        class RuntimeStrategyContext : IStrategyContext<object>
        {
            private readonly StrategyContext manager;

            public RuntimeStrategyContext(StrategyContext dataContextStrategyContext)
            {
                this.manager = dataContextStrategyContext;
            }

            IProfilingEntry IStrategyContext.ProfilingEntry
            {
                get { return this.manager.ProfilingEntry; }
            }

            string IStrategyContext.EventName
            {
                get { return this.manager.EventName; }
            }

            [RealtimeMonitoringIgnore]
            IReadOnlyServiceCollection IStrategyContext.ServiceCollection
            {
                get { return this.manager.ServiceCollection; }
            }

            [RealtimeMonitoringIgnore]
            IPolicyContainer IStrategyContext.Policies
            {
                get { return this.manager.Policies; }
            }

            /// <summary>
            /// CurrentStrategy, CurrentHandler and IsVertexStrategy are read-only through the proxy
            /// and can be set only on the manager.
            /// </summary>
            IStrategy IStrategyContext.CurrentStrategy
            {
                get { return this.manager.CurrentStrategy; }
            }

            [RealtimeMonitoringIgnore]
            IRecoveryStack IStrategyContext.RecoveryStack
            {
                get { return this.manager.RecoveryStack; }
            }

            [RealtimeMonitoringIgnore]
            object IStrategyContext.Existing
            {
                get { return this.manager.Existing; }
                // Silently ignores the write while ImmutabletExisting is true, whereas the
                // manager's own Existing setter has no such check.
                set
                {
                    if (this.manager.ImmutabletExisting)
                        return;

                    this.manager.Existing = value;
                }
            }

            bool IStrategyContext.ImmutabletExisting
            {
                get { return this.manager.ImmutabletExisting; }
            }

            /// <summary>
            /// Complete and Recovered are the only flags a handler can change through the proxy,
            /// and they write straight to the manager.
            /// </summary>
            bool IStrategyContext.Complete
            {
                get { return this.manager.Complete; }
                set { this.manager.Complete = value; }
            }

            bool IStrategyContext.Recovered
            {
                get { return this.manager.Recovered; }
                set { this.manager.Recovered = value; }
            }

            StrategyHandler IStrategyContext.CurrentHandler
            {
                get { return this.manager.CurrentHandler; }
            }

            bool IStrategyContext.IsVertexStrategy
            {
                get { return this.manager.IsVertexStrategy; }
            }

            [RealtimeMonitoringIgnore]
            object IStrategyContext<object>.TypedExisting
            {
                get { return this.manager.TypedExisting; }
                // Applies the same immutability guard as the Existing setter, since both write the
                // one shared field.
                set
                {
                    if (this.manager.ImmutabletExisting)
                        return;

                    this.manager.TypedExisting = value;
                }
            }
        }

        /// <summary>
        /// The same field as Existing, exposed under the IStrategyContext&lt;object&gt; name.
        /// </summary>
        [RealtimeMonitoringIgnore]
        public object TypedExisting
        {
            get => this.existing;
            set => this.existing = value;
        }
    }
}
