using System;

namespace LorreNor.Management
{
	/// <summary>
	/// Делегированная в класс команда управления, не требует предварительной подготовки, т.е. все внешние переменные
	/// инкапсулированы в делегат <see cref="command"/>.
	/// </summary>
	public sealed class DelegatedCommand : IManagementCommand
	{
		private readonly string commandName;
		private readonly Func<System.Xml.Linq.XElement, System.Xml.Linq.XElement, bool> command;

		/// <summary>
		/// Создает новый экземпляр команды на основе делегата.
		/// </summary>
		/// <param name="commandName">Наименование команды управления.</param>
		/// <param name="command">Делегат исполняемый по команде управления.</param>
		public DelegatedCommand(string commandName, Func<System.Xml.Linq.XElement, System.Xml.Linq.XElement, bool> command)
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
		/// Вводит management команду в выполнение, выполняемая команда
		/// исполняется на текущем потоке.
		/// </summary>
		/// <param name="context">Входной плоский контекст параметров для команды.</param>
		/// <param name="outContext">Выходной плоский контекст результата выполнения команды.</param>
		/// <remarks>
		/// Объект <paramref name="context"/> представляет собой плоский контекст параметров для команды.
		/// <note type="implementators">Реализация должна корректно устанавливать значени для объекта <paramref name="outContext"/>,
		/// даже в случае возникновения исключения, чтобы этот объект можно было анализировать в случае ошибока. Как правило логин ошибка
		/// и/или трассировка головой ошибка есть минимум информации. Для реализации предлагается использовать
		/// класс <see cref="CommunicationOutContext"/>, как пример реализации <see cref="ReportGenerator.PersistenceReportService.ExecuteCommand"/>.</note>
		/// </remarks>
		public bool TryExecuteCommand(System.Xml.Linq.XElement context, out System.Xml.Linq.XElement outContext)
		{
			try
			{
				// The output element is created before the delegate runs, so the delegate writes
				// into an empty "Context" element. If the delegate throws, the exception is
				// rethrown and the caller gets no output context.
				outContext = new System.Xml.Linq.XElement("Context");
				return command(context, outContext);
			}
			catch (Exception ex)
			{
				// The error is logged with the command name and then rethrown unchanged, so
				// callers still see the original exception and stack.
				System.Diagnostics.Trace.TraceError("handle exception: [{0}] from Management command: [{1}]", ex, commandName);
				throw;
			}
		}
	}
}
