using System;
using System.Diagnostics.Contracts;
using System.Xml.Serialization;

namespace LorreNor.Catalog
{
    /// <summary>
    /// Представление атрибута элемента на уровне клиента каталога.
    /// </summary>
    [Obsolete("Структуры данных, используемые в устаревших методах работы с сервисами логического каталога устарели.", true)]
    public interface ICatalogItemAttribute
    {
        /// <summary>
        /// Имя атрибута.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Значение атрибута.
        /// </summary>
        object Value { get; }
    }
}
