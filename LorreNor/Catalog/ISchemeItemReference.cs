using System;
using System.Diagnostics.Contracts;

namespace LorreNor.Catalog
{
    /// <summary>
    /// Представляет структуру ссылки на элемент схемы.
    /// </summary>
    [Obsolete("Структуры данных, используемые в устаревших методах работы с сервисами логического каталога устарели.", true)]
    public interface ISchemeItemReference
    {
        /// <summary>
        /// Роль ссылки.
        /// </summary>
        string Role { get; }

        /// <summary>
        /// Элемент, на который распространяется ссылка.
        /// </summary>
        ISchemeItem Item { get; }
    }
}
