using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Тип адресного объекта
    /// </summary>
    public interface IFiasType
    {
        /// <summary>
        /// Идентификатор записи
        /// </summary>
        long Id { get; set; }

        /// <summary>
        /// Уровень объекта
        /// </summary>
        AddressLevel Level { get; set; }

        /// <summary>
        /// Сокращенное наименование типа объекта
        /// </summary>
        string ShortName { get; set; }

        /// <summary>
        /// Полное наименование типа объекта
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Признак действующего адресного объекта
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Код согласно классификатору Минфина
        /// </summary>
        int FormCode { get; set; }

        /// <summary>
        /// Дата начала действия типа адресного элемента в ефиас
        /// </summary>
        DateTime? StartDate { get; set; }

        /// <summary>
        /// Дата окончания действия типа адресного элемента в ефиас
        /// </summary>
        DateTime? EndDate { get; set; }
    }
}
