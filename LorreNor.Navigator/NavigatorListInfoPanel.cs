/*
 * Shows the user-created lists of each list template as tabs in a WinForms user control, and lets
 * the user create, remove, sort and bind lists to columns. A host first calls one of the
 * Initialize methods to supply the service provider, then PopulateListInfo with templates and
 * lists. That builds one tab per template and one NavigatorListInfoControl per list, and shows
 * only the active tab's controls in a container shared by all tabs. CreateList sends a one-item
 * order through TemplatesController, and its success or error callback updates the collections,
 * re-sorts them and refreshes the tab counts. Status messages appear in a strip above the lists.
 */
namespace LorreNor.Navigator
{
	/*
		Административная информация об объектах подкрепленных на клиенте спискам + функционал управления этими списками.
	*/

	#region import

	using Templates;
	using Uc.Infrastructure.Interface;
	using Uc.Infrastructure.Interface.Contexts;
	using Uc.Infrastructure.Interface.Services;
	using Infragistics.Win;
	using Infragistics.Win.FormattedLinkLabel;
	using Infragistics.Win.Misc;
	using Infragistics.Win.UltraWinEditors;
	using Infragistics.Win.UltraWinTabControl;
	using Infragistics.Win.UltraWinTabs;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using Security;

	#endregion

	/// <summary>Содержимое панели для отображения информации о спиках</summary>
	public class NavigatorListInfoPanel : UserControl
	{
		#region fields

		/// <summary>
		/// Security identifier of the current user, read once in the constructor; it becomes the
		/// owner argument of every create-list order item.
		/// </summary>
		private readonly string currentUserId;
		//timer для отображения информационного сообщения
		private readonly Timer infoTimer;

		//контроллер операций по работе со списками
		private readonly TemplatesController templatesController;
		/// <summary>
		/// Hosts the AddListInfoControl popup; ShowCreateListDialog places it under the active tab.
		/// </summary>
		private readonly UltraPopupControlContainer popupContainer;
		/// <summary>
		/// Value arrays keyed by template address; SetValues replaces the entry for an address,
		/// while ClearValues, Reset and PopulateListInfo empty it.
		/// </summary>
		internal readonly Dictionary<Uri, Array> BindingValues;
		//коллекция отображаемых информационных панелей
		private NavigatorListInfoCollection listInfoCollection;
		//информационные панели
		internal List<NavigatorListInfoControl> ListControlCollection;
		//сервис-провайдер, используемый для доступа к сервисам метафайла
		internal IServiceProvider LocalServiceProvider;
		//имя контекста коммуникации с сервером
		internal string CommunicationContextName;
		//список площадок, представители которых будут присоединены в группу для создания списков
		internal string Sites;
		// выбранный элемент в ListControlCollection
		internal NavigatorListInfoControl SelectedItem;
		// шаблон, для которого выполняется текущий заказ на создание списка
		private NavigatorListTemplateInfo pendingCreateTemplateInfo;


		#endregion

		#region constructors

		/// <summary>
		/// Construction fails with InvalidOperationException when the user SID is blank, so the
		/// panel can never hold an empty owner id.
		/// </summary>
		public NavigatorListInfoPanel()
		{
			this.InitializeComponent();
			SetStyle(ControlStyles.ContainerControl, true);
			SetStyle(ControlStyles.Selectable, true);
			templatesController = new TemplatesController();
			currentUserId = AcpIdentityHelper.CurrentUserSid;
			if (String.IsNullOrWhiteSpace(currentUserId))
				throw new InvalidOperationException("Некорректный идентификатор пользователя.");
			// Both the tab control and the list container forward Enter to this panel's own
			// OnEnter and Select, so focus lands on the panel as a whole.
			tabLists.Enter += tabLists_Enter;
			listInfoContainer.Enter += tabLists_Enter;
			// Interval is in milliseconds, so auto-hiding messages stay visible for 7 seconds.
			infoTimer = new Timer { Interval = 7000 };
			infoTimer.Tick += InfoTimerTick;
			// The popup control receives this panel, giving it access to the panel's internal
			// members.
			var listCreatorControl = new AddListInfoControl(this) { Visible = true };
			popupContainer = new UltraPopupControlContainer(Container) { PopupControl = listCreatorControl };
			popupContainer.Opened += popupContainer_Opened;
			lblListInfo.EditorButtonClick += lblListInfo_EditorButtonClick;
			BindingColumns = new List<ListBindableColumn>();
			BindingValues = new Dictionary<Uri, Array>();
		}
		#endregion

		#region event handlers

