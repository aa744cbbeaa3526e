using System;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Режим выделения строк
    /// </summary>
    public enum RowSelectionMode
    {
        /// <summary>
        /// Одиночный режим
        /// </summary>
        Single = 1,
        /// <summary>
        /// Множественный режим
        /// </summary>
        Multi = 0
    }
}
