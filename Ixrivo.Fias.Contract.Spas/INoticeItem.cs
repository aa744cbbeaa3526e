using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Элемент списка заявлений об установлении местоположения объекта
    /// </summary>
    public interface INoticeItem
    {
        /// <summary>
        /// Id заявления об установлении местоположения объекта
        /// </summary>
        long NoticeId { get; set; }

        /// <summary>
        /// Код статуса
        /// </summary>
        int Status { get; set; }

        /// <summary>
        /// Дата статуса
        /// </summary>
        DateTime StatusDate { get; set; }

        /// <summary>
        /// Заявление об установлении местоположения объекта
        /// </summary>
        INotice Notice { get; set; }
    }
}