		/// <summary>Событие возникает при изменении статуса подключения списков</summary>
		public event BoundStatusChangedEventHandler BoundStatusChanged;
		
		/// <summary>
		/// Raises BoundStatusChanged with this panel as sender; nothing happens when no handler is
		/// attached.
		/// </summary>
		internal void PerformBoundStatusChanged(ListBindingEventArgs e)
		{
			var handler = BoundStatusChanged;
			handler?.Invoke(this, e);
		}

		/// <summary>
		/// Shared Enter handler for tabLists and listInfoContainer.
		/// </summary>
		internal void tabLists_Enter(object sender, EventArgs e)
		{
			OnEnter(e);
			Select();
		}
		#endregion

		#region properties

	    /// <summary>
	    /// Columns that may be bound to lists. Callers fill it; BindColumnInternal accepts only
	    /// names found here whose ListTemplate matches the list's template address.
	    /// </summary>
	    public List<ListBindableColumn> BindingColumns { get; }

	    /// <summary>
	    /// Remembered so OnCreateListOrderExecuted can re-sort with the same key after adding a
	    /// list.
	    /// </summary>
	    public ListInfoSortKeys SortKey { get; private set; }

	    /// <summary>
	    /// Null when there is no active tab or its Tag is not a NavigatorListTemplateInfo.
	    /// </summary>
	    public NavigatorListTemplateInfo CurrentTemplateInfo => tabLists.ActiveTab?.Tag as NavigatorListTemplateInfo;

	    #endregion
		#region public methods

		/// <summary>
		/// Sets up the panel without a named communication context. Orders then go out with an
		/// empty context name.
		/// </summary>
		public void Initialize(IServiceProvider serviceProvider)
		{
			LocalServiceProvider = serviceProvider ?? throw new ArgumentNullException("serviceProvider");
			CommunicationContextName = string.Empty;
		}

		/// <summary>
		/// Unlike the first overload, this one requires a non-empty context name and throws
		/// ArgumentNullException for null or empty.
		/// </summary>
		public void Initialize(IServiceProvider serviceProvider, string communicationContext)
		{
			if (string.IsNullOrEmpty(communicationContext))
				throw new ArgumentNullException("communicationContext");
			LocalServiceProvider = serviceProvider ?? throw new ArgumentNullException("serviceProvider");
			CommunicationContextName = communicationContext;
		}

		/// <summary>
		/// Setting Sites makes CreateList use the BeginExecuteOrder overload that takes sites.
		/// Reset and the other Initialize overloads leave Sites as it is.
		/// </summary>
		public void InitializeWithSites(IServiceProvider serviceProvider, string sites)
		{
			if (string.IsNullOrEmpty(sites))
				throw new ArgumentNullException("sites");
			LocalServiceProvider = serviceProvider ?? throw new ArgumentNullException("serviceProvider");
			CommunicationContextName = string.Empty;
			Sites = sites;
		}

		/// <summary>Reset all objects to initial state</summary>
		public void Reset()
		{
			// After this, ListControlCollection is null, so the Bind, Unbind and Refresh methods
			// return early until PopulateListInfo runs again.
			listInfoCollection = null;
			ListControlCollection = null;
			listInfoContainer.Controls.Clear();
			BindingColumns.Clear();
			BindingValues.Clear();
			tabLists.Tabs.Clear();
		}

		/// <summary>Заполняет отображаемую информационную область содержимым</summary>
		/// <param name="listTemplates">Коллекция шаблонов списков, для которых данный объект является провайдером списка</param>
		/// <param name="list">Коллекция списков для отображения</param>
		public void PopulateListInfo(IEnumerable<NavigatorListTemplateInfo> listTemplates, NavigatorListInfoCollection list)
		{
			// The ActiveTabChanged handler is detached while tabs are cleared and re-added, so
			// those changes cannot trigger PopulateListCollection on a half-built state. It is
			// attached again at the end.
			listInfoCollection = list ?? throw new ArgumentNullException("list");
			tabLists.ActiveTabChanged -= tabLists_ActiveTabChanged;
			BindingColumns.Clear();
			BindingValues.Clear();
			listInfoContainer.Controls.Clear();
			tabLists.Tabs.Clear();
			NavigatorListTemplateInfo firstListTemplate = null;
			foreach (var item in listTemplates)
			{
				// Tab text is the template name plus the number of lists with the same template
				// address. For example, three matching lists give "Orders (3)".
				string tabText = $"{item.UfName} ({listInfoCollection.Count(i => i.TemplateInfo.TemplateAddress == item.TemplateAddress)})";
				// The tab key is the template address string; OnCreateListOrderExecuted compares
				// the active tab's key against it.
				var tab = tabLists.Tabs.Add(item.TemplateAddress.ToString(), tabText);
				tab.Tag = item;
				tab.ToolTipText = item.Description;
				if (firstListTemplate == null)
					firstListTemplate = item;
			}
			ListControlCollection = new List<NavigatorListInfoControl>(listInfoCollection.Count);
			foreach (NavigatorListInfo l in listInfoCollection)
				ListControlCollection.Add(new NavigatorListInfoControl(l, this) { Name = l.Name, Dock = DockStyle.Top });
			// Every repopulation starts sorted by ListInfoSortKeys.Name, whatever key was used
			// before.
			SortKey = ListInfoSortKeys.Name;
			SortCollection(ListInfoSortKeys.Name);
			// Indexes the first tab directly, which assumes listTemplates yielded at least one
			// item.
			tabLists.Tabs[0].Selected = true;
			tabLists.Tabs[0].Active = true;
			// Shows the first template's lists explicitly. SortCollection repopulates only when
			// there are at least two controls.
			PopulateListCollection(firstListTemplate);
			tabLists.ActiveTabChanged += tabLists_ActiveTabChanged;
		}


