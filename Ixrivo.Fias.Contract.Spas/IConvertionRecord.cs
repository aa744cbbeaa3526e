using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Адрес, для конвертации
    /// </summary>
    public interface IConvertionRecord
    {
        /// <summary>
        /// Тип данных
        /// </summary>
        string DataType { get; }

        /// <summary>
        /// Дополнительный id записи. Для сопоставления с результатом
        /// </summary>
        string ExtId { get; set; }
    }

    /// <summary>
    /// Результат конвертации адреса
    /// </summary>
    public interface IConvertionResultRecord
    {
        /// <summary>
        /// Переданная ранее запись адреса
        /// </summary>
        IConvertionRecord Source { get; }

        /// <summary>
        /// Идентификатор объекта ФИАС, к которому относится запись
        /// </summary>
        long? ObjectId { get; }

        /// <summary>
        /// Уникальный идентификатор объекта ФИАС, к которому относится запись
        /// </summary>
        Guid? ObjectGuid { get; }

        /// <summary>
        /// Корректная адресная строка
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Описание ошибки конвертации
        /// </summary>
        string Error { get; }

        /// <summary>
        /// Подробности возникшей ошибки
        /// </summary>
        string Description { get; }   
    }
}
