/*
 * Routes loader messages to two optional delegates, one for full logging and one for parse
 * logging, and keeps its own list of Critical messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LanneTra.Configuration.FileLoader
{
    internal sealed class Logger
    {
        private readonly XmlLoaderLogger fullLogger;
        private readonly XmlLoaderLogger parseLogger;

        public readonly List<LoggerMessage> CriticalMessages;

        public Logger(XmlLoaderLogger fullLogger, XmlLoaderLogger parseLogger)
        {
            this.fullLogger = fullLogger;
            this.parseLogger = parseLogger;
            CriticalMessages = new List<LoggerMessage>();
        }

        public void Write(LoggerMessage message)
        {
            // Each Critical message passed to Write is kept, whether or not a full logger is set.
            if (message.MessageType == TraceEventType.Critical)
            {
                CriticalMessages.Add(message);
            }

            try
            {
                fullLogger?.Invoke(message);
            }
            catch (Exception exception)
            {
                CriticalMessages.Add(new LoggerMessage(
                  "Ошибка при исполнении делегаты, " +
                  "которая предназначена для подробного логгирования.",
                  TraceEventType.Critical, exception, null));
            }
        }

        public void WriteParse(LoggerMessage message)
        {
            try
            {
                parseLogger?.Invoke(message);
            }
            catch (Exception exception)
            {
                Write(new LoggerMessage(
                  "Ошибка при исполнении делегаты, " +
                  "которая предназначена для логгирования парсинга.",
                  TraceEventType.Critical, exception, null));
            }
        }
    }
}
