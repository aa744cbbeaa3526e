using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Прототип ответа метода GetNoticeStatus
    /// </summary>
    public class GetNoticeStatusResult
    {
        /// <summary>
        /// Код статуса
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// Дата статуса
        /// </summary>
        public DateTime status_date { get; set; }

        /// <summary>
        /// Идентификатор объекта в АР ГАР в случае, если он определен в ЕГРН до подачи заявления.
        /// </summary>
        public long? object_id { get; set; }

        /// <summary>
        /// Идентификатор объекта в ГЛОБАЛЬНОМ УНИВЕРСАЛЬНОМ УНИКАЛЬНОМ ИДЕНТИФИКАТОРЕ В ПРЕДЕЛАХ ГАР
        /// </summary>
        public Guid? object_guid { get; set; }

        /// <summary>
        /// Код состояния выполнения заявления
        /// </summary>
        public int? error_code { get; set; }

        /// <summary>
        /// Дополнительное описание кода состояния выполнения заявления. Может отсутствовать. Заполняется в случае, если error_code>0.
        /// </summary>
        public string error_message { get; set; }

        /// <summary>
        /// Код запроса
        /// </summary>
        public string request_id { get; set; }
    }
}
