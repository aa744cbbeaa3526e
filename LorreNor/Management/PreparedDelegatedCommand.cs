using System;
using System.Collections.Generic;

namespace LorreNor.Management
{
	/// <summary>
	/// Реализация подготовленной команды на основе делегата.
	/// </summary>
	public sealed class PreparedDelegatedCommand : IPreparedManagementCommand
	{
		private readonly string commandName;
		private readonly Func<List<KeyValuePair<string, object>>, List<KeyValuePair<string, object>>, bool> command;

		/// <summary>
		/// Создает новый экземпляр команды на основе делегата.
		/// </summary>
		/// <param name="commandName">Наименование команды управления.</param>
		/// <param name="command">Делегат исполняемый по команде управления.</param>
		public PreparedDelegatedCommand(string commandName, Func<List<KeyValuePair<string, object>>, List<KeyValuePair<string, object>>, bool> command)
		{
			if (string.IsNullOrEmpty(commandName))
				throw new ArgumentException("commandName is null or empty.", nameof(commandName));
			if (command == null)
				throw new ArgumentNullException(nameof(command), "command is null.");
			this.commandName = commandName;
			this.command = command;
		}

		/// <summary>
		/// Имя команды
		/// </summary>
		public string CommandName
		{
			get { return commandName; }
		}
		
		/// <summary>
		/// Т.к. данная подготовленная команда не использует плоский контекст, то данный метод
		/// команду не выполняет и всегда возвращает <c>false</c>.
		/// </summary>
		/// <param name="context">Входной плоский контекст параметров для команды.</param>
		/// <param name="outContext">Будет возвращено в качестве <c>null</c>, т.к. только использования входного контекста будет достаточно.</param>
		public bool TryExecuteCommand(System.Xml.Linq.XElement context, out System.Xml.Linq.XElement outContext)
		{
			// The XML path always reports failure with a null output, so callers must use the list
			// overload to run the delegate.
			outContext = null;
			return false;
		}

		/// <summary>
		/// Данная реализация использования этой подготовленной команды,
		/// контекст подаваемый на вход представлен списком <see cref="KeyValuePair{String,Object}"/> и
		/// является предпочтительным способом исполнения.
		/// </summary>
		/// <param name="inContext">Контекст подаваемый на вход. Параметр содержит все необходимые входные данные для обработки команды управления.</param>
		/// <param name="outContext">Пустой контекст в котором ожидается результат выполнения команды управления.</param>
		/// <returns> <c>true</c> - если имя команды определено и входной контекст удовлетворяет
		/// требованиям команды по входным данным,
		/// иначе <c>false</c>.</returns>
		public bool TryExecuteCommand(List<KeyValuePair<string, object>> inContext, List<KeyValuePair<string, object>> outContext)
		{
			try
			{
				// Both lists are passed to the delegate as they are, with no null checks. The
				// delegate adds its results to outContext itself.
				return command(inContext, outContext);
			}
			catch (Exception ex)
			{
				// The failure is traced with the command name and rethrown, so the caller still
				// receives the exception.
				System.Diagnostics.Trace.TraceError("handle exception: [{0}] from Management command: [{1}]", ex, commandName);
				throw;
			}
		}
	}
}
