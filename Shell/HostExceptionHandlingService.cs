/*
 * Logs each exception it is given as an Error profiling entry and counts repeats in a history
 * keyed by policy names plus exception type. Contexts created here use the service's own history
 * unless another one is passed in. HandleException(context) registers the event, fills the entry
 * and writes it only if the entry was created here. It marks the context handled when any
 * registered result reports IsHandled. The overloads that take only an exception build a context,
 * run the same path and return true when the caller should rethrow. The history locks its
 * dictionary; contexts do no locking.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LorreNor.ExceptionHandling;
using LorreNor.Instrumentation;

namespace Shell
{
    /// <summary>
    /// Сервис обработки исключений хоста: каждое исключение, переданное на обработку, записывается в журнал
    /// инструментирования (с именами политик, событием и сообщением для пользователя) и отмечается в истории.
    /// Исключение считается обработанным, только если результат обработки, зарегистрированный в контексте,
    /// отмечен обработанным; иначе вызывающий код выполняет свою обработку (сообщение пользователю).
    /// </summary>
    internal sealed class HostExceptionHandlingService : IExceptionHandlingService, IExceptionPolicy
    {
        private readonly IInstrumentationService instrumentationService;
        /// <summary>
        /// One history for the service's lifetime, shared by every context created without its own
        /// and returned by CreateHandlingHistory, so counts keep growing across calls.
        /// </summary>
        private readonly ExceptionHandlingHistory history = new ExceptionHandlingHistory();

        public HostExceptionHandlingService(IInstrumentationService instrumentationService)
        {
            this.instrumentationService = instrumentationService ?? throw new ArgumentNullException(nameof(instrumentationService));
        }

        public IExceptionHandlingHistory CreateHandlingHistory() => this.history;

        public IExceptionHandlingContext CreateHandlingContext(Exception exceptionToHandle, IServiceProvider serviceProvider, IExceptionHandlingHistory history, string eventName)
            => this.CreateHandlingContext(exceptionToHandle, serviceProvider, history, eventName, null);

        public IExceptionHandlingContext CreateHandlingContext(Exception exceptionToHandle, IServiceProvider serviceProvider, IExceptionHandlingHistory history, string eventName, IProfilingEntry profilingEntry)
        {
            if (exceptionToHandle == null) throw new ArgumentNullException(nameof(exceptionToHandle));
            // A null history falls back to the shared one; the service provider and event name may
            // be null.
            return new ExceptionHandlingContext(exceptionToHandle, serviceProvider, history ?? this.history, eventName, profilingEntry);
        }

        public void HandleException(IExceptionHandlingContext context, string policyNames)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            var exception = context.ExceptionInstance;
            // Example: policies "UI" and an InvalidOperationException give
            // "UI|System.InvalidOperationException"; null policies with no exception give "|".
            var key = (policyNames ?? string.Empty) + "|" + (exception == null ? string.Empty : exception.GetType().FullName);
            // The count includes this event, so the third exception with the same key gets 3.
            var count = context.History.RegisterEvent(key, context.TimeStamp);

            // An entry supplied by the caller is reused; otherwise an entry is created here.
            var entry = context.ProfilingEntry ?? this.instrumentationService.CreateProfilingEntry(TraceEventType.Error, 1, "Host-ExceptionHandling", 0);
            // The event type is set to Error even on an entry supplied by the caller.
            entry.ChangeEventType(TraceEventType.Error);
            // The user-facing message wins; without one the exception's own message is logged, or
            // null when there is no exception.
            entry.MessageText = string.IsNullOrEmpty(context.UserFriendlyMessage) ? exception?.Message : context.UserFriendlyMessage;
            entry.AddMonitoringItem("Policies", policyNames);
            entry.AddMonitoringItem("EventName", context.EventName);
            entry.AddMonitoringItem("Count", count);
            entry.AddMonitoringItem("Exception", exception);
            // Only an entry created here is written; an entry supplied by the caller is left for
            // the caller to write.
            if (context.ProfilingEntry == null)
                entry.Write();

            // With no results registered the context stays unhandled, and MarkHandled has no
            // effect on a context that has been aborted.
            if (context.Results.Any(r => r.IsHandled))
                context.MarkHandled();
        }

        public bool HandleException(Exception exceptionToHandle) => this.HandleException(exceptionToHandle, null, out _);

        public bool HandleException(Exception exceptionToHandle, string policyName) => this.HandleException(exceptionToHandle, policyName, out _);

        /// <summary>
        /// Возвращает <see langword="true"/>, если исключение нужно выбросить дальше (политика его не обработала);
        /// <paramref name="exceptionToThrow"/> - исключение-обертка, если политика его задала.
        /// </summary>
        public bool HandleException(Exception exceptionToHandle, string policyName, out Exception exceptionToThrow)
        {
            // Runs with no service provider and no event name, and always uses the service's own
            // history.
            var context = this.CreateHandlingContext(exceptionToHandle, null, this.history, null);
            this.HandleException(context, policyName);
            // exceptionToThrow is set only when a wrapping exception was set on the context, for
            // example by MarkAborted with an induced exception.
            exceptionToThrow = context.IsWrapped ? context.WrapExceptionInstance : null;
            return !context.IsHandled;
        }

        private sealed class ExceptionHandlingHistory : IExceptionHandlingHistory
        {
            /// <summary>
            /// Keys are compared ordinally, so keys that differ only in case count separately.
            /// </summary>
            private readonly Dictionary<string, HistoryItem> items = new Dictionary<string, HistoryItem>(StringComparer.Ordinal);

            /// <summary>
            /// Points to the item touched by the most recent RegisterEvent, whatever its key.
            /// </summary>
            public IExceptionHandlingHistoryItem LastHistoricalItem { get; private set; }

            public int RegisterEvent(string eventKey, DateTime eventTime)
            {
                lock (this.items)
                {
                    if (!this.items.TryGetValue(eventKey, out var item))
                        this.items.Add(eventKey, item = new HistoryItem());
                    this.LastHistoricalItem = item;
                    return item.RegisterEvent(eventTime);
                }
            }

            public int ResetCounter(string eventKey, DateTime eventTime)
            {
                lock (this.items)
                    return this.items.TryGetValue(eventKey, out var item) ? item.ResetCounter(eventTime) : 0;
            }

            public IExceptionHandlingHistoryItem GetItem(string eventKey)
            {
                lock (this.items)
                    return this.items.TryGetValue(eventKey, out var item) ? item : null;
            }
        }

        private sealed class HistoryItem : IExceptionHandlingHistoryItem
        {
            public DateTime LastEventTime { get; private set; }

            public int Count { get; private set; }

            public int RegisterEvent(DateTime eventTime)
            {
                this.LastEventTime = eventTime;
                // Pre-increment returns the count including this event.
                return ++this.Count;
            }

            public int ResetCounter(DateTime eventTime)
            {
                this.LastEventTime = eventTime;
                var count = this.Count;
                this.Count = 0;
                // Returns the count from before the reset, e.g. 4; the next RegisterEvent then
                // returns 1.
                return count;
            }
        }

        private sealed class ExceptionHandlingContext : IExceptionHandlingContext
        {
            private readonly List<IExceptionHandlingResult> results = new List<IExceptionHandlingResult>();

            public ExceptionHandlingContext(Exception exception, IServiceProvider serviceProvider, IExceptionHandlingHistory history, string eventName, IProfilingEntry profilingEntry)
            {
                this.ExceptionInstance = exception;
                this.ServiceProvider = serviceProvider;
                this.History = history;
                this.EventName = eventName;
                this.ProfilingEntry = profilingEntry;
                // Local time taken when the context is built; HandleException records it as the
                // event time.
                this.TimeStamp = DateTime.Now;
            }

            public IExceptionHandlingHistory History { get; }

            public string EventName { get; set; }

            public string UserFriendlyMessage { get; set; }

            public Exception WrapExceptionInstance { get; set; }

            public IServiceProvider ServiceProvider { get; }

            public Exception ExceptionInstance { get; }

            public DateTime TimeStamp { get; }

            public bool IsAborted { get; private set; }

            public bool IsHandled { get; private set; }

            public bool IsWrapped => this.WrapExceptionInstance != null;

            public IProfilingEntry ProfilingEntry { get; }

            public ICollection<IExceptionHandlingResult> Results => this.results;

            public bool ValidateResult<TResult>() where TResult : IExceptionHandlingResult => this.results.OfType<TResult>().Any();

            public bool ValidateResult<TResult>(Func<TResult, bool> condition) where TResult : IExceptionHandlingResult
                => this.results.OfType<TResult>().Any(condition);

            public bool TryRegisterResult(IExceptionHandlingResult result)
            {
                // Keeps at most one result per exact runtime type: null is refused, and so is a
                // second result of a type already present.
                if (result == null || this.results.Any(r => r.GetType() == result.GetType()))
                    return false;
                this.results.Add(result);
                return true;
            }

            public bool TryGetResult(Type resultType, out IExceptionHandlingResult result)
            {
                // Unlike the exact-type check in TryRegisterResult, this also matches results of
                // derived types and returns the first one.
                result = this.results.FirstOrDefault(resultType.IsInstanceOfType);
                return result != null;
            }

            public bool Contains<TResult>() => this.results.OfType<TResult>().Any();

            public bool TryGetResult<TResult>(out TResult result) where TResult : IExceptionHandlingResult
            {
                result = this.results.OfType<TResult>().FirstOrDefault();
                return result != null;
            }

            public bool MarkHandled()
            {
                // Once aborted, a context can no longer be marked handled.
                if (this.IsAborted)
                    return false;
                this.IsHandled = true;
                return true;
            }

            public void MarkAborted(Exception inducedException = null)
            {
                this.IsAborted = true;
                // Aborting clears the handled flag; an induced exception becomes the wrapper, so
                // IsWrapped turns true.
                this.IsHandled = false;
                if (inducedException != null)
                    this.WrapExceptionInstance = inducedException;
            }
        }
    }
}
