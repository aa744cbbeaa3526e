/*
 * Adapts a host `ILoggerService` to `IUcLoggerInternalService` by forwarding each member unchanged
 * to the wrapped host logger. When the constructor receives null, a private `NullLoggerService`
 * takes the host's place. Because of that, the forwarding members never check for null. The null
 * logger reports instrumentation off at level `Off` and rejects every entry. It also drops writes
 * and formats values as plain strings.
 */
using System;
using System.Collections.Generic;
using LorreNor.Instrumentation;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
	[Obsolete]
	internal class UcLoggerInternalService : IUcLoggerInternalService
	{
		/// <summary>
		/// Never null after construction, because the constructor substitutes the null logger for a
		/// missing host.
		/// </summary>
		private readonly ILoggerService hostLoggerService;
		internal UcLoggerInternalService(ILoggerService hostLoggerService)
		{
			// Если лог-сервис в хосте не существует, заменяем его своим, нулевым
			this.hostLoggerService = hostLoggerService ?? new NullLoggerService();
		}
		#region ILoggerService Members
		public bool InstrumentationEnabled
		{
			get { return hostLoggerService.InstrumentationEnabled; }
		}
		public InstrumentationLevel Level
		{
			get { return hostLoggerService.Level; }
		}
		public bool ShouldLog(InstrumentationLevel logEntryLevel)
		{
			return hostLoggerService.ShouldLog(logEntryLevel);
		}
		public bool ShouldLog(LogEntry logEntry)
		{
			return hostLoggerService.ShouldLog(logEntry);
		}
		public void Write(LogEntry logEntry)
		{
			hostLoggerService.Write(logEntry);
		}
		/// <summary>
		/// The `orderedID` comes from the host logger; with the null logger it is always 0.
		/// </summary>
		public void Write(LogEntry logEntry, out long orderedID)
		{
			hostLoggerService.Write(logEntry, out orderedID);
		}
		public KeyValuePair<string, string> Format(string extendedPropertyName, object value)
		{
			return hostLoggerService.Format(extendedPropertyName, value);
		}
		public LogExceptionInfo Format(Exception ex, Exception wrappedEx, bool handled)
		{
			return hostLoggerService.Format(ex, wrappedEx, handled);
		}
		#endregion

		#region NullLoggerService class

		private class NullLoggerService : ILoggerService
		{
			#region ILoggerService Members

			public bool InstrumentationEnabled
			{
				get { return false; }
			}

			public InstrumentationLevel Level
			{
				get { return InstrumentationLevel.Off; }
			}

			public bool ShouldLog(InstrumentationLevel logEntryLevel)
			{
				return false;
			}

			public bool ShouldLog(LogEntry logEntry)
			{
				return false;
			}

			public void Write(LogEntry logEntry)
			{
			}

			public void Write(LogEntry logEntry, out long orderedID)
			{
				// An out parameter must be assigned, so 0 is reported even though nothing was
				// written.
				orderedID = 0;
			}

			public KeyValuePair<string, string> Format(string extendedPropertyName, object value)
			{
				// Example: `Format("Id", null)` gives ("Id", "<NULL>"), and `Format("Id", 5)`
				// gives ("Id", "5").
				return new KeyValuePair<string, string>(extendedPropertyName, (value != null) ? value.ToString() : "<NULL>");
			}

			public LogExceptionInfo Format(Exception ex, Exception wrappedEx, bool handled)
			{
				// Callers get null, not exception details, when no host logger exists.
				return null;
			}

			#endregion
		}

		#endregion
	}
}
