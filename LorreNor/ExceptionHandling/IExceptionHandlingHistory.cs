using System;

#nullable enable 

namespace LorreNor.ExceptionHandling
{
    /// <summary> Этот класс описывает историю обработки исключений </summary>
    public interface IExceptionHandlingHistory
    {
        /// <summary> Регистрирует в истории событие с указанным именем. </summary>
        int RegisterEvent (string eventKey, DateTime eventTime);


        /// <summary> Обнуляет свойство счетчика для указанного события. </summary>
        int ResetCounter (string eventKey, DateTime eventTime);

        /// <summary> Возвращает информацию о последнем произошедшем событии с указанным именем. </summary>
        IExceptionHandlingHistoryItem? GetItem (string eventKey);

        /// <summary> Возвращает последний элемент, находящийся в истории. </summary>
        IExceptionHandlingHistoryItem? LastHistoricalItem { get; }
    }
}
