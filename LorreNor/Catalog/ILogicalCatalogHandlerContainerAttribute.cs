using System;

namespace LorreNor.Catalog
{
    /// <summary>
    /// Атрибут, предоставляющий метаданные контейнера обработчиков.
    /// </summary>
    internal interface ILogicalCatalogHandlerContainerAttribute
    {
        /// <summary>
        /// Builds the handler container metadata for the given type.
        /// </summary>
        HandlerContainerMetadata GetContainerMetadata(Type type);
    }
}