		/// <summary>Переупорядочить коллекцию списков</summary>
		/// <param name="sortKey">Ключ сортровки</param>
		public void SortCollection(ListInfoSortKeys sortKey)
		{
			// The key is stored even when there is nothing to sort.
			SortKey = sortKey;
			// With fewer than two controls, this returns before the repopulation at the end of the
			// method.
			if (ListControlCollection.Count < 2)
				return;
			// Each key is paired with the comparer of opposite direction. WinForms stacks
			// Top-docked controls so that the control added last sits nearest the top, making the
			// on-screen order the reverse of the list order. A key not listed here leaves the
			// order unchanged but still repopulates.
			switch (sortKey)
			{
				case ListInfoSortKeys.Name:
					ListControlCollection.Sort(ControlNameDescComparer);
					break;
				case ListInfoSortKeys.NameDescending:
					ListControlCollection.Sort(ControlNameAscComparer);
					break;
				case ListInfoSortKeys.LastDate:
					ListControlCollection.Sort(ControlLastDateDescComparer);
					break;
				case ListInfoSortKeys.LastDateDescending:
					ListControlCollection.Sort(ControlLastDateAscComparer);
					break;
				case ListInfoSortKeys.ChangeDate:
					ListControlCollection.Sort(ControlChangeDateDescComparer);
					break;
				case ListInfoSortKeys.ChangeDateDescending:
					ListControlCollection.Sort(ControlChangeDateAscComparer);
					break;
			}
			// Re-adds the active tab's controls so the container reflects the new order.
			var activeTab = tabLists.ActiveTab.Tag as NavigatorListTemplateInfo;
			if (activeTab != null)
				PopulateListCollection(activeTab);
		}

		/// <summary>Отобразить диалог создания списка под активной вкладкой</summary>
		public void ShowCreateListDialog()
		{
			if (tabLists.ActiveTab == null)
				return;
			// Finds the on-screen element of the active tab. If the tab row or the tab's element
			// cannot be found, the dialog is silently not shown.
			var tabStrip = tabLists.UIElement.GetDescendant(typeof(Infragistics.Win.UltraWinTabs.TabRowUIElement)) as TabRowUIElement;
			if (tabStrip == null)
				return;
			var activeTabItemElement = tabStrip.ChildElements.OfType<TabItemUIElement>().FirstOrDefault(t => t.TabItem == tabLists.ActiveTab);
			if (activeTabItemElement == null)
				return;
			// The popup opens at the bottom-left corner of the active tab, converted from
			// tab-control coordinates to screen coordinates.
			var popupPoint = tabLists.PointToScreen(new Point(activeTabItemElement.Rect.Left, activeTabItemElement.Rect.Bottom));
			popupContainer.Show(tabLists, popupPoint);
		}

		/// <summary>отключить колонку от списка</summary>
		/// <param name="columnName">Имя колонки</param>
		public void UnbindColumn(string columnName)
		{
			// Public entry points always pass raiseEvent = true, so callers outside the panel
			// always trigger change notifications.
			UnbindColumnInternal(columnName, true);
		}
		/// <summary>подключить колонку к списку</summary>
		/// <param name="columnName">Имя колонки</param>
		/// <param name="listInfo">Список</param>
		public void BindColumn(string columnName, NavigatorListInfo listInfo)
		{
			BindColumnInternal(columnName, listInfo, true);
		}

