using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

namespace LorreNor.Catalog
{
    /// <summary>
    /// Представляет структуру элемента схемы.
    /// </summary>
    [Obsolete("Структуры данных, используемые в устаревших методах работы с сервисами логического каталога устарели.", true)]
    public interface ISchemeItem
    {
        /// <summary>
        /// Поставщик.
        /// </summary>
        string Provider { get; }

        /// <summary>
        /// Идентификатор элемента.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Имя.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Тип.
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Список атрибутов.
        /// </summary>
        IEnumerable<ISchemeItemAttribute> Attributes { get; }

        /// <summary>
        /// Список дочерних элементов.
        /// </summary>
        IEnumerable<ISchemeItem> Children { get; }

        /// <summary>
        /// Список ссылок на элемент.
        /// </summary>
        IEnumerable<ISchemeItemReference> References { get; }

        /// <summary>
        /// Элемент определен со ссылкой на внутренней подчиненный индекс.
        /// </summary>
        bool HasLinkedIndex { get; }

        /// <summary>
        /// Элемент может быть создан от внешнего каталога.
        /// </summary>
        bool CanCreateFromExternalCatalogs { get; }
    }
}
