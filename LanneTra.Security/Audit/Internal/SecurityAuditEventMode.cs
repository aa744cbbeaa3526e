using System;

namespace LanneTra.Security.Audit.Internal
{
    /// <summary>
    /// Устанавливает режим сбора событий аудита.
    /// </summary>
    [Serializable]
    internal enum SecurityAuditEventMode
    {
        /// <summary>
        /// Режим перехвата событий аудита выключен.
        /// </summary>
        Disabled = 0,

        /// <summary>
        /// Собирается только информация для метрик.
        /// </summary>
        Counting = 1,

        /// <summary>
        /// Собираются данные для формирования семплированных записей.
        /// </summary>
        Sampling = 2,

        /// <summary>
        /// Собирается вся информация о событиях.
        /// </summary>
        Data = 3,
    }
}
