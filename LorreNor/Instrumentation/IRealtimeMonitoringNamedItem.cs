using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Метод мониторинга.
    /// </summary>
    public interface IRealtimeMonitoringNamedItem
    {
        /// <summary>
        /// Имя.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Длина.
        /// </summary>
        long Len { get; }

        /// <summary>
        /// Формирование блока данных мониторинга.
        /// </summary>
        /// <param name="stream">Запись данных.</param>
        void WriteXml(XmlWriter stream);

        /// <summary>
        /// Формирование блока данных мониторинга.
        /// </summary>
        /// <param name="stream">Запись данных.</param>
        /// <param name="attributes">Набор параметров.</param>
        void WriteXml(XmlWriter stream, params KeyValuePair<string, string>[] attributes);

        /// <summary>
        /// Закрывает возможность изменения данных
        /// </summary>
        void Seal();
    }

    /// <summary>
    /// Набор, состоящий из имени и множества значений.
    /// </summary>
    public interface IRealtimeMonitoringPropertiesItem : IRealtimeMonitoringNamedItem, IEnumerable<IRealtimeMonitoringNamedItem>
    {
        /// <summary>
        /// Создает значение.
        /// </summary>
        void Add(IRealtimeMonitoringNamedItem snapshot);
    }
}
