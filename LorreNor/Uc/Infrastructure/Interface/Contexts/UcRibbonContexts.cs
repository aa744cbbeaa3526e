using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.UI;
using Microsoft.Practices.CompositeUI.Commands;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
	/// <summary>
	/// Параметры экземпляра инструмента ленты в группе, меню или панели.
	/// Любое изменение помечает параметры как измененные, пока их не применит контроллер.
	/// </summary>
	[Serializable]
	public sealed class UcRibbonToolInstanceSettings
	{
		private string caption;
		private string buttonGroup;
		private bool isFirstInGroup;
		private UcRibbonToolDisplayStyle displayStyle;
		private UcRibbonToolSize minimumSize;
		private UcRibbonToolSize preferredSize;
		private bool recentlyUsed;
		private string keyTip;
		private int order;

		/// <summary>
		/// Параметры экземпляра инструмента с ключом.
		/// </summary>
		/// <param name="key">Ключ (полное имя) инструмента.</param>
		public UcRibbonToolInstanceSettings(string key)
		{
			if (string.IsNullOrEmpty(key)) throw new ArgumentNullException("key");
			Key = key;
			Id = Guid.NewGuid().ToString();
			IsChanged = true;
		}

		/// <summary>
		/// Параметры экземпляра инструмента с ключом и предпочтительным размером.
		/// </summary>
		public UcRibbonToolInstanceSettings(string key, UcRibbonToolSize preferredSize)
			: this(key)
		{
			this.preferredSize = preferredSize;
		}

		/// <summary>
		/// Параметры экземпляра инструмента контекста.
		/// </summary>
		public UcRibbonToolInstanceSettings(UcRibbonToolContext tool)
			: this(tool == null ? null : tool.ItemName)
		{
		}

		/// <summary>
		/// Уникальный идентификатор экземпляра.
		/// </summary>
		public string Id { get; private set; }

		/// <summary>
		/// Ключ (полное имя) инструмента.
		/// </summary>
		public string Key { get; private set; }

		/// <summary>
		/// Параметры изменены и ещё не применены.
		/// </summary>
		public bool IsChanged { get; private set; }

		/// <summary>
		/// Сбрасывает признак изменения.
		/// </summary>
		public void ResetChanged()
		{
			IsChanged = false;
		}

		/// <summary>
		/// Порядок инструмента.
		/// </summary>
		public int Order
		{
			get { return order; }
			set { order = value; IsChanged = true; }
		}

		/// <summary>
		/// Заголовок экземпляра (null - заголовок инструмента).
		/// </summary>
		public string Caption
		{
			get { return caption; }
			set { caption = value; IsChanged = true; }
		}

		/// <summary>
		/// Группа кнопок.
		/// </summary>
		public string ButtonGroup
		{
			get { return buttonGroup; }
			set { buttonGroup = value; IsChanged = true; }
		}

		/// <summary>
		/// Инструмент начинает новую группу.
		/// </summary>
		public bool IsFirstInGroup
		{
			get { return isFirstInGroup; }
			set { isFirstInGroup = value; IsChanged = true; }
		}

		/// <summary>
		/// Стиль отображения.
		/// </summary>
		public UcRibbonToolDisplayStyle DisplayStyle
		{
			get { return displayStyle; }
			set { displayStyle = value; IsChanged = true; }
		}

		/// <summary>
		/// Минимальный размер на ленте.
		/// </summary>
		public UcRibbonToolSize MinimumSize
		{
			get { return minimumSize; }
			set { minimumSize = value; IsChanged = true; }
		}

		/// <summary>
		/// Предпочтительный размер на ленте.
		/// </summary>
		public UcRibbonToolSize PreferredSize
		{
			get { return preferredSize; }
			set { preferredSize = value; IsChanged = true; }
		}

		/// <summary>
		/// Инструмент недавно использовался.
		/// </summary>
		public bool RecentlyUsed
		{
			get { return recentlyUsed; }
			set { recentlyUsed = value; IsChanged = true; }
		}

		/// <summary>
		/// Подсказка клавиши.
		/// </summary>
		public string KeyTip
		{
			get { return keyTip; }
			set { keyTip = value; IsChanged = true; }
		}
	}

	/// <summary>
	/// Публикация инструмента ленты в контейнере инструментов (панель быстрого доступа, меню приложения и т.п.).
	/// </summary>
	[Serializable]
	public sealed class UcRibbonToolPublisher
	{
		internal UcRibbonToolPublisher(string toolsContainerName, UcRibbonToolInstanceSettings instanceInfo)
		{
			if (string.IsNullOrEmpty(toolsContainerName)) throw new ArgumentNullException("toolsContainerName");
			ToolsContainerName = toolsContainerName;
			InstanceInfo = instanceInfo;
		}

		/// <summary>
		/// Имя контейнера инструментов.
		/// </summary>
		public string ToolsContainerName { get; private set; }

		/// <summary>
		/// Параметры экземпляра инструмента в контейнере.
		/// </summary>
		public UcRibbonToolInstanceSettings InstanceInfo { get; private set; }

		/// <summary>
		/// Экземпляр инструмента уже создан в контейнере.
		/// </summary>
		public bool IsRegistered { get; private set; }

		/// <summary>
		/// Публикация ожидает удаления.
		/// </summary>
		public bool WaitToDelete { get; private set; }

		/// <summary>
		/// Отмечает, что экземпляр инструмента создан.
		/// </summary>
		public void SetIsRegistered()
		{
			IsRegistered = true;
		}
	}

	/// <summary>
	/// Инструмент ленты, связанный с командой.
	/// </summary>
	[Serializable]
	public abstract class UcRibbonToolContext : VisualizationElementBase
	{
		private readonly List<UcRibbonToolPublisher> publishers = new List<UcRibbonToolPublisher>();

		private ITypedDataContextItem<string> commandNameItem;
		private ITypedDataContextItem<string> imageNameItem;
		private ITypedDataContextItem<string> largeImageNameItem;
		private ITypedDataContextItem<string> smallImageNameItem;
		private ITypedDataContextItem<string> keyTipItem;
		private ITypedDataContextItem<Shortcut> shortcutItem;

		/// <summary>
		/// Создает инструмент, обработчики команды которого ищутся направленно.
		/// </summary>
		protected UcRibbonToolContext(PresentationContext owner, string name, string commandName)
			: this(owner, name, commandName, CommandHandlerLookupFlag.Directed)
		{
		}

		/// <summary>
		/// Создает инструмент с заданным поиском обработчиков команды.
		/// </summary>
		protected UcRibbonToolContext(PresentationContext owner, string name, string commandName, CommandHandlerLookupFlag commandHandlerLookupFlag)
			: base(owner, "InfragisticRibonButtonProvider", name)
		{
			commandNameItem.ContextItemValue = commandName;
			CommandHandlerLookupFlag = commandHandlerLookupFlag;
			ToolFrame = UcRibbonToolFrame.NoFrame;
		}

		/// <inheritdoc/>
		protected override void Initialize()
		{
			base.Initialize();

			commandNameItem = new ValidatableDataContextItem<string>("CommandName");
			imageNameItem = new ValidatableDataContextItem<string>("ImageName");
			largeImageNameItem = new ValidatableDataContextItem<string>("LargeImageName");
			smallImageNameItem = new ValidatableDataContextItem<string>("SmallImageName");
			keyTipItem = new ValidatableDataContextItem<string>("KeyTip");
			shortcutItem = new ValidatableDataContextItem<Shortcut>("Shortcut", Shortcut.None);

			InternalContext.Add(commandNameItem);
			InternalContext.Add(imageNameItem);
			InternalContext.Add(largeImageNameItem);
			InternalContext.Add(smallImageNameItem);
			InternalContext.Add(keyTipItem);
			InternalContext.Add(shortcutItem);
		}

		/// <summary>
		/// Имя команды инструмента.
		/// </summary>
		public string CommandName
		{
			get { return commandNameItem.ContextItemValue; }
		}

		/// <summary>
		/// Поиск обработчиков команды.
		/// </summary>
		public CommandHandlerLookupFlag CommandHandlerLookupFlag { get; private set; }

		/// <summary>
		/// Имя изображения для обоих размеров.
		/// </summary>
		public string ImageName
		{
			get { return imageNameItem.ContextItemValue; }
			set { imageNameItem.ContextItemValue = value; }
		}

		/// <summary>
		/// Имя большого изображения.
		/// </summary>
		public string LargeImageName
		{
			get { return largeImageNameItem.ContextItemValue; }
			set { largeImageNameItem.ContextItemValue = value; }
		}

		/// <summary>
		/// Имя малого изображения.
		/// </summary>
		public string SmallImageName
		{
			get { return smallImageNameItem.ContextItemValue; }
			set { smallImageNameItem.ContextItemValue = value; }
		}

		/// <summary>
		/// Подсказка клавиши.
		/// </summary>
		public string KeyTip
		{
			get { return keyTipItem.ContextItemValue; }
			set { keyTipItem.ContextItemValue = value; }
		}

		/// <summary>
		/// Сочетание клавиш.
		/// </summary>
		public Shortcut Shortcut
		{
			get { return shortcutItem.ContextItemValue; }
			set { shortcutItem.ContextItemValue = value; }
		}

		/// <summary>
		/// Имя большого оформления.
		/// </summary>
		public string LargeAppearanceName { get; set; }

		/// <summary>
		/// Имя малого оформления.
		/// </summary>
		public string SmallAppearanceName { get; set; }

		/// <summary>
		/// Рамка инструмента.
		/// </summary>
		public UcRibbonToolFrame ToolFrame { get; set; }

		/// <summary>
		/// Имя большого фонового изображения (без рамки).
		/// </summary>
		public string LargeBackgroundImageName { get; set; }

		/// <summary>
		/// Имя малого фонового изображения (без рамки).
		/// </summary>
		public string SmallBackgroundImageName { get; set; }

		/// <summary>
		/// Публикует инструмент в контейнере инструментов.
		/// </summary>
		/// <param name="toolsContainerName">Имя контейнера (UcRibbonToolsContainerNames).</param>
		/// <returns>Параметры экземпляра инструмента в контейнере.</returns>
		public UcRibbonToolInstanceSettings Publish(string toolsContainerName)
		{
			var publisher = new UcRibbonToolPublisher(toolsContainerName, new UcRibbonToolInstanceSettings(ItemName) { Order = Order });
			lock (publishers)
				publishers.Add(publisher);
			return publisher.InstanceInfo;
		}

		/// <summary>
		/// Все публикации инструмента.
		/// </summary>
		public IEnumerable<UcRibbonToolPublisher> GetAllPublishers()
		{
			lock (publishers)
				return publishers.ToArray();
		}
	}

	/// <summary>
	/// Кнопка ленты.
	/// </summary>
	[Serializable]
	public class UcRibbonButtonToolContext : UcRibbonToolContext
	{
		/// <summary>
		/// Создает кнопку.
		/// </summary>
		public UcRibbonButtonToolContext(PresentationContext owner, string name, string commandName)
			: base(owner, name, commandName)
		{
		}

		/// <summary>
		/// Создает кнопку с заданным поиском обработчиков команды.
		/// </summary>
		public UcRibbonButtonToolContext(PresentationContext owner, string name, string commandName, CommandHandlerLookupFlag commandHandlerLookupFlag)
			: base(owner, name, commandName, commandHandlerLookupFlag)
		{
		}
	}

	/// <summary>
	/// Кнопка ленты с фиксацией.
	/// </summary>
	[Serializable]
	public class UcRibbonCheckButtonToolContext : UcRibbonToolContext
	{
		private ITypedDataContextItem<bool> checkedItem;

		/// <summary>
		/// Создает кнопку с фиксацией.
		/// </summary>
		public UcRibbonCheckButtonToolContext(PresentationContext owner, string name, string commandName)
			: base(owner, name, commandName)
		{
		}

		/// <inheritdoc/>
		protected override void Initialize()
		{
			base.Initialize();
			checkedItem = new ValidatableDataContextItem<bool>("Checked", false);
			InternalContext.Add(checkedItem);
		}

		/// <summary>
		/// Кнопка нажата.
		/// </summary>
		public bool Checked
		{
			get { return checkedItem.ContextItemValue; }
			set { checkedItem.ContextItemValue = value; }
		}
	}

	/// <summary>
	/// Надпись на ленте.
	/// </summary>
	[Serializable]
	public class UcRibbonLabelToolContext : UcRibbonToolContext
	{
		/// <summary>
		/// Создает надпись.
		/// </summary>
		public UcRibbonLabelToolContext(PresentationContext owner, string name, string commandName)
			: base(owner, name, commandName)
		{
		}
	}

	/// <summary>
	/// Кнопка ленты с выпадающим меню инструментов.
	/// </summary>
	[Serializable]
	public class UcRibbonPopupToolContext : UcRibbonToolContext
	{
		private readonly List<UcRibbonToolInstanceSettings> toolList = new List<UcRibbonToolInstanceSettings>();

		/// <summary>
		/// Создает кнопку с выпадающим меню.
		/// </summary>
		public UcRibbonPopupToolContext(PresentationContext owner, string name, string commandName)
			: base(owner, name, commandName)
		{
		}

		/// <summary>
		/// Стиль стрелки выпадающего меню.
		/// </summary>
		public UcRibbonDropDownArrowStyle DropDownArrowStyle { get; set; }

		/// <summary>
		/// Инструменты меню.
		/// </summary>
		public List<UcRibbonToolInstanceSettings> ToolList
		{
			get { return toolList; }
		}
	}

	/// <summary>
	/// Кнопка ленты с выпадающим элементом управления.
	/// </summary>
	[Serializable]
	public class UcRibbonPopupControlContainerToolContext : UcRibbonToolContext
	{
		/// <summary>
		/// Создает кнопку с выпадающим элементом управления.
		/// </summary>
		public UcRibbonPopupControlContainerToolContext(PresentationContext owner, string name, string commandName)
			: base(owner, name, commandName)
		{
		}

		/// <summary>
		/// Элемент управления (имеет приоритет над именем).
		/// </summary>
		public Control Control { get; set; }

		/// <summary>
		/// Имя элемента управления.
		/// </summary>
		public string ControlName { get; set; }

		/// <summary>
		/// Стиль стрелки выпадающего меню.
		/// </summary>
		public UcRibbonDropDownArrowStyle DropDownArrowStyle { get; set; }
	}

	/// <summary>
	/// Элемент управления, размещенный на ленте.
	/// </summary>
	[Serializable]
	public class UcRibbonControlContainerToolContext : UcRibbonToolContext
	{
		/// <summary>
		/// Создает контейнер элемента управления.
		/// </summary>
		public UcRibbonControlContainerToolContext(PresentationContext owner, string name, string commandName)
			: base(owner, name, commandName)
		{
		}

		/// <summary>
		/// Элемент управления (имеет приоритет над именем).
		/// </summary>
		public Control Control { get; set; }

		/// <summary>
		/// Имя элемента управления.
		/// </summary>
		public string ControlName { get; set; }
	}

	/// <summary>
	/// Группа инструментов на вкладке ленты.
	/// </summary>
	[Serializable]
	public sealed class UcRibbonGroupContext
	{
		private readonly List<UcRibbonToolInstanceSettings> toolList = new List<UcRibbonToolInstanceSettings>();

		internal UcRibbonGroupContext(string itemName)
		{
			if (string.IsNullOrEmpty(itemName)) throw new ArgumentNullException("itemName");
			ItemName = itemName;
			Text = string.Empty;
			Visible = true;
		}

		/// <summary>
		/// Имя группы.
		/// </summary>
		public string ItemName { get; private set; }

		/// <summary>
		/// Заголовок группы.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Видимость группы.
		/// </summary>
		public bool Visible { get; set; }

		/// <summary>
		/// Порядок группы.
		/// </summary>
		public int Order { get; set; }

		/// <summary>
		/// Подсказка клавиши.
		/// </summary>
		public string KeyTip { get; set; }

		/// <summary>
		/// Предпочтительный размер инструментов.
		/// </summary>
		public UcRibbonToolSize PreferredToolSize { get; set; }

		/// <summary>
		/// Выравнивание инструментов.
		/// </summary>
		public UcRibbonGroupLayoutAlignment LayoutAlignment { get; set; }

		/// <summary>
		/// Направление раскладки инструментов.
		/// </summary>
		public UcRibbonGroupToolLayoutDirection LayoutDirection { get; set; }

		/// <summary>
		/// Ключ инструмента, открывающего диалог группы.
		/// </summary>
		public string DialogBoxLaucherKey { get; set; }

		/// <summary>
		/// Инструменты группы.
		/// </summary>
		public List<UcRibbonToolInstanceSettings> ToolList
		{
			get { return toolList; }
		}
	}

	/// <summary>
	/// Вкладка ленты.
	/// </summary>
	[Serializable]
	public class UcRibbonTabContext : VisualizationElementBase
	{
		private readonly List<UcRibbonGroupContext> groups = new List<UcRibbonGroupContext>();

		/// <summary>
		/// Создает вкладку.
		/// </summary>
		public UcRibbonTabContext(PresentationContext owner, string name)
			: base(owner, "InfragisticRibonTabProvider", name)
		{
		}

		/// <summary>
		/// Подсказка клавиши.
		/// </summary>
		public string KeyTip { get; set; }

		/// <summary>
		/// Добавляет группу на вкладку.
		/// </summary>
		/// <param name="name">Имя группы.</param>
		public UcRibbonGroupContext AddGroup(string name)
		{
			var group = new UcRibbonGroupContext(name);
			lock (groups)
				groups.Add(group);
			return group;
		}

		/// <summary>
		/// Группы вкладки.
		/// </summary>
		public IEnumerable<UcRibbonGroupContext> GetGroupCollection()
		{
			lock (groups)
				return groups.ToArray();
		}
	}
}
