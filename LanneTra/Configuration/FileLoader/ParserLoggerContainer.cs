/*
 * Collects the messages of one parse step in memory instead of writing them out, tagging each with
 * the binding info given at construction and the severity of the method called. It is the
 * IXmlLoaderParserLogger passed to factory, build, child and fragment handlers. Messages only
 * grows; nothing is removed here.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace LanneTra.Configuration.FileLoader
{
    internal sealed class ParserLoggerContainer : IXmlLoaderParserLogger
    {
        private readonly LoggerMessageBindingInfo bindingInfo;
        public readonly List<LoggerMessage> Messages;

        public ParserLoggerContainer(LoggerMessageBindingInfo bindingInfo)
        {
            this.bindingInfo = bindingInfo;
            Messages = new List<LoggerMessage>();
        }

        /// <summary>
        /// LogInfo takes no exception; the other three accept an optional one that is stored with
        /// the message.
        /// </summary>
        public void LogInfo(string message)
        {
            var loggerMessage = new LoggerMessage(message, TraceEventType.Information, null, bindingInfo);
            Messages.Add(loggerMessage);
        }

        public void LogWarning(string message, System.Exception exception = null)
        {
            var loggerMessage = new LoggerMessage(message, TraceEventType.Warning, exception, bindingInfo);
            Messages.Add(loggerMessage);
        }

        public void LogError(string message, System.Exception exception = null)
        {
            var loggerMessage = new LoggerMessage(message, TraceEventType.Error, exception, bindingInfo);
            Messages.Add(loggerMessage);
        }

        public void LogCritical(string message, System.Exception exception = null)
        {
            var loggerMessage = new LoggerMessage(message, TraceEventType.Critical, exception, bindingInfo);
            Messages.Add(loggerMessage);
        }
    }
}
