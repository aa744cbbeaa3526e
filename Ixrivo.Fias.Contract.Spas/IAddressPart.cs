using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Компонент адреса (регион, район, город, улица, ...)
    /// </summary>
    public interface IAddressPart : ICloneable
    {
        /// <summary>
        /// Адресный ID
        /// </summary>
        long ObjectId { get; set; }

        /// <summary>
        /// Уровень адреса
        /// </summary>
        AddressLevel ObjectLevel { get; set; }

        /// <summary>
        /// Уникальный идентификатор объекта в АР ГАР
        /// </summary>
        Guid ObjectGuid { get; set; }

        /// <summary>
        /// Unique object type name
        /// </summary>
        string ObjectType { get; }

        /// <summary>
        /// Полное название (с типом)
        /// </summary>
        string FullName { get; set; }

        /// <summary>
        /// Сокращеннное полное название (с сокращенным типом)
        /// </summary>
        string FullNameShort { get; set; }
    }
}