		/// <summary>Принудительно обновить статус подключения списков</summary>
		public void RefreshBindingStatus()
		{
			// Does nothing before the first PopulateListInfo or after Reset.
			if (ListControlCollection == null)
				return;
			foreach (NavigatorListInfoControl l in ListControlCollection)
				l.RefreshBindingStatus();
		}

		/// <summary>Удаляет кэшированные значения для подключения к колонкам</summary>
		public void ClearValues()
		{
			BindingValues.Clear();
		}

		/// <summary>Задает (кэширует) коллекцию значений для подключения к колонкам</summary>
		/// <param name="templateAddress">Адрес шаблона</param>
		/// <param name="values">Коллекция значений для подключения</param>
		public void SetValues(Uri templateAddress, Array values)
		{
			if (templateAddress == null)
				throw new ArgumentNullException(nameof(templateAddress));
			if (values == null)
				throw new ArgumentNullException(nameof(values));
			// Adds the array for a new address or overwrites the stored one, so repeated calls
			// keep only the latest values.
			if (!BindingValues.ContainsKey(templateAddress))
				BindingValues.Add(templateAddress, values);
			else
				BindingValues[templateAddress] = values;
		}
		#endregion

		#region не публичные методы

		private void lblListInfo_EditorButtonClick(object sender, EditorButtonEventArgs e)
		{
			// Only the button keyed "close" is handled. Stopping the timer keeps an earlier tick
			// from hiding a later message early.
			if (e.Button.Key == "close")
			{
				infoTimer.Stop();
				lblListInfo.Visible = false;
			}
		}


		/// <summary>Активирована новая вкладка - отобразить содержимое</summary>
		private void tabLists_ActiveTabChanged(object sender, ActiveTabChangedEventArgs e)
		{
			// Tabs whose Tag is not template info are ignored and the container keeps its current
			// content.
			var templateInfo = e.Tab.Tag as NavigatorListTemplateInfo;
			if (templateInfo != null)
				PopulateListCollection(templateInfo);
		}


		/// <summary>Удалить список</summary>
		/// <param name="listInfo">Список</param>
		internal void RemoveList(NavigatorListInfo listInfo)
		{
			// Only local state is updated here: the data item, its control and the tab's count.
			// For example, "Orders (4)" becomes "Orders (3)".
			listInfoCollection.Remove(listInfo);
			var ci = ListControlCollection.FirstOrDefault(c => c.ListInfo == listInfo);
			if (ci != null)
			{
				listInfoContainer.Controls.Remove(ci);
				ListControlCollection.Remove(ci);
			}
			SetInfoPanel("Список [" + listInfo.TemplateInfo.UfName + "].[" + listInfo.Name + "] удален", Color.PaleGreen, true);
			// The tab is matched by template address, not by reference, so it is found even when
			// the list holds a different template instance.
			var templateTab = tabLists.Tabs.Cast<UltraTab>().FirstOrDefault(t => (t.Tag as NavigatorListTemplateInfo)?.TemplateAddress == listInfo.TemplateInfo.TemplateAddress);
			if (templateTab != null) {
				var templateInfo = (NavigatorListTemplateInfo)templateTab.Tag;
				templateTab.Text = $"{templateInfo.UfName} ({listInfoCollection.Count(i => i.TemplateInfo.TemplateAddress == templateInfo.TemplateAddress)})";
			}
		}


