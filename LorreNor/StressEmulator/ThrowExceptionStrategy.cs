/*
 * Stress-emulation strategy that makes a configured method call fail. TryInitialize reads the
 * exception message and type name from the strategy configuration and stores them; Emulate then
 * creates and throws that exception on every call, ignoring its arguments, so it relies on a
 * successful TryInitialize first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LorreNor.StressEmulator
{
    [StressStrategy(StrategyName)]
    internal sealed class ThrowExceptionStrategy : IStressStrategy
    {
        private static readonly Type TypeOfException = typeof(Exception);
        private const String StrategyName = "ThrowException";
        private const String MessageParameter = "message";
        private const String ExceptionParameter = "exception";
        private String exceptionMessage;
        private Type exceptionType;


        public Boolean TryInitialize(String[] methodNames, IDictionary<String, String> configuration, LogMessageHandler logAction)
        {
            var initialized = true;
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));

            // Both keys are checked before returning, so each missing parameter gets its own log
            // entry, not just the first one.
            if (!configuration.TryGetValue(MessageParameter, out exceptionMessage))
            {
                logAction(TraceEventType.Information, "Initialize-ThrowExceptionStrategy-Strategy", "Не задан параметр [" + MessageParameter + "] в конфигурации стратегии: [" + ExceptionParameter + "] для методов: [" + String.Join(", ", methodNames) + "]");
                initialized = false;
            }

            String typeName;
            if (!configuration.TryGetValue(ExceptionParameter, out typeName))
            {
                logAction(TraceEventType.Information, "Initialize-ThrowExceptionStrategy-Strategy", "Не задан параметр [" + ExceptionParameter + "] в конфигурации стратегии: [" + ExceptionParameter + "] для методов: [" + String.Join(", ", methodNames) + "]");
                initialized = false;
            }

            if (!initialized)
            {
                return false;
            }

            // An unknown type name, for which GetType returns null instead of throwing, and any
            // type not derived from Exception both fall back to Exception; for example
            // System.TimeoutException is kept while System.String becomes Exception.
            exceptionType = Type.GetType(typeName, false) ?? TypeOfException;
            if (!TypeOfException.IsAssignableFrom(exceptionType))
                exceptionType = TypeOfException;

            return true;
        }

        public void Emulate(String methodName, String activityKey, Int32 callIndex)
        {
            // Builds the exception through a constructor that takes one string, the configured
            // message.
            var exception = (Exception)Activator.CreateInstance(exceptionType, exceptionMessage);
            throw exception;
        }
    }
}
