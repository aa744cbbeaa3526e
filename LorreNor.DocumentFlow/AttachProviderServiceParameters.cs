using System;
using LorreNor.GenericPlatform;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Параметры запроса к сервису провайдера репозиториев захваченных файлов документов.
    /// </summary>
    [Serializable]
    internal class AttachProviderServiceParameters: ServiceParameters
    {
        /// <inheritdoc />
        public AttachProviderServiceParameters() 
            : this(AttachFilter.Empty)
        { }

        /// <summary>
        /// Создать экземпляр.
        /// </summary>
        /// <param name="attachFilter">Параметры фильтрации.</param>
        public AttachProviderServiceParameters(AttachFilter attachFilter)
        {
            // The parameterless constructor passes AttachFilter.Empty, so the filter is set even
            // when none is given.
            this.AttachFilter = attachFilter;
        }
        /// <summary>
        /// Параметры фильтрации.
        /// </summary>
        public AttachFilter AttachFilter { get; set; }
    }
}