		/// <summary>Создать новый список</summary>
		/// <param name="listName">наименование списка</param>
		/// <param name="lifeDays">время жизни списка в днях</param>
		internal void CreateList(string listName, int lifeDays)
		{
			// Requires one of the Initialize methods to have run first.
			if (LocalServiceProvider == null)
				throw new InvalidOperationException("Отсутствует среда окружения. Воспользуйтесь методом Initialize");
			if (string.IsNullOrEmpty(currentUserId))
				throw new InvalidOperationException("Не доступна информация о текущем пользователе.");

			// The order is always for the template of the active tab at the time of the call.
			var templateInfo = tabLists.ActiveTab.Tag as NavigatorListTemplateInfo;
			if (templateInfo == null)
				throw new InvalidOperationException("Не удалось определить шаблон списка.");
			//иначе контроллер станет недоступным или заказ будет неправильно обработан
			//такая ситуация невозможна в TAS, но в веб возможна
			if (templatesController.IsBusy)
			{
				// Shows a modal error and returns without touching the info strip or the pending
				// template.
				PopulateMessage(LocalServiceProvider, "Пользовательские списки",
					"В данный момент контроллер списков занят обработкой предыдущих заявок. Повторите попытку позже.",
                    MessageCategory.Error);
				return;
			}
			// Passing false shows this progress text without the close button and without the
			// timer, so it stays until the completion or error callback replaces it.
			SetInfoPanel("Создание нового списка...", Color.LemonChiffon, false);
			// Stored so the completion callback attaches the new list to this template even if the
			// user switches tabs while the order runs.
			pendingCreateTemplateInfo = templateInfo;
			var orderItem = new NavigatorCreateListOrderItem(templateInfo.TemplateAddress, currentUserId, listName)
			{
				LifeDays = lifeDays,
				Status = 0
			};
			// The order holds exactly one item. OnCreateListOrderExecuted relies on this and reads
			// only Orders[0].
			var order = new TemplateEngineCompositeOrder("AddNewList", new TemplateEngineOrderItem[] { orderItem }) { ExecutedAction = OnCreateListOrderExecuted, ExecuteErrorAction = OnCreateListOrderError };
			var validationResult = templatesController.CreateValidationResult(LocalServiceProvider);
			if (Sites != null)
				templatesController.BeginExecuteOrder(LocalServiceProvider, validationResult, CommunicationContextName, order, Sites);
			else
				templatesController.BeginExecuteOrder(LocalServiceProvider, validationResult, CommunicationContextName, order);

		}



		/// <summary>Отключить колонку от всех присоединенных списков</summary>
		internal void UnbindColumnInternal(string columnName, bool raiseEvent)
		{
			// This null check comes before argument validation, so an empty name is accepted
			// silently while no controls exist.
			if (ListControlCollection == null)
				return;
			if (String.IsNullOrEmpty(columnName))
				throw new ArgumentNullException(nameof(columnName));
			// Every control reporting the column as bound is unbound, so one call clears the
			// column from all lists.
			foreach (var l in ListControlCollection.Where(c => c.IsColumnBinded(columnName)))
				l.Unbind(columnName, raiseEvent);
		}

		/// <summary>Отключить все колонки от всех списков</summary>
		internal void UnbindAll(bool raiseEvent)
		{
			if (ListControlCollection == null)
				return;
			foreach (var l in ListControlCollection)
				l.UnbindAll(raiseEvent);
		}

		/// <summary>
		/// Returns silently while there are no controls or no bindable columns. Otherwise it throws
		/// for an unknown column name, a column whose ListTemplate differs from the list's template
		/// address, or a list missing from the collection.
		/// </summary>
		internal void BindColumnInternal(string columnName, NavigatorListInfo listInfo, bool raiseEvent)
		{
			if (String.IsNullOrEmpty(columnName))
				throw new ArgumentNullException(nameof(columnName));
			if (listInfo == null)
				throw new ArgumentNullException(nameof(listInfo));
			if (ListControlCollection == null || BindingColumns.Count == 0)
				return;
			if (!BindingColumns.Exists(c => c.Name == columnName))
				throw new InvalidOperationException("Список возможных к подключению колонок не содержит колонки с именем " + columnName);
			var column = BindingColumns.FirstOrDefault(c => c.Name == columnName);
			if (column == null)
				throw new InvalidOperationException("Список возможных к подключению колонок не содержит колонки с именем " + columnName);
			if (column.ListTemplate != listInfo.TemplateInfo.TemplateAddress)
				throw new InvalidOperationException("Данную колонку нельзя подключить к списку " + listInfo.Name);
			if (!listInfoCollection.Contains(listInfo))
				throw new InvalidOperationException("Список [" + listInfo.Name + "] отсутствует в текущей коллекции");
			var fl = ListControlCollection.FirstOrDefault(c => c.ListInfo == listInfo);
			// If no control wraps the list, the bind does nothing.
			fl?.Bind(columnName, raiseEvent);
		}

