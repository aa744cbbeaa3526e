using System;
using System.Xml;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Базовый атрибут метаданных мониторинга в реальном времени.
    /// </summary>
    /// <remarks>
    /// Наследники записывают свои XML-атрибуты в <see cref="WriteXmlInternal"/>; имя элемента
    /// метаданных задает <see cref="WriteXml"/>.
    /// </remarks>
    public abstract class RealtimeMonitoringMetadataBaseAttribute : Attribute, IRealtimeMonitoringMetadata
    {
        /// <summary>
        /// Записывает элемент метаданных с именем атрибута (без суффикса Attribute).
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException(nameof(writer));
            var name = GetType().Name;
            if (name.EndsWith("Attribute", StringComparison.Ordinal))
                name = name.Substring(0, name.Length - "Attribute".Length);
            writer.WriteStartElement(name);
            WriteXmlInternal(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Записывает XML-атрибуты метаданных.
        /// </summary>
        protected abstract void WriteXmlInternal(XmlWriter writer);
    }

    /// <summary>
    /// Правило раскрытия деталей элемента мониторинга для диапазона уровней.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Struct, Inherited = false, AllowMultiple = true)]
    public class RealtimeMonitoringExpandRuleAttribute : Attribute
    {
        public RealtimeMonitoringExpandRuleAttribute(int minLevel, int maxLevel, RealtimeMonitoringExpandDetailsSetting setting)
        {
            MinLevel = minLevel;
            MaxLevel = maxLevel;
            Setting = setting;
        }

        public int MinLevel { get; }

        public int MaxLevel { get; }

        public RealtimeMonitoringExpandDetailsSetting Setting { get; }
    }

    /// <summary>
    /// Исключает поле или свойство из снимка мониторинга.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class RealtimeMonitoringIgnoreAttribute : Attribute
    {
    }

    /// <summary>
    /// Задает, какие поля и свойства типа попадают в снимок мониторинга.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false, AllowMultiple = false)]
    public sealed class RealtimeMonitoringSnapshotAttribute : Attribute
    {
        public RealtimeMonitoringSnapshotAttribute()
        {
            FieldFlags = System.Reflection.BindingFlags.Default;
            PropertyFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public;
        }

        public System.Reflection.BindingFlags FieldFlags { get; set; }

        public System.Reflection.BindingFlags PropertyFlags { get; set; }
    }

    /// <summary>
    /// Контейнер сравнения значений мониторинга.
    /// </summary>
    public interface IRealtimeMonitoringCompareContainer : IRealtimeMonitoringNamedItem
    {
        void Add(IRealtimeMonitoringNamedItem left, IRealtimeMonitoringNamedItem right);
    }

    /// <summary>
    /// Набор пользовательских счетчиков мониторинга в реальном времени.
    /// </summary>
    [Serializable]
    public abstract class RealtimeMonitoringCustomCounters
    {
        /// <summary>
        /// Имя набора счетчиков.
        /// </summary>
        public abstract string Name { get; }
    }

    /// <summary>
    /// Базовый класс счетчиков статистики.
    /// </summary>
    [Serializable]
    public abstract class StatisticsCounters
    {
        /// <summary>
        /// Время начала накопления счетчиков.
        /// </summary>
        public DateTime StartTime { get; set; } = DateTime.UtcNow;
    }
}
