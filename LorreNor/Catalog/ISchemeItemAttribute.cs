using System;
using System.Diagnostics.Contracts;

namespace LorreNor.Catalog
{
    /// <summary>
    /// Представляет элемент атрибута схемы.
    /// </summary>
    [Obsolete("Структуры данных, используемые в устаревших методах работы с сервисами логического каталога устарели.", true)]
    public interface ISchemeItemAttribute
    {
        /// <summary>
        /// Имя.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Значение.
        /// </summary>
        object Value { get; }
    }
}
