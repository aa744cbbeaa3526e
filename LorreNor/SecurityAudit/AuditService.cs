using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using LorreNor.Instrumentation;

namespace LorreNor.SecurityAudit
{
	/// <summary>
	/// Аудит действий пользователя: запись аудита собирается через <see cref="CreateEntry{TSource}"/>
	/// и пишется в журнал сервиса инструментирования (<see cref="AuditEntry.Write"/>) с ключами <see cref="AuditFormat"/>.
	/// </summary>
	public static class AuditService
	{
		/// <summary>
		/// Тип сообщения журнала, под которым пишутся записи аудита.
		/// </summary>
		public const string MessageType = "SecurityAudit";

		/// <summary>
		/// Создает запись аудита события <paramref name="eventName"/>, возникшего в методе <paramref name="methodName"/> типа <typeparamref name="TSource"/>.
		/// </summary>
		public static AuditEntry CreateEntry<TSource>(string eventName, string methodName)
		{
			if (string.IsNullOrEmpty(eventName))
				throw new ArgumentNullException(nameof(eventName));
			return new AuditEntry(typeof(TSource), eventName, methodName);
		}
	}

	/// <summary>
	/// Запись аудита: событие, его источник и данные события.
	/// </summary>
	public sealed class AuditEntry
	{
		private readonly Type sourceType;
		private readonly string eventName;
		private readonly string methodName;
		private readonly List<KeyValuePair<string, string>> eventData = new List<KeyValuePair<string, string>>();

		internal AuditEntry(Type sourceType, string eventName, string methodName)
		{
			this.sourceType = sourceType;
			this.eventName = eventName;
			this.methodName = methodName;
		}

		/// <summary>
		/// Добавляет данные события (реквизит) в порядке добавления.
		/// </summary>
		public AuditEntry AddEventData(string name, string value)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException(nameof(name));
			eventData.Add(new KeyValuePair<string, string>(name, value));
			return this;
		}

		/// <summary>
		/// Пишет запись в журнал сервиса инструментирования из <paramref name="services"/>;
		/// без этого сервиса записывать некуда, и запись не пишется.
		/// </summary>
		public void Write(IServiceProvider services)
		{
			if (services == null)
				throw new ArgumentNullException(nameof(services));
			var instrumentationService = services.GetService(typeof(IInstrumentationService)) as IInstrumentationService;
			if (instrumentationService == null)
				return;

			IProfilingEntry entry = instrumentationService.CreateProfilingEntry(TraceEventType.Information, (int)InstrumentationLevel.Normal, AuditService.MessageType, 0);
			entry.SetMessage(eventName);
			entry.AddMonitoringItem(AuditFormat.ID, Guid.NewGuid().ToString("N"));
			entry.AddMonitoringItem(AuditFormat.EVENT_TIME, DateTime.Now.ToString("o"));
			entry.AddMonitoringItem(AuditFormat.EVENT_NAME, eventName);
			entry.AddMonitoringItem(AuditFormat.EVENT_TYPE, sourceType.FullName + "." + methodName);
			entry.AddMonitoringItem(AuditFormat.SOURCE_TYPE, sourceType.FullName);
			entry.AddMonitoringItem(AuditFormat.USER_NAME, GetUserName());
			entry.AddMonitoringItem(AuditFormat.REQUISITES, FormatEventData());
			instrumentationService.Write(entry);
		}

		private static string GetUserName()
		{
			var identity = Thread.CurrentPrincipal?.Identity;
			return identity != null && identity.IsAuthenticated && !string.IsNullOrEmpty(identity.Name) ? identity.Name : Environment.UserName;
		}

		private string FormatEventData()
		{
			var sb = new StringBuilder();
			foreach (var item in eventData)
				sb.Append(item.Key).Append('=').Append(item.Value).Append(';');
			return sb.ToString();
		}
	}
}
