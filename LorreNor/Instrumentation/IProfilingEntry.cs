using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Метод профилирования.
    /// </summary>
    /// <remarks>
    /// Представляет метод профилирования.
    /// </remarks>
    public interface IProfilingEntry
    {
        /// <summary>
        /// Возвращает значение, определяющее включена ли запись данного элемента.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Уровень записи.
        /// </summary>
        /// <remarks>
        /// Определяет важность записываемой информации. Свойство недоступно для записи, т.е. для измемения уровня необходимо записать новый метод профилирования.
        /// </remarks>
        int MessageLevel { get; }

        /// <summary>
        /// Возвращает уровень инструментирования.
        /// </summary>
        int MonitoringLevel { get; }

        /// <summary>
        /// Оставлен для обратной совместимости и скоро будет удален.
        /// </summary>
        [Obsolete("Данное свойство устарело", true)]
        ProfilingSensitiveDataLevel SensitiveDataLevel { get; }

        /// <summary>
        /// Приоритет записи.
        /// </summary>
        /// <remarks>
        /// Определяет вероятность записи сообщения в случае некоторого превышения уровня утилизации системы. 
        /// Приоритет записи меьше системного уровня определяется возможностями сохранения данных - идет начиная с ошибочных и предупреждений, так же 
        /// в наборе данных записываются только такие параметры, как локальный контекст и текст ошибки.
        /// Приоритет записи совпадающий с уровнем записи определяет публикацию со всеми дополнительными параметрами которые указаны в метаданных.
        /// Приоритет записи больше уровня системного уровня определяет публикацию набора данных включая параметры, отсутствующие в метаданных.
        /// Данный параметр является обязательным к указанию
        /// </remarks>
        int MessagePriority { get; }

        /// <summary>
        /// Идентификатор родительской группы.
        /// </summary>
        long GroupId { get; set; }

        /// <summary>
        /// Уникальный идентификатор контекста.
        /// </summary>
        long CorrelationId { get; set; }
        
        /// <summary>
        /// Указание глобального уникального ключа сообщения.
        /// </summary>
        /// <remarks>
        /// По умолчанию генерируется при публикации сообщения.
        /// Для корректной работы необходимо выполнить не далее чем при 
        /// записи сообщения
        /// </remarks>
        Guid GlobalUId { get; set; }

        /// <summary>
        /// Указание глобального уникального группового ключа сообщения.
        /// </summary>
        /// <remarks>
        /// Определяет глобальный связанный контекст.
        /// Для корректной работы необходимо выполнить не далее чем при 
        /// записи сообщения
        /// </remarks>
        Guid GlobalGroupUId { get; set; }

        /// <summary>
        /// Указание глобального уникального ключа связанного сообщения.
        /// </summary>
        /// <remarks>
        /// По умолчанию генерируется при публикации сообщения.
        /// Для корректной работы необходимо выполнить не далее чем при 
        /// записи сообщения
        /// </remarks>
        Guid GlobalCorrelationUId { get; set; }

        /// <summary>
        /// Уникальный идентификатор события.
        /// </summary>
        /// <remarks>
        /// Идентификатор может быть отрицательным, это свойство меняет свое значение на защищенный доступ, в последующих реализациях
        /// </remarks>
        long OrderId { get; }

        /// <summary>
        /// Тип события.
        /// </summary>
        TraceEventType EventType { get; }

        /// <summary>
        /// Тип сообщения.
        /// </summary>
        /// <remarks>
        /// Тип сообщения позволяется отследить тогда, когда данный элемент требуется получить системе мониторинга.
        /// Для этого производится мониторинг свободных записей. Процесс публикации мониторинга, на вход в этот 
        /// промежуток, публикует сообщения элемента мониторинга.
        /// Данный параметр является обязательным к указанию
        /// </remarks>
        string MessageType { get; set; }

        /// <summary>
        /// Время события.
        /// </summary>
        DateTime EventTime { get; set; }

        /// <summary>
        /// Продолжительность операции.
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// Описание сообщения.
        /// </summary>
        /// <remarks>
        /// Используется для более точного описания сообщения.
        /// </remarks>
        string MessageText { get; set; }

        /// <summary>
        /// Признак сообщения о диагностической информации.
        /// </summary>
        /// <remarks>
        /// Сообщениями о диагностической информации являются сообщения о записи значений счетчиков, таких как объем памяти процесса или нагрузки на процессор.
        /// </remarks>
        bool IsRealMessage { get; }

        /// <summary>
        /// Возвращает заданные параметры.
        /// </summary>
        bool TryGetOptions<TOptions>(out TOptions options);

        /// <summary>
        /// Change event type.
        /// </summary>
        /// <param name="newEventType">New event type.</param>
        void ChangeEventType(TraceEventType newEventType);

        /// <summary>
        /// Формирует детальную информацию.
        /// </summary>
        /// <param name="name">Имя формируемой записи</param>
        IRealtimeMonitoringPropertiesItem CreateCheckpoint(string name, string description);

        /// <summary>
        /// Формирует детальную информацию.
        /// </summary>
        /// <param name="name">Имя формируемой записи</param>
        /// <param name="eventType">Уровень записи диагностчиеских записей.</param>
        IRealtimeMonitoringPropertiesItem CreateCheckpoint(string name, TraceEventType eventType, string description);

        /// <summary>
        /// Формирует контейнер сравнения
        /// </summary>
        /// <param name="name">Имя формируемой записи</param>
        IRealtimeMonitoringCompareContainer CreateCompareContainer(string name, string description);

        /// <summary>
        /// Attaches an already built monitoring item, such as a checkpoint or compare container, to
        /// this entry.
        /// </summary>
        void Add(IRealtimeMonitoringNamedItem snapshot);

        #region Настройки конфигурации

        /// <summary>
        /// Checks for settings in the entry's own context. The overload that takes settingsName
        /// checks a named section instead.
        /// </summary>
        bool HasSettings();

        /// <summary>
        /// Возвращает признак наличия в настройках дополнительного параметра.
        /// </summary>
        /// <param name="name">Имя дополнительного параметра.</param>
        bool HasConfiguredParameter(string name);

        /// <summary>
        /// Возвращает значение дополнительного параметра или его значение по умолчанию.
        /// </summary>
        /// <typeparam name="TType">Тип возвращаемого значения.</typeparam>
        /// <param name="name">Имя дополнительного параметра.</param>
        /// <returns>Значение дополнительного параметра или его значение по умолчанию.</returns>
        /// <remarks>
        /// TryGetParameter производит безопасное извлечение параметра инструментирования заданного типа.
        /// </remarks>
        TType GetConfiguredParameterOrDefault<TType>(string name);

        /// <summary>
        /// Non-throwing form of GetConfiguredParameterOrDefault. It returns false when the
        /// parameter is missing, so callers can tell a missing parameter from one set to the type's
        /// default.
        /// </summary>
        bool TryGetConfiguredParameter<TType>(string name, out TType value);

        /// <summary>
        /// Checks for the settings section with the given name, not the entry's own settings.
        /// </summary>
        bool HasSettings(string settingsName);

        /// <summary>
        /// Возвращает признак наличия в настройках дополнительного параметра.
        /// </summary>
        /// <param name="name">Имя дополнительного параметра.</param>
        bool HasConfiguredParameter(string settingsName, string name);

        /// <summary>
        /// Возвращает значение дополнительного параметра или его значение по умолчанию.
        /// </summary>
        /// <typeparam name="TType">Тип возвращаемого значения.</typeparam>
        /// <param name="name">Имя дополнительного параметра.</param>
        /// <returns>Значение дополнительного параметра или его значение по умолчанию.</returns>
        /// <remarks>
        /// TryGetParameter производит безопасное извлечение параметра инструментирования заданного типа.
        /// </remarks>
        TType GetConfiguredParameterOrDefault<TType>(string settingsName, string name);

        /// <summary>
        /// Like TryGetConfiguredParameter(name), but looks the parameter up inside the named
        /// settings section.
        /// </summary>
        bool TryGetConfiguredParameter<TType>(string settingsName, string name, out TType value);

        #endregion

        /// <summary>
        /// Обновляет уровень информации о сообщении.
        /// </summary>
        /// <param name="level">Уровень информации.</param>
        /// <returns>Новый, расширенный, уровень информации.</returns>
        /// <remarks>
        /// В случае, когда приоритет сообщения больше уровня инструментирования, 
        /// к информации о сообщения добавятся все необходимые поля, которые указаны в метаданных.
        /// </remarks>
        ProfilingSensitiveDataLevel UpgradeSensitiveDataLevel(ProfilingSensitiveDataLevel level);

        /// <summary>
        /// Уведомляет провайдер о необходимости записи.
        /// </summary>
        void Write();
    }
}
