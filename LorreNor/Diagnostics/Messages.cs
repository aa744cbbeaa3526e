/*
 * Holds one shared profiling message type named "Csc-Diagnostics", created once in a static field.
 */
using LanneTra.Instrumentation;

namespace LorreNor.Diagnostics
{
    internal sealed class Messages
    {
        #region CscDiagnostics

        public static readonly ProfilingMessageType CscDiagnostics = ProfilingMessageType.Create("Csc-Diagnostics", "CscDiagnostics");

        #endregion
    }
}
