/*
 * Hands out loggers from one shared provider, each named after the full name of its category type.
 */
using Microsoft.Extensions.Logging;
using LanneTra.Extensions.Logging;

namespace LanneTra.Security.Audit.Internal;

internal static class InternalLoggerFactory
{
    private static readonly ProfilingLoggerProvider LoggerProvider = new ();

    public static ILogger GetLogger<TCategory>()
    {
        return LoggerProvider.CreateLogger(TypeOf<TCategory>.FullName);
    }
}
