/*
 * Profiling levels from Undefined (0) to Debug (4); marked obsolete as an error, so any reference
 * fails to compile.
 */
using System;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Уровень метода профилирования.
    /// </summary>
    [Obsolete("Используйте LanneTra.Instrumentation.Profiling.CreateTemplate", true)]
    public enum ProfilingLevel
    {
        Undefined = 0,
        Log = 1,
        Support = 2,
        Troubleshooting = 3,
        Debug = 4,
    }
}
