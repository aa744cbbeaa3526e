using System;
using System.Diagnostics;
using LorreNor.Shared;
using Microsoft.Practices.CompositeUI.Commands;

namespace LorreNor.Uc.Infrastructure.Interface.Commands
{
	/// <summary>
	/// Информация о команде
	/// </summary>
    [Serializable]
	[DebuggerDisplay("CommandNodeEventArgs: EventName='{this.EventName}' Node='{this.Node.Name}'")]
	public class CommandNodeEventArgs : EventArgs
	{
		/// <summary>
		/// Создает объект
		/// </summary>
		/// <param name="eventName">Имя обрабатываемого события</param>
		/// <param name="node">Команда</param>
		/// <exception cref="System.ArgumentNullException">eventName или node равны null</exception>
		public CommandNodeEventArgs(string eventName, CommandNode node) : this(eventName, node,
			CommandHandlerLookupFlag.Directed, null, null)
		{
		}

		/// <summary>
		/// Создает объект
		/// </summary>
		/// <param name="eventName">Имя обрабатываемого события</param>
		/// <param name="node">Команда</param>
		/// <param name="callContext">Информация о слушателе</param>
		/// <param name="publisherContext">Информация о рабочих элементах слушателей</param>
		/// <exception cref="System.ArgumentNullException">eventName или node равны null</exception>
		public CommandNodeEventArgs(string eventName, CommandNode node, IDataContext callContext, IDataContext publisherContext)
		{
			if (eventName == null) throw new ArgumentNullException(nameof(eventName));
			if (node == null) throw new ArgumentNullException(nameof(node));
			EventName = eventName;
			// This overload always uses the Directed filter, the same default the two-argument
			// constructor passes.
			HandlerFilter = CommandHandlerLookupFlag.Directed;
			Node = node;
			// A null call context becomes a fresh writable DataContext, so handlers can always
			// read and add items without a null check.
			CallContext = callContext ?? new DataContext();
			// A null publisher context becomes the shared empty read-only context, so handlers
			// never receive null here.
			PublisherContext = publisherContext ?? DataContextRoWrapper.EmptyReadOnlyContext;
		}

		/// <summary>
		/// Создает объект
		/// </summary>
		/// <param name="eventName">Имя обрабатываемого события</param>
		/// <param name="node">Команда</param>
		/// <param name="handlerFilter">Информация о слушателе</param>
		/// <param name="callContext">Информация о слушателе</param>
		/// <param name="publisherContext">Информация о рабочих элементах слушателей</param>
		/// <exception cref="System.ArgumentNullException">eventName или node равны null</exception>
		public CommandNodeEventArgs(string eventName, CommandNode node, CommandHandlerLookupFlag handlerFilter, IDataContext callContext, IDataContext publisherContext)
		{
			// An empty event name is accepted; only null is rejected.
			if (eventName == null) throw new ArgumentNullException(nameof(eventName));
			if (node == null) throw new ArgumentNullException(nameof(node));
			EventName = eventName;
			HandlerFilter = handlerFilter;
			Node = node;
			CallContext = callContext ?? new DataContext();
			PublisherContext = publisherContext ?? DataContextRoWrapper.EmptyReadOnlyContext;
		}

		/// <summary>
		/// Имя обрабатываемого события
		/// </summary>
		public string EventName { get; private set; }

		/// <summary>
		/// Команда
		/// </summary>
		public CommandNode Node { get; private set; }

		/// <summary>
		/// Информация о слушателе
		/// </summary>
		public CommandHandlerLookupFlag HandlerFilter { get; private set; }

		/// <summary>
		/// Информация о слушателе
		/// </summary>
		public IDataContext CallContext { get; private set; }

		/// <summary>
		/// Информация о рабочих элементах слушателей
		/// </summary>
		public IDataContext PublisherContext { get; private set; }
	}
}
