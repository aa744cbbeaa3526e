using System;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Defines the instrumentation level of an application.
    /// </summary>
    /// <remarks>The instrumentation level determines how much information is sent to the event log. This level should never be
    /// set to "None", because it will be impossible to diagnose the system of a problem has to occur, and such an occurence is inevitable.</remarks>
    public enum InstrumentationLevel
    {
        /// <devdoc>
        /// Record nothing.
        /// </devdoc>
        Off = 0,

        /// <devdoc>
        /// Record only messages which have the <see cref="InstrumentationLevel.Normal"/> priority.
        /// </devdoc>
        Normal = 1,

        /// <devdoc>
        /// Recognize messages which have the <see cref="InstrumentationLevel.Normal"/> and
        /// <see cref="InstrumentationLevel.Support"/> priority.    
        /// </devdoc>
        Support = 2,

        /// <devdoc>
        /// Recognize messages which have the <see cref="InstrumentationLevel.Normal"/>,
        /// <see cref="InstrumentationLevel.Support"/>, and <see cref="InstrumentationLevel.Troubleshooting"/> priority.
        /// </devdoc>
        Troubleshooting = 3,

        /// <devdoc>
        /// Recognize all messages.
        /// </devdoc>
        Debug = 4,
    }

    /// <summary>
    /// Формирует данные для анализа уровня записываемой информации.
    /// </summary>
    [Flags]
    public enum ProfilingSensitiveDataLevel
    {
        /// <summary>
        /// Zero means no level is set. Because this is a Flags enum,
        /// InstrumentationData|SecurityData (1|2) is the same value as ApplicationNoRestrictedData
        /// (3), so a combined value cannot be told apart from that member.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Системная информация.
        /// </summary>
        /// <remarks>
        /// Только описание события, контекст и положение добавленного события.
        /// </remarks>
        InfrastructureData = 1,
        /// <summary>
        /// Информация о безопасности.
        /// </summary>
        /// <remarks>
        /// Добавляет к записи идентификаторы сессии, корреляционного контекста и зону безопасности.
        /// </remarks>
        SecurityData = 2,
        /// <summary>
        /// Служебная информация.
        /// </summary>
        /// <remarks>
        /// Добавляет к записи параметры переданные в профилирующий контекст.        
        /// </remarks>
        ApplicationNoRestrictedData = 3,
        /// <summary>
        /// Данные логики приложения.
        /// </summary>
        /// <remarks>
        /// Добавляет к записи результаты метода профилирования.
        /// </remarks>
        ApplicationSensitiveData = 4,
        /// <summary>
        /// Ограниченная информация.
        /// </summary>
        Restricted = 5,
    }
}
