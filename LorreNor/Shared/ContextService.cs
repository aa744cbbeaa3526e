/*
 * Keeps call contexts in two concurrent maps, one keyed by a numeric id and one by a window
 * handle, and uses LocalContext to track which id or handle is current for the running flow.
 * CreateContext and CreateChildContext register a new context and mark it current. GetContext
 * reads that marker back through the maps, and the Remove methods drop entries again. The header
 * hooks are empty here; InvokeSafe and InvokeResultSafe adapt a string dictionary to a
 * NameValueCollection so derived services can override those hooks.
 */
namespace LorreNor.Shared
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Базовый сервис контекстов вызова: хранит <see cref="ContextData"/> по идентификатору контекста и по дескриптору окна,
    /// текущий контекст потока/асинхронного потока определяется через <see cref="LocalContext"/>.
    /// </summary>
    internal abstract class ContextService : IContextService
    {
        /// <summary>
        /// Shared by all instances, so ids are unique across every service in the process.
        /// Interlocked.Increment makes the first id 1, which keeps 0 free to mean that no context
        /// is set.
        /// </summary>
        private static long lastContextId;

        private readonly ConcurrentDictionary<long, ContextData> contextsById = new ConcurrentDictionary<long, ContextData>();
        /// <summary>
        /// A child context created with a non-zero handle sits in both maps, and removing it by id
        /// leaves this entry in place until RemoveContextByPtrContext is called.
        /// </summary>
        private readonly ConcurrentDictionary<IntPtr, ContextData> contextsByPtr = new ConcurrentDictionary<IntPtr, ContextData>();

        protected ContextService(IServiceProvider serviceProvider)
        {
            // The provider is only checked for null; no reference to it is kept.
            if (serviceProvider == null)
                throw new ArgumentNullException(nameof(serviceProvider));
        }

        /// <summary>
        /// Создает новый контекст и делает его текущим.
        /// </summary>
        public virtual ContextData CreateContext()
        {
            var context = new ContextData
            {
                Id = Interlocked.Increment(ref lastContextId),
                SessionId = Guid.NewGuid().ToString("N"),
                ComputerName = Environment.MachineName,
            };
            // The context is registered before it is made current, so a GetContext call right
            // after SetContext finds it.
            this.contextsById[context.Id] = context;
            LocalContext.SetContext(context.Id);
            return context;
        }

        /// <summary>
        /// Текущий контекст: по идентификатору контекста, иначе по дескриптору окна; <see langword="null"/>, если не задан.
        /// </summary>
        public virtual ContextData GetContext()
        {
            var context = this.GetContextById(LocalContext.GetCurrentContextId());
            // Falls back to the handle map only when the current id is 0 or no longer registered,
            // for example after RemoveContext.
            return context ?? this.GetContextByPtrContext(LocalContext.GetCurrentPtrContext());
        }

        public virtual ContextData GetContextById(long id)
        {
            // Id 0 is never issued, so it is treated as no context without a lookup.
            return id != 0 && this.contextsById.TryGetValue(id, out var context) ? context : null;
        }

        public virtual ContextData GetContextByPtrContext(IntPtr id)
        {
            return id != IntPtr.Zero && this.contextsByPtr.TryGetValue(id, out var context) ? context : null;
        }

        public virtual void RemoveContext()
        {
            // Only the id entry is dropped; a handle entry pointing to the same context stays.
            this.RemoveContextById(LocalContext.GetCurrentContextId());
        }

        public virtual void RemoveContextById(long id)
        {
            this.contextsById.TryRemove(id, out _);
        }

        public virtual void RemoveContextByPtrContext(IntPtr id)
        {
            this.contextsByPtr.TryRemove(id, out _);
        }

        /// <summary>
        /// Создает дочерний контекст, привязанный к дескриптору окна, и делает дескриптор текущим.
        /// </summary>
        public virtual ContextData CreateChildContext(ContextData parentContext, IntPtr handle)
        {
            // The parent may be null, in which case RelatedSessionId is null too.
            var context = new ContextData(parentContext)
            {
                Id = Interlocked.Increment(ref lastContextId),
                SessionId = Guid.NewGuid().ToString("N"),
                RelatedSessionId = parentContext?.SessionId,
                ComputerName = Environment.MachineName,
            };
            this.contextsById[context.Id] = context;
            // A zero handle registers the child by id only and leaves the current handle
            // unchanged. The current context id is not changed in either case, so GetContext still
            // prefers the context found by id.
            if (handle != IntPtr.Zero)
            {
                this.contextsByPtr[handle] = context;
                LocalContext.SetPtrContext(handle);
            }

            return context;
        }

        /// <summary>
        /// Дополняет заголовки исходящего запроса сведениями контекста. Базовый сервис заголовков не добавляет.
        /// </summary>
        public virtual void InvokeCommunicationSafe(NameValueCollection webHeaderCollection)
        {
        }

        /// <summary>
        /// Обрабатывает заголовки ответа. Базовый сервис заголовки не читает.
        /// </summary>
        public virtual void InvokeCommunicationResultSafe(NameValueCollection webHeaderCollection)
        {
        }

        /// <summary>
        /// Значение заголовка телеметрии исходящего запроса: сессия, связанная сессия, компьютер, токен аудита
        /// и члены контекста (новые первыми) в виде "ключ=значение;", значения экранированы для заголовка.
        /// Без контекста — пустая строка.
        /// </summary>
        protected static string SerializeTelemetryHeader(ContextData contextData)
        {
            if (contextData == null)
                return string.Empty;
            var sb = new StringBuilder();
            AppendTelemetryItem(sb, "s.id", contextData.SessionId);
            AppendTelemetryItem(sb, "rs.id", contextData.RelatedSessionId);
            AppendTelemetryItem(sb, "cn", contextData.ComputerName);
            AppendTelemetryItem(sb, "t.id", contextData.Token?.ToString());
            // Walks from Member up through Parent, so the most recent member is written first.
            for (var member = contextData.Member; member != null; member = member.Parent)
                AppendTelemetryItem(sb, member.Key, member.Value);
            return sb.ToString();
        }

        private static void AppendTelemetryItem(StringBuilder sb, string key, string value)
        {
            // Null or empty values are skipped. With SessionId "abc", ComputerName "PC 1" and
            // nothing else set, the header becomes "s.id=abc;cn=PC%201;".
            if (string.IsNullOrEmpty(value))
                return;
            sb.Append(Uri.EscapeDataString(key)).Append('=').Append(Uri.EscapeDataString(value)).Append(';');
        }

        public void InvokeSafe(IDictionary<string, string> webHeaderCollection)
        {
            if (webHeaderCollection == null) throw new ArgumentNullException(nameof(webHeaderCollection));
            // The copy compares keys case-insensitively, so dictionary keys that differ only in
            // case become one entry whose values are joined with a comma.
            var headers = ToCollection(webHeaderCollection);
            this.InvokeCommunicationSafe(headers);
            // Only keys present in the collection are written back; entries the hook removed stay
            // in the dictionary.
            CopyBack(headers, webHeaderCollection);
        }

        public void InvokeResultSafe(IDictionary<string, string> webHeaderCollection)
        {
            if (webHeaderCollection == null) throw new ArgumentNullException(nameof(webHeaderCollection));
            var headers = ToCollection(webHeaderCollection);
            this.InvokeCommunicationResultSafe(headers);
            CopyBack(headers, webHeaderCollection);
        }

        private static NameValueCollection ToCollection(IDictionary<string, string> headers)
        {
            var collection = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in headers)
                collection.Add(pair.Key, pair.Value);
            return collection;
        }

        private static void CopyBack(NameValueCollection source, IDictionary<string, string> target)
        {
            foreach (string key in source.AllKeys)
            {
                // NameValueCollection allows a null key, which a dictionary cannot hold, so such a
                // key is skipped.
                if (key != null)
                    target[key] = source[key];
            }
        }
    }
}
