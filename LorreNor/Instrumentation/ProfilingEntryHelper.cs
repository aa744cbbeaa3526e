using System;
using System.Diagnostics;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Методы-расширения для наполнения и записи методов профилирования.
    /// </summary>
    public static class ProfilingEntryHelper
    {
        /// <summary>
        /// Добавляет в метод профилирования снимок значения. Выключенный метод не наполняется.
        /// </summary>
        public static IProfilingEntry AddMonitoringItem(this IProfilingEntry profilingEntry, string name, object value)
        {
            if (profilingEntry == null)
                throw new ArgumentNullException(nameof(profilingEntry));
            if (profilingEntry.IsEnabled)
                profilingEntry.Add(CreateItemSnapshot(profilingEntry, name, value));
            return profilingEntry;
        }

        /// <summary>
        /// Создает снимок значения, не добавляя его в метод профилирования.
        /// </summary>
        public static IRealtimeMonitoringNamedItem CreateItemSnapshot(this IProfilingEntry profilingEntry, string name, object value)
        {
            if (profilingEntry == null)
                throw new ArgumentNullException(nameof(profilingEntry));
            var item = value as IRealtimeMonitoringNamedItem;
            if (item != null)
                return item;
            return new RealtimeMonitoringScalarItem(name, value);
        }

        /// <summary>
        /// Проверяет, что метод профилирования включен, уровень инструментирования не ниже
        /// <paramref name="level"/>, а приоритет записи не ниже <paramref name="priority"/>.
        /// </summary>
        public static bool SuitLevelConditions(this IProfilingEntry profilingEntry, int level, int priority)
        {
            if (profilingEntry == null)
                return false;
            return profilingEntry.IsEnabled
                && profilingEntry.MonitoringLevel >= level
                && profilingEntry.MessagePriority >= priority;
        }

        /// <summary>
        /// Задает текст сообщения.
        /// </summary>
        public static IProfilingEntry SetMessage(this IProfilingEntry profilingEntry, string message)
        {
            if (profilingEntry == null)
                throw new ArgumentNullException(nameof(profilingEntry));
            profilingEntry.MessageText = message;
            return profilingEntry;
        }

        /// <summary>
        /// Задает текст сообщения и тип события.
        /// </summary>
        public static IProfilingEntry SetMessage(this IProfilingEntry profilingEntry, string message, TraceEventType eventType)
        {
            SetMessage(profilingEntry, message);
            profilingEntry.ChangeEventType(eventType);
            return profilingEntry;
        }

        /// <summary>
        /// Добавляет контрольную точку без описания.
        /// </summary>
        public static IRealtimeMonitoringPropertiesItem CreateCheckpoint(this IProfilingEntry profilingEntry, string name)
        {
            if (profilingEntry == null)
                throw new ArgumentNullException(nameof(profilingEntry));
            return profilingEntry.CreateCheckpoint(name, (string)null);
        }

        /// <summary>
        /// Добавляет контрольную точку с типом события, без описания.
        /// </summary>
        public static IRealtimeMonitoringPropertiesItem CreateCheckpoint(this IProfilingEntry profilingEntry, string name, TraceEventType eventType)
        {
            if (profilingEntry == null)
                throw new ArgumentNullException(nameof(profilingEntry));
            return profilingEntry.CreateCheckpoint(name, eventType, null);
        }

        /// <summary>
        /// Добавляет контрольную точку с типом события, описанием и исключением (его текст - значение "Exception").
        /// </summary>
        public static IRealtimeMonitoringPropertiesItem CreateCheckpoint(this IProfilingEntry profilingEntry, string name, TraceEventType eventType, string description, Exception exception)
        {
            if (profilingEntry == null)
                throw new ArgumentNullException(nameof(profilingEntry));
            var checkpoint = profilingEntry.CreateCheckpoint(name, eventType, description);
            if (exception != null)
                checkpoint.Add(new RealtimeMonitoringScalarItem("Exception", exception.ToString()));
            return checkpoint;
        }

        /// <summary>
        /// Записывает метод профилирования через сервис; если тип сообщения не задан, им
        /// становится <paramref name="messageType"/>.
        /// </summary>
        public static void Write(this IInstrumentationService instrumentationService, IProfilingEntry profilingEntry, string messageType)
        {
            if (instrumentationService == null)
                throw new ArgumentNullException(nameof(instrumentationService));
            if (profilingEntry == null)
                return;
            if (string.IsNullOrEmpty(profilingEntry.MessageType))
                profilingEntry.MessageType = messageType;
            instrumentationService.Write(profilingEntry);
        }

        /// <summary>
        /// Создает метод профилирования с нулевым приоритетом записи.
        /// </summary>
        public static IProfilingEntry CreateProfilingEntry(this IInstrumentationService instrumentationService, TraceEventType eventType, int messageLevel, string messageType)
        {
            if (instrumentationService == null)
                throw new ArgumentNullException(nameof(instrumentationService));
            return instrumentationService.CreateProfilingEntry(eventType, messageLevel, messageType, 0);
        }
    }

    /// <summary>
    /// Построение типов сообщений профилирования.
    /// </summary>
    public class Profiling
    {
        protected Profiling()
        {
        }

        /// <summary>
        /// Склеивает префикс и непустые части через дефис: ("Csc-Core", "A", "B") → "Csc-Core-A-B".
        /// </summary>
        public static string MadeMessageType(string prefix, params string[] parts)
        {
            var result = prefix ?? string.Empty;
            if (parts != null)
            {
                foreach (var part in parts)
                {
                    if (string.IsNullOrEmpty(part))
                        continue;
                    result = result.Length == 0 ? part : result + "-" + part;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Приоритеты записи, связанные с замером времени.
    /// </summary>
    public static class TimeMeasurement
    {
        /// <summary>
        /// Время не замеряется.
        /// </summary>
        public const int Off = 0;

        /// <summary>
        /// Замеряется время выполнения.
        /// </summary>
        public const int On = 1;
    }

    /// <summary>
    /// Уровни сообщений по категориям инструментирования.
    /// </summary>
    public static class InstrumentationCategories
    {
        /// <summary>
        /// Сбои.
        /// </summary>
        public const int Faults = 1;

        /// <summary>
        /// Исполнение команд.
        /// </summary>
        public const int Commands = 3;
    }

    /// <summary>
    /// Категории записей сервисов (уровни сообщений, как в <see cref="InstrumentationCategories"/>).
    /// </summary>
    public enum ServiceEntryCategoryDescriptor
    {
        /// <summary>
        /// Исключение (уровень сбоев).
        /// </summary>
        Exception = InstrumentationCategories.Faults,
    }

    /// <summary>
    /// Приоритеты обработки записей профилирования.
    /// </summary>
    public static class HandlingPriority
    {
        /// <summary>
        /// Без приоритета.
        /// </summary>
        public const int None = 0;
    }

    /// <summary>
    /// Значение для мониторинга, выводимое через ToString.
    /// </summary>
    [Serializable]
    public sealed class ProfilingValue<T>
    {
        public ProfilingValue(T value)
        {
            Value = value;
        }

        public T Value { get; }

        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }
    }

    /// <summary>
    /// Значение для мониторинга, сбой вывода которого не прерывает запись.
    /// </summary>
    [Serializable]
    public sealed class Guarded<T>
    {
        public Guarded(T value)
        {
            Value = value;
        }

        public T Value { get; }

        public override string ToString()
        {
            try
            {
                return Value == null ? string.Empty : Value.ToString();
            }
            catch (Exception ex)
            {
                return "<" + typeof(T).Name + ": " + ex.GetType().Name + ": " + ex.Message + ">";
            }
        }
    }

    /// <summary>
    /// Полные сведения об исключении (с вложенными) для мониторинга.
    /// </summary>
    [Serializable]
    public sealed class ExceptionDetails<T> where T : Exception
    {
        public ExceptionDetails(T exception)
        {
            Exception = exception;
        }

        public T Exception { get; }

        public override string ToString()
        {
            return Exception == null ? string.Empty : Exception.ToString();
        }
    }
}
