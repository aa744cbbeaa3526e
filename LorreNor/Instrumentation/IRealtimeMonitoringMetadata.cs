using System.Xml;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Метаданные типа.
    /// </summary>
    public interface IRealtimeMonitoringMetadata
    {
        /// <summary>
        /// Записывает метданные типа в формате метаданных.
        /// </summary>
        /// <param name="writer">Запись.</param>
        void WriteXml(XmlWriter writer);
    }

    /// <summary>
    /// Расширяет метаданные описанием контейнера.
    /// </summary>
    public interface IRealtimeMonitoringMetadataContainer
    {
        /// <summary>
        /// Индекс.
        /// </summary>
        int Index { get; }

        /// <summary>
        /// Тип.
        /// </summary>
        System.Type Type { get; }

        /// <summary>
        /// Имя.
        /// </summary>
        string MemberName { get; }

        /// <summary>
        /// Атрибуты типа.
        /// </summary>
        RealtimeMonitoringMetadataBaseAttribute[] TypeAttributes { get; }

        /// <summary>
        /// Атрибуты члена.
        /// </summary>
        RealtimeMonitoringMetadataBaseAttribute[] MemberAttributes { get; }

        /// <summary>
        /// Записывает контейнер в формате метаданных.
        /// </summary>
        /// <param name="writer">Запись.</param>
        void WriteXml(XmlWriter writer);

        /// <summary>
        /// Записывает атрибуты контейнера.
        /// </summary>
        /// <param name="writer">Запись.</param>
        void WriteXmlAttributes(XmlWriter writer);
    }

    /// <summary>
    /// Расширение для использования в структурах данных.
    /// </summary>
    internal interface IRealtimeMonitoringMetadataContainerItem
    {
        /// <summary>
        /// Контейнер.
        /// </summary>
        IRealtimeMonitoringMetadataContainer MetadataContainer { get; }
    }
}
