namespace LorreNor.Shared
{
    using System;

    /// <summary>Атрибут определяющий пост обработчик стратегии.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public sealed class PostHandlerAttribute : StrategyHandlerBaseAttribute
    {
        /// <summary>Инициализирует экземпляр класса <see cref="PostHandlerAttribute"/>.</summary>
        public PostHandlerAttribute()
            : this(null)
        {
        }

        /// <summary>Инициализирует экземпляр класса <see cref="PostHandlerAttribute"/>.</summary>
        /// <param name="eventName">Имя события.</param>
        public PostHandlerAttribute(string eventName)
            : base(eventName)
        {
        }
    }
}
