using System;
using System.Diagnostics;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;

namespace LorreNor.Uc.Infrastructure.Interface.Commands
{
	/// <summary>
	/// Объект, через который можно вызвать узел команды
	/// </summary>
	[DebuggerDisplay("CommandNodeCaller: Node='{this.CommandNode.Name}' OwnerWI='{this.nodeOwner.ID}'")]
	public class CommandNodeCaller
	{
		/// <summary>
		/// The work item whose services supply the command service; it is checked for null once and
		/// never replaced.
		/// </summary>
		private readonly WorkItem nodeOwner;

		/// <summary>
		/// Создает объект вызова команды
		/// </summary>
		/// <param name="commandNode">Команда</param>
		/// <param name="nodeOwner">Рабочий элемент, в котором лежат слушатели команды</param>
		/// <param name="handlerFilter">Фильтры для поиска слушателя</param>
		/// <exception cref="ArgumentNullException">commandNode или nodeOwner равны null</exception>
		public CommandNodeCaller(CommandNode commandNode, WorkItem nodeOwner, CommandHandlerLookupFlag handlerFilter)
		{
			if (commandNode == null) throw new ArgumentNullException(nameof(commandNode));
			if (nodeOwner == null) throw new ArgumentNullException(nameof(nodeOwner));
			this.nodeOwner = nodeOwner;
			this.CommandNode = commandNode;
			DefaultHandlerFilter = handlerFilter;
		}

		/// <summary>
		/// Команда
		/// </summary>
		public CommandNode CommandNode { get; private set; }

		/// <summary>
		/// Фильтры по умолчанию для слушателя
		/// </summary>
		public CommandHandlerLookupFlag DefaultHandlerFilter { get; set; }

		/// <summary>
		/// Контекст вызывающего объекта. 
		/// </summary>
		public IDataContext PublisherContext { get; set; }

		/// <summary>
		/// Выполняет команду
		/// </summary>
		/// <param name="sender">Объект, который хочет выполнить команду</param>
		/// <param name="eventArgs">Дополнительная информация вызывающего объекта</param>
		/// <exception cref="InvalidOperationException">Недопустимый режим выполнения</exception>
		/// <exception cref="ArgumentNullException">eventName или node равны null</exception>
		/// <exception cref="CommandExecutionException">Произошла ошибка при выполнении команды</exception>
		public virtual void ExecuteCommand(object sender, EventArgs eventArgs)
		{
			// The caller's event arguments travel to the handler inside the call context under the
			// item name "EventArgs".
			IDataContext callContext = new DataContext();
			callContext.Add(
				new TypedDataContextItem<EventArgs>("EventArgs", eventArgs));
			Exception exc;
			// The key is always empty and the lookup always Directed here, ignoring
			// DefaultHandlerFilter; use the TryExecuteCommand overloads to pass another key or
			// filter.
			TryExecuteCommand(sender, string.Empty, CommandHandlerLookupFlag.Directed, callContext, out exc);
			// Any failure reported by the command service is rethrown, so this method surfaces
			// errors as exceptions while the Try overloads hand them back through the out
			// parameter.
			if (exc != null)
				throw exc;
		}

		/// <summary>
		/// Выполняет команду
		/// </summary>
		/// <param name="sender">Объект, который хочет выполнить команду</param>
		/// <param name="key">Ключ контекста команды</param>
		/// <param name="callContext">Дополнительная информация вызывающего объекта</param>
		/// <returns>Результат выполнения команды</returns>
		public virtual CommandExecutionResult TryExecuteCommand(object sender, string key, IDataContext callContext,
			out Exception exception)
		{
			// Passing true makes the lookup mandatory, so a work item without a registered
			// IUcCommandService fails here rather than returning null.
			IUcCommandService commandService = nodeOwner.Services.Get<IUcCommandService>(true);
			// This overload applies DefaultHandlerFilter, which can change after construction, so
			// the filter is read on every call rather than fixed.
			return commandService.TryExecuteCommand(nodeOwner, sender, new CommandNodeEventArgs(key, CommandNode,
				DefaultHandlerFilter, callContext, PublisherContext), out exception);
		}

		/// <summary>
		/// Выполняет команду
		/// </summary>
		/// <param name="sender">Объект, который хочет выполнить команду</param>
		/// <param name="key">Ключ контекста команды</param>
		/// <param name="handlerFilter">Фильтр по умолчанию для слушателя</param>
		/// <param name="callContext">Дополнительная информация вызывающего объекта</param>
		/// <exception cref="InvalidOperationException">Недопустимый режим выполнения</exception>
		/// <exception cref="ArgumentNullException">eventName или node равны null</exception>
		/// <exception cref="CommandExecutionException">Произошла ошибка при выполнении команды</exception>
		/// <returns>Результат выполнения команды</returns>
		public virtual CommandExecutionResult TryExecuteCommand(object sender, string key,
			CommandHandlerLookupFlag handlerFilter, IDataContext callContext, out Exception exception)
		{
			// Same as the other overload, but the given filter overrides DefaultHandlerFilter for
			// this call only.
			IUcCommandService commandService = nodeOwner.Services.Get<IUcCommandService>(true);
			return commandService.TryExecuteCommand(nodeOwner, sender, new CommandNodeEventArgs(key, CommandNode,
				handlerFilter, callContext, PublisherContext), out exception);
		}
	}
}
