namespace LorreNor.Shared
{
    using System;

    /// <summary>Базовый атрибут обработчиков стратегии.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class StrategyHandlerBaseAttribute : Attribute
    {
        /// <summary>Инициализирует экземпляр класса <see cref="StrategyHandlerBaseAttribute"/>.</summary>
        public StrategyHandlerBaseAttribute()
        {
        }

        /// <summary>Инициализирует экземпляр класса <see cref="StrategyHandlerBaseAttribute"/>.</summary>
        /// <param name="eventName">Имя события.</param>
        public StrategyHandlerBaseAttribute(string eventName)
        {
            // A null event name is allowed here and is stored unchanged; the parameterless
            // constructors of the derived attributes pass null.
            this.EventName = eventName;
        }

        /// <summary>Получает имя события.</summary>
        public string EventName { get; private set; }
    }
}
