/*
 * Stress strategy initialized from method names, configuration and a log callback, then emulating
 * calls.
 */
using System.Collections.Generic;

namespace LorreNor.StressEmulator
{
    public interface IStressStrategy
    {
        bool TryInitialize(string[] methodNames, IDictionary<string, string> configuration, LogMessageHandler logAction);
        void Emulate(string methodName, string activityKey, int callIndex);
    }
}
