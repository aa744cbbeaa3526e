using System;
using System.Collections;
using System.Collections.Generic;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Provides necessary information to the monitoring service about a command: command name, description and values.
    /// </summary>
	internal interface IMonitoringCommandExecutor
    {
        /// <summary>
        /// Gets the command name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Определяет, может ли работать обработчик в текущий момент, или он ждет дополнительной инициализации.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Выполнение работы обработчика.
        /// </summary>
        /// <param name="args">Аргументы запуска обработчика.</param>
        IEnumerable<Object> Execute(Dictionary<string, string> args);
    }
}
