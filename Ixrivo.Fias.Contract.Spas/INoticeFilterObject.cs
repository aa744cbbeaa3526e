using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Фильтры для поиска заявлений об установлении местоположение объекта адресации
    /// </summary>
    public interface INoticeFilterObject
    {
        /// <summary>
        /// Код участника ИВ
        /// </summary>
        string SenderCode { get; set; }

        /// <summary>
        /// Id запроса
        /// </summary>
        string RequestId { get; set; }

        /// <summary>
        /// Период с
        /// </summary>
        DateTime? StartDate { get; set; }

        /// <summary>
        /// Период по
        /// </summary>
        DateTime? EndDate { get; set; }

        /// <summary>
        /// Признак "завершено"
        /// </summary>
        int? Status { get; set; }

        /// <summary>
        /// ГУИД родителя, из списка которых должны быть объекты
        /// </summary>
        Guid? ParentObjectGuid { get; set; }
    }
}
