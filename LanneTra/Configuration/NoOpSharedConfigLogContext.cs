/*
 * Logging context that discards everything: every message method is empty, Derive returns the same
 * object, and IsVerbose is never assigned, so it stays false. The static Instance can be passed
 * wherever a context is required but no output is wanted.
 */
using System;
using LanneTra.Configuration.Log;

#nullable enable

namespace LanneTra.Configuration
{
    internal sealed class NoOpSharedConfigLogContext : ISharedConfigLogContext
    {
        internal static readonly ISharedConfigLogContext Instance = new NoOpSharedConfigLogContext();

        public bool IsVerbose { get; }

        public ISharedConfigLogContext Derive(string derivedName, ISharedConfigLogWriter? derivedSharedConfigLogWriter = null)
        {
            return this;
        }

        public void Info(string message)
        {
        }

        public void Info(string message, TimeSpan idleTime)
        {
        }

        public void Verbose(string message)
        {
        }

        public void Warn(string message)
        {
        }

        public void Warn(string message, TimeSpan idleTime)
        {
        }

        public void Error(string message)
        {
        }

        public void Error(string message, TimeSpan idleTime)
        {
        }
    }
}
