using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Адресный объект
    /// </summary>
    public interface IAddressItem : ICloneable
    {
        /// <summary>
        /// Id адресного объекта
        /// </summary>
        long ObjectId { get; set; }

        /// <summary>
        /// Уровень адресного объекта
        /// </summary>
        AddressLevel ObjectLevel { get; set; }

        /// <summary>
        /// ID типа операции записи
        /// </summary>
        int? OperationTypeId { get; set; }

        /// <summary>
        /// Глобальный уникальный идентификатор адресного объекта
        /// </summary>
        Guid ObjectGuid { get; set; }

        /// <summary>
        /// Тип адреса. Административный или Муниципальный.
        /// </summary>
        AddressType Type { get; set; }

        /// <summary>
        /// Полный адрес
        /// </summary>
        string FullName { get; set; }

        /// <summary>
        /// Код региона
        /// </summary>
        int RegionCode { get; set; }

        /// <summary>
        /// Признак действующего адресного объекта
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Путь в Иерархии объектов. Сегменты, разделенные точкой.
        /// Каждый сегмент = ObjectLevel + ObjectId
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// Детали
        /// </summary>
        IAddressDetails Details { get; set; }

        /// <summary>
        /// Информация о последующем адресном объекте
        /// </summary>
        IObjectRef SuccessorRef { get; set; }

        /// <summary>
        /// Иерархия адресного объекта
        /// </summary>
        IAddressPart[] Hierarchy { get; set; }
    }
}
