/*
 * Validation log that also exposes its profiling entry.
 */
using LorreNor.Instrumentation;

namespace LorreNor.Validation
{
    public interface IProfilingEntryValidationLog : IValidationLog
    {
        IProfilingEntry ProfilingEntry { get; }
    }
}
