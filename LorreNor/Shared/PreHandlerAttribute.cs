namespace LorreNor.Shared
{
    using System;

    /// <summary>Атрибут определяющий пре обработчик стратегии.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public sealed class PreHandlerAttribute : StrategyHandlerBaseAttribute
    {
        /// <summary>Инициализирует экземпляр класса <see cref="PreHandlerAttribute"/>.</summary>
        public PreHandlerAttribute()
            : this(null)
        {
        }

        /// <summary>Инициализирует экземпляр класса <see cref="PreHandlerAttribute"/>.</summary>
        /// <param name="eventName">Имя события.</param>
        public PreHandlerAttribute(string eventName)
            : base(eventName)
        {
        }
    }
}
