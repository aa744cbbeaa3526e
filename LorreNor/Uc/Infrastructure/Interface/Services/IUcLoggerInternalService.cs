using System;
using System.Collections.Generic;
using LorreNor.Instrumentation;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис протоколирования Клиента мультиподсистем (пересылает записи журналу хоста).
	/// </summary>
	internal interface IUcLoggerInternalService
	{
		/// <summary>
		/// Инструментирование включено.
		/// </summary>
		bool InstrumentationEnabled { get; }

		/// <summary>
		/// Уровень инструментирования.
		/// </summary>
		InstrumentationLevel Level { get; }

		/// <summary>
		/// Нужно ли писать запись уровня.
		/// </summary>
		bool ShouldLog(InstrumentationLevel logEntryLevel);

		/// <summary>
		/// Нужно ли писать запись.
		/// </summary>
		bool ShouldLog(LogEntry logEntry);

		/// <summary>
		/// Запись в журнал.
		/// </summary>
		void Write(LogEntry logEntry);

		/// <summary>
		/// Запись в журнал с получением порядкового номера.
		/// </summary>
		void Write(LogEntry logEntry, out long orderedID);

		/// <summary>
		/// Форматирование расширенного свойства.
		/// </summary>
		KeyValuePair<string, string> Format(string extendedPropertyName, object value);

		/// <summary>
		/// Форматирование исключения.
		/// </summary>
		LogExceptionInfo Format(Exception ex, Exception wrappedEx, bool handled);
	}
}
