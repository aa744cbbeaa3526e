using System;

namespace LanneTra.Security.Audit.Internal
{
    /// <summary>
    /// Режим перехвата категории событий аудита.
    /// </summary>
    [Serializable]
    internal enum SecurityAuditSourceMode
    {
        /// <summary>
        /// Перехват категории выключен.
        /// </summary>
        Disabled = 0,

        /// <summary>
        /// Перехват включен.
        /// </summary>
        Enabled = 1
    }
}
