/*
 * Log callback taking a trace event level, a category and a message.
 */
using System.Diagnostics;

namespace LorreNor.StressEmulator
{
    public delegate void LogMessageHandler(TraceEventType eventType, string category, string message);
}
