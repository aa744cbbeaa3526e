/*
 * Wraps an inner strategy, forwarding InstanceType and the pre and post handlers to it, and adds a
 * name, a config source and a keyed parameter lookup. Every lookup method goes through the virtual
 * TryGetValue(string, out object), which finds nothing here, so derived classes supply data by
 * overriding that one method. The remaining helpers fetch services for a strategy context: the
 * instrumentation service from its read-only collection, and the mutable service collection
 * published as a lifetime policy.
 */
namespace LorreNor.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using LorreNor.Instrumentation;

    public class ConfiguredStrategy : IStrategy
    {
        public ConfiguredStrategy(IStrategy strategy)
        {
            this.ContainedStrategy = strategy;
        }

        /// <summary>
        /// Получает или задает имя стратегии
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Получает или задает файл конфигурации стратегии
        /// </summary>
        public string ConfigSource { get; internal set; }

        #region IStrategy members

        /// <summary>
        /// Получает тип сущности к которой относится стратегия
        /// </summary>
        public string InstanceType => this.ContainedStrategy.InstanceType;

        /// <summary>
        /// Получает или задает внутреннюю стратегию
        /// </summary>
        protected IStrategy ContainedStrategy { get; set; }

        /// <summary>
        /// Casts the result of GetValue(string), so a missing key throws KeyNotFoundException. A
        /// stored value of another type throws InvalidCastException, for example a string stored by
        /// AutoConfiguredStrategy.SetAttributes read as int.
        /// </summary>
        public virtual T GetValue<T>(string key) => (T)this.GetValue(key);

        /// <summary>
        /// Returns false with default(T) only when the key is absent. A present value of the wrong
        /// type still throws InvalidCastException rather than returning false.
        /// </summary>
        public virtual bool TryGetValue<T>(string key, out T value)
        {
            if (this.TryGetValue(key, out object temp))
            {
                value = (T)temp;
                return true;
            }

            value = default(T);
            return false;
        }

        /// <summary>
        /// Goes through the virtual TryGetValue, so overriding that single method is enough for
        /// this and both generic forms to see the data.
        /// </summary>
        public virtual object GetValue(string key)
        {
            if (!this.TryGetValue(key, out object value))
                throw new System.Collections.Generic.KeyNotFoundException(string.Format("Key [{0}] not found.", key));

            return value;
        }

        /// <summary>
        /// The base lookup holds no data and reports every key as absent. GetValue therefore throws
        /// KeyNotFoundException for any key until a derived class overrides this.
        /// </summary>
        public virtual bool TryGetValue(string key, out object value)
        {
            value = null;
            return false;
        }

        /// <summary>
        /// SetAttributes and SetElements are empty hooks here, so configuration passed to a plain
        /// ConfiguredStrategy is dropped.
        /// </summary>
        public virtual void SetAttributes(IDictionary<string, string> pAdvancedAttributes)
        {
        }

        public virtual void SetElements(IDictionary<string, string> pAdvancedElements)
        {
        }

        /// <summary>
        /// Gives only the name when no inner strategy is set; otherwise it appends " Contain:" and
        /// the inner strategy's ToString.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append(this.Name);
            if (this.ContainedStrategy == null)
                return builder.ToString();

            builder.Append(" Contain:");
            builder.Append(this.ContainedStrategy);

            return builder.ToString();
        }

        /// <summary>Выполняет пре обработчик стратегии.</summary>
        /// <param name="context">Текущий контекст.</param>
        public virtual void ExecutePreHandler(IStrategyContext context)
        {
            this.ContainedStrategy.ExecutePreHandler(context);
        }

        /// <summary>Выполняет пост обработчик стратегии.</summary>
        /// <param name="context">Текущий контекст.</param>
        public virtual void ExecutePostHandler(IStrategyContext context)
        {
            this.ContainedStrategy.ExecutePostHandler(context);
        }
        #endregion

        /// <summary>
        /// Yields nothing by default, while AutoConfiguredStrategy returns its whole dictionary
        /// instead.
        /// </summary>
        public virtual IEnumerable<KeyValuePair<string, object>> GetParameters()
        {
            yield break;
        }

        /// <summary>
        /// Resolves from the context's read-only service collection, not from the mutable one
        /// returned by GetServiceCollection.
        /// </summary>
        public IInstrumentationService GetInstrumentationService(IStrategyContext context)
        {
            return context.ServiceCollection.Get<IInstrumentationService>();
        }

        /// <summary>
        /// Acquires the lifetime-policy list from the context policies and reads the entry keyed by
        /// typeof(IServiceCollection). It throws InvalidOperationException when that entry is
        /// missing or its value is null.
        /// </summary>
        public IServiceCollection GetServiceCollection(IStrategyContext context)
        {
            IPolicyList<ILifetimePolicy> mutable = context.Policies.Acquire<ILifetimePolicy>();
            if (!mutable.TryGet(typeof(IServiceCollection), out ILifetimePolicy policy))
                throw new InvalidOperationException("Изменяемая сервисная коллекция не доступна. Экземпляр изменяемой сервисной коллекции не опубликован в политиках цепочки стратегий");

            IServiceCollection serviceCollection = policy.GetValue<IServiceCollection>();
            if (serviceCollection == null)
                throw new InvalidOperationException("Изменяемая сервисная коллекция не доступна. В политиках цепочки стратегий установлено null значение для изменяемой сервисной коллекции.");

            return serviceCollection;
        }

        /// <summary>
        /// Does the same lookup without throwing: it returns false for a missing policy and also
        /// for a policy whose value is null.
        /// </summary>
        public bool TryGetServiceCollection(IStrategyContext context, out IServiceCollection serviceCollection)
        {
            IPolicyList<ILifetimePolicy> mutable = context.Policies.Acquire<ILifetimePolicy>();
            if (!mutable.TryGet(typeof(IServiceCollection), out ILifetimePolicy policy))
            {
                serviceCollection = null;
                return false;
            }

            serviceCollection = policy.GetValue<IServiceCollection>();
            return serviceCollection != null;
        }
    }
}
