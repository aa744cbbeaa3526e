/*
 * Routes Microsoft.Extensions.Logging output to Trace, one line per message with a timestamp,
 * level and category. The provider creates a new logger per category and keeps no state.
 */
using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace LanneTra.Extensions.Logging
{
    /// <summary>
    /// Журнал Microsoft.Extensions.Logging поверх System.Diagnostics.Trace: одна строка на сообщение
    /// с уровнем и категорией.
    /// </summary>
    internal sealed class ProfilingLoggerProvider : ILoggerProvider
    {
        public ILogger CreateLogger(string categoryName) => new TraceLogger(categoryName);

        public void Dispose()
        {
        }

        private sealed class TraceLogger : ILogger
        {
            private readonly string category;

            public TraceLogger(string category)
            {
                this.category = category;
            }

            /// <summary>
            /// Scopes are not supported; callers receive null.
            /// </summary>
            public IDisposable BeginScope<TState>(TState state) => null;

            /// <summary>
            /// Every level except None is enabled, including Trace and Debug.
            /// </summary>
            public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                if (!IsEnabled(logLevel))
                    return;
                // Without a formatter the state's ToString is used; a null state with no exception
                // gives an empty message.
                string message = formatter != null ? formatter(state, exception) : state?.ToString();
                if (exception != null)
                    message += Environment.NewLine + exception;
                // Format "O" writes local time with its UTC offset.
                Trace.WriteLine($"{DateTime.Now:O} [{logLevel}] {category}: {message}");
            }
        }
    }
}
