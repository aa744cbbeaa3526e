using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Фильтр для адресных объектов
    /// </summary>
    public interface IFilterObject
    {
        /// <summary>
        /// Путь в Иерархии объектов. Сегменты, разделенные точкой.
        /// Каждый сегмент = A&lt;AddressLevel&gt;P&lt;ObjectId&gt;
        /// Если отсутствует, то поиск по всей базе.
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// Тип адресного объекта
        /// Если не задано, - вернутся объекты всех типов
        /// </summary>
        AddressLevel? AddressLevel { get; set; }

        /// <summary>
        /// Типы адресного объекта
        /// Если не задано [], - вернутся объекты всех типов
        /// </summary>
        AddressLevel[] AddressLevels { get; set; }

        /// <summary>
        /// Часть имени адресного объекта для поиска
        /// </summary>
        string NamePart { get; set; }

        /// <summary>
        /// Тип адреса
        /// </summary>
        AddressType AddressViewType { get; set; }

        /// <summary>
        /// Включить в фильтр выборку дочерних элементов
        /// </summary>
        bool? IncludeDescendants { get; set; }
    }
}
