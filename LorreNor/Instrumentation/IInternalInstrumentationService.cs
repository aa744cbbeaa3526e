using System;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Предоставляет методы для определения ключей инструментирования.
    /// </summary>
    internal interface IInternalInstrumentationService
    {
        /// <summary>
        /// Возвращает текущий уровень инструментирования.
        /// </summary>
        /// <returns>Уровень записи в журнал событий и профилирования</returns>
        int GetMonitoringLevel();

        /// <summary>
        /// Проверка наличия отдельных ключей сообщения в текущем контексте.
        /// </summary>
        /// <param name="settingsName">Ключ контекста.</param>
        bool HasSettings(string settingsName);

        /// <summary>
        /// Проверяет совпадение уровня сообщения с текущим уровнем инструментирования и с типом сообщения
        /// </summary>
        /// <param name="messageLevel">Уровень сообщения.</param>
        /// <param name="messageType">Тип сообщения. В общем случае соответствует имени сервиса.</param>
        bool ShouldProfile(int messageLevel, int messagePriority, string messageType);

        /// <summary>
        /// Проверяет совпадение типа и ключа сообщения с текущим контекстом инструментирования.
        /// </summary>        
        /// <param name="messageType">Тип сообщения. В общем случае соответствует имени сервиса.</param>
        /// <param name="settingsName">Имя контекста</param>
        bool ShouldProfile(string messageType, string settingsName);

        /// <summary>
        /// Проверяет совпадение типа и ключа сообщения с текущим контекстом инструментирования.
        /// </summary>        
        /// <param name="messageType">Тип сообщения. В общем случае соответствует имени сервиса.</param>
        /// <param name="settingsName">Имя контекста</param>
        /// <param name="preconditions">Предусловия</param>
        bool ShouldProfile(string messageType, string settingsName, Func<IInstrumentationSettings, bool> preconditions);
    }   
}
