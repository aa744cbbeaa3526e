using System;

#nullable enable 

namespace LorreNor.ExceptionHandling
{
    /// <summary> Этот класс описывает элемент истории обработки исключений </summary>
    public interface IExceptionHandlingHistoryItem
    {
        /// <summary> Дата и время последнего регистрационного события </summary>
        DateTime LastEventTime { get; }

        /// <summary> Количество событий используемых политику обработки исключения </summary>
        int Count { get; }

        /// <summary> Регистрирует в истории текущее событие с указанным именем. </summary>
        int RegisterEvent (DateTime eventTime);

        /// <summary> Обнуляет свойство счетчика для указанного события. </summary>
        int ResetCounter (DateTime eventTime);
    }
}
