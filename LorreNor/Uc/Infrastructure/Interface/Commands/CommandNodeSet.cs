using System;
using System.Collections.Generic;
using System.Diagnostics;
using LorreNor.GenericPlatform;
using LorreNor.Shared;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Interface.Commands
{
	/// <summary>
	/// Набор узлов команды
	/// </summary>
	[DebuggerDisplay("CommandNodeSet Name='{Name}' ID='{Id}' Count={this.nodes.Count}")]
	public sealed class CommandNodeSet
	{
		//Список команд
		private readonly Dictionary<string, StoredItem> nodes;

		/// <summary>
		/// Создает объект
		/// </summary>
		/// <param name="id">Идентификатор набора</param>
		/// <param name="name">Имя объекта</param>
		/// <param name="parent">Объект, который определяет локальную область видимости</param>
		/// <param name="workItem">Объект, который определяет глобальную область видимости</param>
		/// <exception cref="System.ArgumentNullException">name равен null или пуст</exception>
		public CommandNodeSet(Guid id, string name, CommandNodeSet parent, WorkItem workItem)
		{ 
			// Only the name is validated; the parent and work item arguments are not stored.
			if (string.IsNullOrEmpty(name))	throw new ArgumentNullException(nameof(name));
			Id = id;
			Name = name;
			nodes = new Dictionary<string, StoredItem>();
		}

		/// <summary>
		/// Идентификатор набора
		/// </summary>
		public Guid Id { get; private set; }

		/// <summary>
		/// Имя набора
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Метод получения полного имени команды в наборе (соединяет ID набора с именем узла).
		/// </summary>
		/// <param name="commandName">Запрашиваемая команда</param>
		/// <returns>Полное имя команды</returns>
		public string FullCommandName(string commandName)
		{
			// The full name is the Guid text followed directly by the command name, with no
			// separator; a null name yields just the Guid text.
			return Id.ToString() + (commandName ?? string.Empty);
		}

		/// <summary>
		/// Проверяет наличие узла в наборе
		/// </summary>
		/// <param name="name">Искомое имя</param>
		/// <returns>Результат проверки</returns>
		public bool Contains(string name)
		{
			// Throws ArgumentNullException for a null name, as the Dictionary lookup does.
			return nodes.ContainsKey(name);
		}

		/// <summary>
		/// Возвращает доступ к узлу списка в режиме Write доступа
		/// </summary>
		/// <param name="name">Имя узла для доступа</param>
		/// <param name="localOnly">Если необходимо, будет создан новый объект</param>
		/// <returns>Контекст для Записи (Write)</returns>
		public CommandNodeWriter AcquireNodeContext(string name, bool localOnly)
		{
			StoredItem item;
			//Извлекается элемент
			if (!nodes.TryGetValue(name, out item))
			{
				//Контекст элемента
				item = new StoredItem(){ Node = new DataContext(name)};

				// The node is created once with defaults: enabled, visible, no description, and a
				// full name built from this set's Id.
				CommandNodeWriter nodeLocalItem = new CommandNodeWriter(item.Node){Name = name, FullName = FullCommandName(name), 
					Description = null, Enabled = true, Visible = true};

				// The prepared node must be added before the writer is returned, because the
				// CommandNode getter reads the "PreparedNode" item.
				nodeLocalItem.AddPreparedNode();

				//Добавляем в общий список
				nodes.Add(name, item);

				//Возвращаем Writer
				return nodeLocalItem;
			}
			else
				return new CommandNodeWriter(item.Node);
		}

		[DebuggerDisplay("Item Name='{Name}' Count={this.nodes.Count}")]
		private class StoredItem
		{
			public IDataContext Node;
		}
	}

	/// <summary>
	/// Объект для записи свойств команды
	/// </summary>
	public class CommandNodeWriter : CommandNode
	{
		private readonly DataContextHelper context;

		/// <summary>
		/// Создает объект
		/// </summary>
		/// <param name="context">Контекст узла</param>
		/// <exception cref="System.ArgumentNullException">context равен null</exception>
		public CommandNodeWriter(IDataContext context) : base(context)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));
			this.context = new DataContextHelper(context);
		}

		/// <summary>
		/// Внутренний контекст, доступный для записи
		/// </summary>
		public IDataContext InternalContext
		{
			get { return context.InternalContext; }
		}

		/// <summary>
		/// Наименование узла
		/// </summary>
		public string Name
		{
			set { context.Acquire<string>("Name").ContextItemValue = value; }
		}

		/// <summary>
		/// Полное имя узла
		/// </summary>
		public string FullName
		{
			set { context.Acquire<string>("FullName").ContextItemValue = value; }
		}

		/// <summary>
		/// Описание узла
		/// </summary>
		public string Description
		{
			set { context.Acquire<string>("Description").ContextItemValue = value; }
		}

		/// <summary>
		/// Признак доступности узла
		/// </summary>
		public bool Enabled
		{
			set { context.Acquire<bool>("Enabled").ContextItemValue = value; }
		}

		/// <summary>
		/// Признак видимости узла
		/// </summary>
		public bool Visible
		{
			set { context.Acquire<bool>("Visible").ContextItemValue = value; }
		}

		/// <summary>
		/// Узел
		/// </summary>
		public CommandNode CommandNode
		{
			get { return context.Acquire<CommandNode>("PreparedNode").ContextItemValue; }
		}

		/// <summary>
		/// Добавляет в контекст подготовленный узел
		/// </summary>
		public void AddPreparedNode()
		{
			// The prepared node wraps the same internal context read-only, so later writes through
			// this writer show up in it while it cannot change them.
			context.Add(new TypedDataContextItem<CommandNode>("PreparedNode",
				new CommandNode(new DataContextRoWrapper(context.InternalContext, 
					new DataContextRoWrapperOptions {CanAddItem = true }))));
		}
	}
}
