using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Xml.Serialization;

namespace LorreNor.Catalog
{
    /// <summary>
    /// Представление элеиента логического каталога на уровне клиента.
    /// </summary>
    [Obsolete("Структуры данных, используемые в устаревших методах работы с сервисами логического каталога устарели.", true)]
    public interface ICatalogItem
    {
        /// <summary>
        /// Схема.
        /// </summary>
        string Scheme { get; }

        /// <summary>
        /// Каталог (роль + версия).
        /// </summary>
        string Catalog { get; }

        /// <summary>
        /// Тип.
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Имя.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Адрес в канонической форме.
        /// </summary>
        Uri Address { get; }

        /// <summary>
        /// Атрибуты элемента.
        /// </summary>
        [Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
        IEnumerable<ICatalogItemAttribute> Attributes { get; }

        /// <summary>
        /// Получить значение атрибута.
        /// </summary>
        /// <typeparam name="T">Тип атрибута.</typeparam>
        /// <param name="attrName">Имя атрибута.</param>
        T GetAttributeValue<T>(string attrName);

        /// <summary>
        /// Вышестоящий элемент.
        /// </summary>
        ICatalogItem Parent { get; }

        /// <summary>
        /// Список дочерних элементов.
        /// </summary>
        IEnumerable<ICatalogItem> Children { get; }
    }
}
