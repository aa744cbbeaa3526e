using System;
using LorreNor.Uc.Infrastructure.Interface.Commands;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис работы с командами системы.
	/// </summary>
	public interface IUcCommandService
	{
		/// <summary>
		/// Возвращает команду по имени.
		/// </summary>
		CommandNode GetCommandNode(WorkItem pWorkItem, String commandName);

		/// <summary>
		/// Устанавливает доступность команды.
		/// </summary>
		void SetCommandEnabled(WorkItem pWorkItem, String commandName, Boolean enabled);

		/// <summary>
		/// Устанавливает видимость команды.
		/// </summary>
		void SetCommandVisible(WorkItem pWorkItem, String commandName, Boolean visible);

		/// <summary>
		/// Выполнение команды без выброса исключения.
		/// </summary>
		CommandExecutionResult TryExecuteCommand(WorkItem pWorkItem, object sender, CommandNodeEventArgs args, out Exception exception);

		/// <summary>
		/// Выполнение команды.
		/// </summary>
		CommandExecutionResult ExecuteCommand(WorkItem pWorkItem, object sender, CommandNodeEventArgs args);

		/// <summary>
		/// Изменение состояния команды без выброса исключения.
		/// </summary>
		CommandExecutionResult TryChangeCommandStatus(WorkItem pWorkItem, object sender, CommandNodeEventArgs args, out Exception exception);

		/// <summary>
		/// Изменение состояния команды.
		/// </summary>
		CommandExecutionResult ChangeCommandStatus(WorkItem pWorkItem, object sender, CommandNodeEventArgs args);
	}
}
