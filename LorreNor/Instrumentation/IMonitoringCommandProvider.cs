using System;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Defines a method to register a monitoring command.
    /// </summary>
	internal interface IMonitoringCommandProvider
    {
        /// <summary>
        /// Registers the monitoring command.
        /// </summary>
        /// <param name="serviceProvider">A service provider</param>
        /// <param name="executor">A command to register.</param>
        void RegisterMonitoringCommand(IServiceProvider serviceProvider, IMonitoringCommandExecutor executor);
    }
}