		/// <summary>
		/// Ascending, case-insensitive ordinal comparison of list names; a null control sorts
		/// before any non-null one.
		/// </summary>
		private int ControlNameAscComparer(NavigatorListInfoControl x, NavigatorListInfoControl y)
		{
			if (x == null)
				return y == null ? 0 : -1;
			return y == null ? 1 : String.Compare(x.ListInfo.Name, y.ListInfo.Name, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Arguments are swapped, so names compare in descending order and null controls sort after
		/// non-null ones.
		/// </summary>
		private int ControlNameDescComparer(NavigatorListInfoControl x, NavigatorListInfoControl y)
		{
			if (y == null)
				return x == null ? 0 : -1;
			return x == null ? 1 : String.Compare(y.ListInfo.Name, x.ListInfo.Name, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Ascending by LastAccessTime, with nulls first.
		/// </summary>
		private int ControlLastDateAscComparer(NavigatorListInfoControl x, NavigatorListInfoControl y)
		{
			if (x == null)
				return y == null ? 0 : -1;
			return y == null ? 1 : DateTime.Compare(x.ListInfo.LastAccessTime, y.ListInfo.LastAccessTime);
		}

		/// <summary>
		/// Descending by LastAccessTime, with nulls last.
		/// </summary>
		private int ControlLastDateDescComparer(NavigatorListInfoControl x, NavigatorListInfoControl y)
		{
			if (y == null)
				return x == null ? 0 : -1;
			return x == null ? 1 : DateTime.Compare(y.ListInfo.LastAccessTime, x.ListInfo.LastAccessTime);
		}

		/// <summary>
		/// Ascending by ChangeDate, with nulls first.
		/// </summary>
		private int ControlChangeDateAscComparer(NavigatorListInfoControl x, NavigatorListInfoControl y)
		{
			if (x == null)
				return y == null ? 0 : -1;
			return y == null ? 1 : DateTime.Compare(x.ListInfo.ChangeDate, y.ListInfo.ChangeDate);
		}

		/// <summary>
		/// Descending by ChangeDate, with nulls last.
		/// </summary>
		private int ControlChangeDateDescComparer(NavigatorListInfoControl x, NavigatorListInfoControl y)
		{
			if (y == null)
				return x == null ? 0 : -1;
			return x == null ? 1 : DateTime.Compare(y.ListInfo.ChangeDate, x.ListInfo.ChangeDate);
		}

		private void popupContainer_Opened(object sender, EventArgs e)
		{
			// Refreshes the popup content and gives it keyboard focus each time it opens.
			popupContainer.PopupControl.Refresh();
			popupContainer.PopupControl.Focus();
		}

		/// <summary>Событие возниакет при выполнении заказа (шаблон Query) на создание списка</summary>
		/// <param name="order">Заказ</param>
		/// <param name="serviceProvider">Сервис-провайдер (контроллер шаблонов)</param>
		/// <param name="validationResult">Результат проверки</param>
		private void OnCreateListOrderExecuted(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, Validation.IValidationResult validationResult)
		{
			// The cast assumes the single item that CreateList put into the order.
			var itemOrder = (NavigatorCreateListOrderItem)order.Orders[0];
			if (!itemOrder.Success)
			{
				PopulateMessage(serviceProvider, "Навигатор", "Произошла ошибка при создании пользовательского списка. Подробные сведения содержатся в системе профилирования.", MessageCategory.Error);
				SetInfoPanel("Произошла ошибка при создании пользовательского списка", Color.MistyRose, true);
			}
			else
			{
				// Falls back to the active tab's template only when no pending template was
				// recorded. If neither exists, the result is dropped without a message.
				var templateInfo = pendingCreateTemplateInfo ?? CurrentTemplateInfo;
				if (templateInfo == null)
					return;
				// The new entry is built from the server's list instance, with its dates converted
				// to local time.
				var newlist = new NavigatorListInfo(templateInfo, itemOrder.CreatedListInstance.Name,
					itemOrder.CreatedListInstance.Owner)
				{
					ChangeDate = itemOrder.CreatedListInstance.ChangeDate.ToLocalTime(),
					Count = itemOrder.CreatedListInstance.Count,
					CreationDate = itemOrder.CreatedListInstance.CreationDate.ToLocalTime(),
					LastAccessTime = itemOrder.CreatedListInstance.LastAccessTime.ToLocalTime(),
					ListId = itemOrder.CreatedListInstance.ListId
				};
				listInfoCollection.Add(newlist);
				var lic = new NavigatorListInfoControl(newlist, this) { Name = newlist.Name, Dock = DockStyle.Top };
				// The control's binding status is refreshed before it is shown.
				lic.RefreshBindingStatus();
				ListControlCollection.Add(lic);
				// SortCollection repopulates only when there are at least two controls, so the
				// check below also displays a first list added to an empty collection.
				SortCollection(SortKey);
				if (String.Equals(tabLists.ActiveTab.Key, newlist.TemplateInfo.TemplateAddress.ToString(), StringComparison.CurrentCultureIgnoreCase))
					PopulateListCollection(templateInfo);
				SetInfoPanel("Создан новый список [" + newlist.Name + "]", Color.PaleGreen, true);
				// This tab is matched by reference to the template object, unlike RemoveList,
				// which matches by address.
				var templateTab = tabLists.Tabs.Cast<UltraTab>().FirstOrDefault(t => t.Tag == templateInfo);
				if (templateTab != null)
					templateTab.Text = $"{templateInfo.UfName} ({listInfoCollection.Count(i => i.TemplateInfo.TemplateAddress == templateInfo.TemplateAddress)})";
			}
		}
		private void OnCreateListOrderError(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, Validation.IValidationResult validationResult, Exception e)
		{
			// Error path: shows a modal message plus an auto-hiding strip; the collections are not
			// changed.
			PopulateMessage(serviceProvider, "Навигатор", "Произошла ошибка при создании пользовательского списка.", MessageCategory.Error);
			SetInfoPanel("Произошла ошибка при создании пользовательского списка", Color.MistyRose, true);
		}

		private void PopulateMessage(IServiceProvider serviceProvider, string caption, string text, MessageCategory category)
		{
			var messageInfoCtx = new MessageInfoContext(caption, text)
			{
				DisplayMode = MessageDisplayMode.Modal,
				Category = category
			};
			// Resolves IUcMessageService from the given provider and shows the message modally.
			var messageService = (IUcMessageService)serviceProvider.GetService(typeof(IUcMessageService));
			messageService.Show(messageInfoCtx);
		}


		/// <summary>Задает текст в информационном поле</summary>
		private void SetInfoPanel(string text, Color backColor, bool autoHide)
		{
			// The background gradient goes from the base colour to the given colour, so green,
			// yellow and pink distinguish success, progress and failure.
			this.lblListInfo.Value = text;
			lblListInfo.Appearance.BackColor2 = backColor;
			lblListInfo.Appearance.BackGradientStyle = GradientStyle.BackwardDiagonal;
			// The close button is shown only for auto-hiding messages.
			lblListInfo.ButtonsRight["close"].Visible = autoHide;
			lblListInfo.Visible = true;
			if (autoHide)
				infoTimer.Start();
		}


		/// <summary>Заполняет панель с информацией о списках отображаемой коллекцией</summary>
		/// <param name="templateInfo">Шаблон для отображения</param>
		private void PopulateListCollection(NavigatorListTemplateInfo templateInfo)
		{
			// The container is cleared first, so it ends up empty when there are no controls or
			// none match the template.
			listInfoContainer.Controls.Clear();
			if (ListControlCollection == null)
				return;
			// Only controls whose list template equals the given template, compared with ==, are
			// added.
			foreach (var ci in ListControlCollection.Where(c => c.ListInfo.TemplateInfo == templateInfo))
				listInfoContainer.Controls.Add(ci);
		}

		//Таймер ожидания закрытия информационного сообщения
		private void InfoTimerTick(object sender, EventArgs e)
		{
			// Stops after one tick, so each SetInfoPanel call hides its message once, 7 seconds
			// later.
			infoTimer.Stop();
			lblListInfo.Visible = false;
		}

		#endregion

		#region auto generated code

		/// <summary> Обязательная переменная конструктора. </summary>
		private IContainer components = null;

		/// <summary> Освободить все используемые ресурсы. </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container along with the control.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором компонентов

		/// <summary> 
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton4 = new Infragistics.Win.UltraWinEditors.EditorButton("close");
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.listInfoContainer = new System.Windows.Forms.Panel();
			this.lblListInfo = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
			this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.tabLists = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.ultraTabPageControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tabLists)).BeginInit();
			this.tabLists.SuspendLayout();
			this.ultraTabSharedControlsPage1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.Add(this.listInfoContainer);
			this.ultraTabPageControl1.Controls.Add(this.lblListInfo);
			this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 20);
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			this.ultraTabPageControl1.Size = new System.Drawing.Size(632, 232);
			// 
			// listInfoContainer
			// 
			this.listInfoContainer.AutoScroll = true;
			this.listInfoContainer.AutoSize = true;
			this.listInfoContainer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.listInfoContainer.BackColor = System.Drawing.SystemColors.Window;
			this.listInfoContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listInfoContainer.Location = new System.Drawing.Point(0, 28);
			this.listInfoContainer.Name = "listInfoContainer";
			this.listInfoContainer.Size = new System.Drawing.Size(632, 204);
			this.listInfoContainer.TabIndex = 16;
			// 
			// lblListInfo
			// 
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BackColor2 = System.Drawing.SystemColors.Window;
			appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
			appearance1.BorderColor = System.Drawing.Color.LightGray;
			appearance1.BorderColor2 = System.Drawing.Color.LightGray;
			appearance1.FontData.BoldAsString = "False";
			appearance1.FontData.ItalicAsString = "False";
			appearance1.FontData.Name = "Microsoft Sans Serif";
			appearance1.FontData.SizeInPoints = 8.25F;
			appearance1.FontData.StrikeoutAsString = "False";
			appearance1.FontData.UnderlineAsString = "False";
			appearance1.TextHAlignAsString = "Left";
			appearance1.TextVAlignAsString = "Middle";
			this.lblListInfo.Appearance = appearance1;
			this.lblListInfo.BorderStyle = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance10.BackColor = System.Drawing.Color.Transparent;
			appearance10.BackColor2 = System.Drawing.Color.Transparent;
			appearance10.Image = global::LorreNor.Navigator.Properties.Resources.imgDelete_16_1;
			appearance10.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance10.ImageVAlign = Infragistics.Win.VAlign.Middle;
			editorButton4.Appearance = appearance10;
			editorButton4.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
			editorButton4.Key = "close";
			this.lblListInfo.ButtonsRight.Add(editorButton4);
			this.lblListInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblListInfo.ImageTransparentColor = System.Drawing.Color.Empty;
			appearance2.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.lblListInfo.LinkAppearance = appearance2;
			this.lblListInfo.Location = new System.Drawing.Point(0, 0);
			this.lblListInfo.MinimumSize = new System.Drawing.Size(0, 28);
			this.lblListInfo.Name = "lblListInfo";
			this.lblListInfo.Size = new System.Drawing.Size(632, 28);
			this.lblListInfo.TabIndex = 15;
			this.lblListInfo.TabStop = true;
			this.lblListInfo.UseAppStyling = false;
			this.lblListInfo.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblListInfo.Value = "";
			this.lblListInfo.Visible = false;
			appearance3.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.lblListInfo.VisitedLinkAppearance = appearance3;
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			this.ultraTabPageControl2.Size = new System.Drawing.Size(632, 232);
			// 
			// tabLists
			// 
			appearance4.FontData.BoldAsString = "True";
			this.tabLists.ActiveTabAppearance = appearance4;
			this.tabLists.Controls.Add(this.ultraTabSharedControlsPage1);
			this.tabLists.Controls.Add(this.ultraTabPageControl1);
			this.tabLists.Controls.Add(this.ultraTabPageControl2);
			this.tabLists.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabLists.Location = new System.Drawing.Point(0, 0);
			this.tabLists.Name = "tabLists";
			this.tabLists.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.listInfoContainer,
            this.lblListInfo});
			this.tabLists.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.tabLists.Size = new System.Drawing.Size(634, 253);
			this.tabLists.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio2005;
			this.tabLists.TabIndex = 13;
			ultraTab1.TabPage = this.ultraTabPageControl1;
			ultraTab1.Text = "Список1 (0)";
			ultraTab2.TabPage = this.ultraTabPageControl2;
			ultraTab2.Text = "Список2 (0)";
			this.tabLists.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
			this.tabLists.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.VisualStudio;
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Controls.Add(this.listInfoContainer);
			this.ultraTabSharedControlsPage1.Controls.Add(this.lblListInfo);
			this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(632, 232);
			// 
			// NavigatorListInfoPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabLists);
			this.Name = "NavigatorListInfoPanel";
			this.Size = new System.Drawing.Size(634, 253);
			this.ultraTabPageControl1.ResumeLayout(false);
			this.ultraTabPageControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tabLists)).EndInit();
			this.tabLists.ResumeLayout(false);
			this.ultraTabSharedControlsPage1.ResumeLayout(false);
			this.ultraTabSharedControlsPage1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		#endregion

		/// <summary>
		/// One tab per template; its ActiveTab decides which controls PopulateListInfo and the
		/// handlers show.
		/// </summary>
		private Infragistics.Win.UltraWinTabControl.UltraTabControl tabLists;
		/// <summary>
		/// Holds the controls that appear on every tab, so listInfoContainer and lblListInfo are
		/// shared by all tabs.
		/// </summary>
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		/// <summary>
		/// Scrollable panel that receives the NavigatorListInfoControls of the active template
		/// only.
		/// </summary>
		private System.Windows.Forms.Panel listInfoContainer;
		/// <summary>
		/// Status strip written by SetInfoPanel; its "close" editor button hides it early.
		/// </summary>
		private UltraFormattedLinkLabel lblListInfo;
		/// <summary>
		/// Designer tab page; PopulateListInfo clears the designer tabs and adds real ones.
		/// </summary>
		private UltraTabPageControl ultraTabPageControl1;
		/// <summary>
		/// Second designer placeholder page, replaced the same way.
		/// </summary>
		private UltraTabPageControl ultraTabPageControl2;
	}
}
