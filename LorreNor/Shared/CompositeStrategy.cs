namespace LorreNor.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>Представляет композитную стратегию с возможностью определения реакция на события.</summary>
    [DebuggerDisplay("{strategyType}, Events:[{string.Join(\", \", strategies.Keys)}]")]
    public sealed class CompositeStrategy : IStrategy
    {
        /// <summary>Тип экземпляра к которому относится стратегия.</summary>
        private readonly Type strategyType;

        /// <summary>Словарь обработчиков событий стратегии.</summary>
        private readonly Dictionary<string, IStrategy> strategies;

        /// <summary>Стратегия по умолчанию.</summary>
        private IStrategy defaultStrategy;

        /// <summary>Инициализирует экземпляр класса <see cref="CompositeStrategy"/>.</summary>
        /// <param name="strategyType">Тип стратегии.</param>
        public CompositeStrategy(Type strategyType)
        {
            this.strategyType = strategyType;
            this.strategies = new Dictionary<string, IStrategy>();
        }

        /// <summary>Добавляет стратегию с типом события.</summary>
        /// <param name="eventName">Тип события.</param>
        /// <param name="strategy">Стратегия с событием.</param>
        /// <exception cref="ArgumentNullException"><paramref name="eventName"/> равно null.
        /// ИЛИ <paramref name="strategy"/> равно null.
        /// </exception>
        /// <exception cref="ArgumentException">Событие уже добавлено в цепочку.</exception>
        public void Add(string eventName, IStrategy strategy)
        {
            // Empty strings are rejected as well as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(eventName))
                throw new ArgumentNullException("eventName");

            if (strategy == null)
                throw new ArgumentNullException("strategy");

            // Only one strategy per event name is allowed; lookups are case-sensitive because the
            // dictionary uses the default comparer.
            if (this.strategies.ContainsKey(eventName))
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.CompositeStategyEventNameAlreadyAdd,
                        this.InstanceType,
                        eventName));
            }

            this.strategies.Add(eventName, strategy);
        }

        /// <summary>Устанавливает стратегия по умолчанию, если событие небыло найдено.</summary>
        /// <param name="strategy">Стратегия.</param>
        /// <exception cref="ArgumentNullException"><paramref name="strategy"/> равно null.</exception>
        /// <exception cref="InvalidOperationException">Стратегия по умолчанию уже определена.</exception>
        public void SetDefault(IStrategy strategy)
        {
            if (strategy == null)
                throw new ArgumentNullException("strategy");

            // The default can be set only once; a second call throws even when the same instance
            // is passed.
            if (this.defaultStrategy != null)
                throw new InvalidOperationException();

            this.defaultStrategy = strategy;
        }

        /// <summary>Получает имя экземпляра к которому относится цепочка.</summary>
        public string InstanceType => this.strategyType.Name;

        /// <summary>Получает строку с информацией о текущей стратегии.</summary>
        /// <returns>Строка с информацией о стратегии.</returns>
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append(this.strategyType.FullName);
            builder.Append(" Count:");
            builder.Append(this.strategies.Count);

            if (this.strategies.Count > 0)
            {
                builder.Append(" [");
                foreach (KeyValuePair<string, IStrategy> pair in this.strategies)
                {
                    builder.Append(pair.Key);
                    builder.Append(": ");
                    builder.Append(pair.Value == null ? "null" : pair.Value.GetType().Name);
                    builder.Append(", ");
                }

                // Removes the trailing ", " left after the last entry; this runs only when at
                // least one entry was appended.
                builder.Length -= 2;
                builder.Append("]");
            }

            return builder.ToString();
        }

        /// <summary>Выполняет пре обработчик стратегии.</summary>
        /// <param name="context">Текущий контекст.</param>
        public void ExecutePreHandler(IStrategyContext context)
        {
            // The default strategy runs first for every event, and then the event-specific one if
            // registered; with neither, the call does nothing.
            if (this.defaultStrategy != null)
                this.defaultStrategy.ExecutePreHandler(context);

            // context.EventName must not be null, otherwise Dictionary.TryGetValue throws
            // ArgumentNullException.
            if (!this.strategies.TryGetValue(context.EventName, out IStrategy strategy))
                return;

            strategy.ExecutePreHandler(context);
        }

        /// <summary>Выполняет пост обработчик стратегии.</summary>
        /// <param name="context">Текущий контекст.</param>
        public void ExecutePostHandler(IStrategyContext context)
        {
            // Post handlers keep the same order as pre handlers: default first, then the
            // event-specific strategy.
            if (this.defaultStrategy != null)
                this.defaultStrategy.ExecutePostHandler(context);

            if (!this.strategies.TryGetValue(context.EventName, out IStrategy strategy))
                return;

            strategy.ExecutePostHandler(context);
        }
    }
}
