/*
 * Info, warning and error logging for the XML loader; exceptions are optional.
 */
using System;

namespace LanneTra.Configuration.FileLoader
{
	public interface IXmlLoaderParserLogger
	{
		void LogInfo(string message);

		void LogWarning(string message, Exception exception = null);

		void LogError(string message, Exception exception = null);
	}
}
