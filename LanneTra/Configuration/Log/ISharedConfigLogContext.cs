/*
 * Logging context with info, warning and error messages, some of which carry an idle time, plus
 * verbose output and an IsVerbose flag. Derive creates a named child context, optionally with its
 * own writer.
 */
using System;

namespace LanneTra.Configuration.Log
{
	internal interface ISharedConfigLogContext
	{
		bool IsVerbose { get; }

		ISharedConfigLogContext Derive(string derivedName, ISharedConfigLogWriter derivedSharedConfigLogWriter = null);

		void Info(string message);

		void Info(string message, TimeSpan idleTime);

		void Verbose(string message);

		void Warn(string message);

		void Warn(string message, TimeSpan idleTime);

		void Error(string message);

		void Error(string message, TimeSpan idleTime);
	}

	internal interface ISharedConfigLogWriter
	{
		void Info(string message);

		void Warn(string message);

		void Error(string message);
	}
}
