using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// заявление об установлении местоположение объекта адресации
    /// </summary>
    public interface INotice
    {
        /// <summary>
        /// Код участника ИВ
        /// </summary>
        string SenderCode { get; set; }

        /// <summary>
        /// Полное наименование участника ИВ
        /// </summary>
        string SenderName { get; set; }

        /// <summary>
        /// Тип заявления
        /// </summary>
        NoticeType Type { get; set; }

        /// <summary>
        /// Источник запроса
        /// </summary>
        NoticeSourceType SourceType { get; set; }

        /// <summary>
        /// Id запроса
        /// </summary>
        string RequestId { get; set; }

        /// <summary>
        /// Дата запроса
        /// </summary>
        DateTime RequestDate { get; set; }

        /// <summary>
        /// Адрес
        /// </summary>
        INoticeAddress Address { get; set; }
    }
}
