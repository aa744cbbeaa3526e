using System;
using LorreNor.Shared;

namespace LorreNor.Communication
{
    /// <summary>
    /// Представляет класс контекста сессии.
    /// </summary>
    [Serializable]
    public sealed class SessionContext
    {
        /// <summary>
        /// ThreadStatic gives each thread its own current context. Code continuing on another
        /// thread, for example after an await, will not see it.
        /// </summary>
        [ThreadStatic]
        private static SessionContext current;

        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="SessionContext"/>.
        /// </summary>
        /// <param name="contextId">Уникальный идентификатор текущего контекста.</param>
        /// <param name="factoryId">Уникальный идентификатор текущей фабрики контрактов.</param>
        /// <param name="proxyId">Уникальный идентификатор текущего прокси-объекта.</param>
        /// <param name="sharedContext">Уникальный идентификатор разделяемого контекста клиента.</param>
        public SessionContext(Guid contextId, Guid factoryId, Guid proxyId, IDataContext sharedContext)
        {
            // Only the shared data context is checked. Empty Guid identifiers are accepted.
            if (sharedContext == null) throw new ArgumentNullException(nameof(sharedContext));

            ContextId = contextId;
            FactoryId = factoryId;
            ProxyId = proxyId;
            SharedDataContext = sharedContext;
        }


        internal static void SetCurrentContext(SessionContext pCurrent)
        {
            if (pCurrent == null) throw new ArgumentNullException(nameof(pCurrent));
            // A thread can hold only one context at a time, so ClearCurrentContext must be called
            // before a new one is set. Otherwise this call throws.
            if (current != null) throw new InvalidOperationException("Коммуникационный контекст уже установлен.");
            current = pCurrent;
        }

        internal static void ClearCurrentContext()
        {
            // Clearing is allowed even when no context is set, so it can run unconditionally in
            // cleanup code.
            current = null;
        }

        /// <summary>
        /// Получает текущий контекст на основном потоке.
        /// </summary>
        public static SessionContext Current => current;
        /// <summary>
        /// Получает свойство уникального идентификатора контекста.
        /// </summary>
        public Guid ContextId { get; private set; }
        /// <summary>
        /// Получает свойство уникального идентификатора фабрики контрактов.
        /// </summary>
        public Guid FactoryId { get; private set; }
        /// <summary>
        /// Получает свойство уникального идентификатора прокси-объекта.
        /// </summary>
        public Guid ProxyId { get; private set; }
        /// <summary>
        /// Получает свойство уникального идентификатора текущего разделяемого контекста клиента.
        /// </summary>
        public IDataContext SharedDataContext { get; private set; }
    }
}
