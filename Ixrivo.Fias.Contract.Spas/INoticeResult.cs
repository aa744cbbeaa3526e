using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Результат установления адреса/местоположения объекта в ресурсах ФГИС ФРИ
    /// </summary>
    public interface INoticeResult
    {
        /// <summary>
        /// Код статуса завершения обработки заявления
        /// </summary>
        NoticeStatus Status { get; set; }

        /// <summary>
        /// Дата статуса завершения обработки заявления
        /// </summary>
        DateTime StatusDate { get; set; }

        /// <summary>
        /// Id объекта в ГАР при установлении местоположения объекта
        /// </summary>
        long? ObjectId { get; set; }

        /// <summary>
        /// Глобальный уникальный идентификатор объекта
        /// </summary>
        Guid? ObjectGuid { get; set; }

        /// <summary>
        /// Код ошибки в заполнении заявления об установлении местоположение объекта адресации
        /// </summary>
        NoticeErrorCode? ErrorCode { get; set; }

        /// <summary>
        /// Описание ошибки в заполнении заявления об установлении местоположение объекта адресации
        /// </summary>
        string ErrorMessage { get; set; }

        /// <summary>
        /// Id запроса
        /// </summary>
        string RequestId { get; set; }

        /// <summary>
        /// Регистрационный номер уведомления о решении об отказе в обработке
        /// </summary>
        long? NoticeId { get; set; }

        /// <summary>
        /// Дата создания уведомления о решении об отказе в обработке
        /// </summary>
        DateTime? NoticeDate { get; set; }

        /// <summary>
        /// Nullable, so it has three states: true, false, or no value. Callers must handle null
        /// separately instead of reading it as false. It sits beside NoticeId and NoticeDate, which
        /// describe the refusal notice and are also nullable.
        /// </summary>
        bool? Expired { get; set; }

        /// <summary>
        /// Полное наименование органа, предоставившего выписку из ЕГРН
        /// </summary>
        string OrganizationName { get; set; }
    }

    /// <summary>
    /// Код ошибки в заполнении заявления об установлении местоположение объекта адресации
    /// </summary>
    public enum NoticeErrorCode
    {
        /// <summary>
        /// Запрос зарегистрирован во ФГИС ФРИ
        /// </summary>
        ЗапросЗарегистрирован = 0,

        /// <summary>
        /// Уведомление о решении об отказе в обработке сформировано
        /// </summary>
        УведомлениеCформировано = 1,

        /// <summary>
        /// Уведомление о решении об отказе в обработке направлено на рассмотрение
        /// </summary>
        УведомлениеНаправленоНаРассмотрение = 2,

        /// <summary>
        /// Сформировано сообщение об исполнении
        /// </summary>
        СформированоСообщениеОбИсполнении = 3,

        /// <summary>
        /// Отказ в обработке
        /// </summary>
        ОтказВОбработке = 4,

        /// <summary>
        /// В ЕГРН статус объекта установлен как "Снят с учета", внесены сведения в ЕГРН о признании объекта адресации аннулированным
        /// </summary>
        СнятСУчетаВЕГРН = 5,

        /// <summary>
        /// Объект недвижимости в ЕГРН не является объектом адресации
        /// </summary>
        ОбъектНеЯвляетсяОбъектомАдресации = 6,

        /// <summary>
        /// Адрес найден в ГАР, из ЕГРН получены сведения о местоположении объекта адресации в ответном сообщении
        /// </summary>
        АдресНайденВГАР = 7,

        /// <summary>
        /// Объект не найден в ЕГРН
        /// </summary>
        ОбъектНеНайденВЕГРН = 8,

        /// <summary>
        /// Продлен срок рассмотрения уведомления о решении об отказе в обработке
        /// </summary>
        ПродленСрокРассмотренияУведомления = 9,

        /// <summary>
        /// Ошибка в заполнении
        /// </summary>
        ОшибкаВЗаполнении = 10,
    }
}
