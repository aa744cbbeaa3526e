using System.Diagnostics;

namespace LanneTra.Configuration
{
    /// <summary>
    /// Used only internally by library in non-critical situations.
    /// </summary>
    internal class LogService
    {
        /// <summary>
        /// Writes only through Debug.Write, so output appears only in builds where DEBUG is
        /// defined. No newline is appended.
        /// </summary>
        public static void LogError(string message)
        {
            Debug.Write(message);
        }
    }
}
