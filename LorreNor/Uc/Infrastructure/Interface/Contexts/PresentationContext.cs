/*
 * Holds the display state of one task window as named items in a data context that can chain to a
 * parent context. The state covers title, description, status-bar text, progress state, icons and
 * refresh flags. Each typed property reads or writes one item directly. Items built with the
 * Changed callback, and items that the helper passes through ItemWraper, raise the Version counter
 * whenever their value changes. The explicit IDataContext and enumeration members all forward to a
 * wrapper over the internal context that is set to allow adding items and changing values. The
 * constructor builds the context, then adds the Id and FeatureContext items, then
 * PrivateInitialize adds the rest and calls the virtual Initialize hook last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LorreNor.Shared;
using System.Drawing;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts {

  /// <summary>
  /// Базовый класс контекста отображения задачи.
  /// </summary>
  [
    Serializable,
    System.Diagnostics.DebuggerDisplay(@"PresentationContext ({this.Id}):  Title={WindowTitle}  Parent=({ParentId})")
  ]
  public class PresentationContext : IDataContext, IEnumerable<IDataContextItem>, ISmartPartInfo, IDisposable {

		#region Fields
		/// <summary>
		/// Change counter. It starts at zero and is raised only by Changed, under a lock. It is
		/// exposed through Version.
		/// </summary>
		private UInt64 version;
    /// <summary>
    /// Stays Guid.Empty unless the ticket constructor is used, and that constructor rejects
    /// Guid.Empty.
    /// </summary>
    private readonly System.Guid intersystemParentWindowTicketId;
    /// <summary>
    /// Wrapper that every explicit IDataContext and enumeration member forwards to. Dispose sets it
    /// to null.
    /// </summary>
    private DataContextRoWrapper context;
    /// <summary>
    /// The same parent is also handed to the underlying Shared.DataContext. ParentId and
    /// SetParentNeedRefresh read it.
    /// </summary>
    private PresentationContext parentContext;
    /// <summary>
    /// Helper around the underlying DataContext. Every item created in the constructors is added
    /// through it, bypassing the wrapper.
    /// </summary>
    private DataContextHelper internalContext;
    /// <summary>
    /// Stored as a TypedReadOnly view, so the id is fixed once the constructor sets it.
    /// </summary>
    private readonly ITypedDataContextItem<System.Guid> idItem;
    private readonly ITypedDataContextItem<FeatureContextBase> featureContextItem;
    /// <summary>
    /// The items below are created and added in PrivateInitialize, not in the constructor.
    /// </summary>
    private ITypedDataContextItem<Image> taskImageItem;
    private ITypedDataContextItem<ProgressBarInfoState> progressBarInfoStateItem;
    private ITypedDataContextItem<string> statusBarInfoItem;
    private ITypedDataContextItem<string> windowTitleItem;
    private ITypedDataContextItem<string> windowDescriptionItem;
    private ITypedDataContextItem<string> taskImageNameItem;
    private ITypedDataContextItem<string> activeMenuTabItem;
    private ITypedDataContextItem<string> toolTipTextItem;
    private ITypedDataContextItem<string> resourceManagerNameItem;
    private ITypedDataContextItem<bool> isWindowDataModifiedItem;
    private ITypedDataContextItem<bool> needRefreshItem;
    private ITypedDataContextItem<int> ucEnvironmentRefreshIntervalItem;
    private ITypedDataContextItem<VisualizationElementCollection> visualizationCollectionItem;
    /// <summary>
    /// Указывает, что окно закрывается.
    /// </summary>
    private ITypedDataContextItem<bool> windowIsClosingItem;
    /// <summary>
    /// Имя группы, в которую входит окно.
    /// </summary>
    private ITypedDataContextItem<string> windowGroupNameItem;
    /// <summary>
    /// Указывает, что было изменено значение свойства ActiveMenuTab
    /// и его нужно вернуть в первоначальное значение.
    /// </summary>
    private ITypedDataContextItem<bool> awaitChangeActiveMenuTabItem;
    /// <summary>
    /// Defaults to null and has no validator, so any value, including null, is accepted.
    /// </summary>
    private ITypedDataContextItem<MessageInfoContext> closeWindowMessageInfoItem;
		#endregion Fields

    #region Constructors

    /// <summary>
    /// Создает новый экземпляр класса контекста окна, где контекст задачи
    /// идентифицируемой <paramref name="id"/>
    /// будет иметь родтительский контекст указанный <paramref name="intersystemParentWindowTicketId"/>
    /// </summary>
    /// <param name="id">Код задачи.</param>
    /// <param name="intersystemParentWindowTicketId">Код контекста Ticket окна-родителя, для которого открывается данное окно.</param>
    public PresentationContext(Guid id, Guid intersystemParentWindowTicketId, FeatureContextBase featureContext)
      : this(id, null, featureContext)
    {
      // Runs after the chained constructor has finished, including PrivateInitialize and the
      // Initialize hook. An override of Initialize therefore still sees
      // IntersystemParentWindowTicketId as Guid.Empty. Guid.Empty is refused because it is the
      // value the other constructor stores to mean "no intersystem parent".
      if (intersystemParentWindowTicketId == Guid.Empty)
        throw new ArgumentException("The parameter [intersystemParentWindowTicketId] must be not Guid.Empty.", "intersystemParentWindowTicketId");
      this.intersystemParentWindowTicketId = intersystemParentWindowTicketId;
    }

    //  Using for lock in derived contexts.
    public readonly object LockObject = new object();

    /// <summary>
    /// Создает новый экземпляр класса контекста окна, где контекст задачи
    /// идентифицируемай <paramref name="id"/>
    /// будет иметь родтительский контекст указанный <paramref name="parentContext"/>
    /// </summary>
    /// <param name="id">Код задачи.</param>
    /// <param name="parentContext">Родительский контекст контекста задачи.</param>
    /// <param name="featureContext">Контекст окна навигации, отображающего данную задачу.</param>
    public PresentationContext(Guid id, PresentationContext parentContext, FeatureContextBase featureContext)
    {
      // An empty id is rejected with ArgumentNullException, not ArgumentException.
      if (id == Guid.Empty)
				throw new ArgumentNullException("id");

      this.intersystemParentWindowTicketId = Guid.Empty;
      // The name combines the runtime type, the id in "P" format and the parent's name. For a root
      // context of a derived type X the name reads "Context: X.(guid)[NoParent]". Because GetType
      // is used, derived classes get their own type name here.
      this.internalContext = new DataContextWrapperHelper(
        new Shared.DataContext(
          String.Format("Context: {0}.{1}[{2}]", this.GetType().FullName, id.ToString("P"), parentContext == null ? "NoParent" : parentContext.Name),
          parentContext,
          true
        ) ,
        ItemWraper
      );
      // All explicit IDataContext calls pass through this wrapper, configured with CanAddItem and
      // CanChangeItemValue set to true.
      this.context =
        new DataContextRoWrapper(
          this.internalContext,
          new DataContextRoWrapperOptions {CanAddItem = true, CanChangeItemValue = true}
        );
      this.parentContext = parentContext;

      // Each of the two items is created and immediately replaced by its read-only view before
      // being stored.
      this.idItem = new TypedDataContextItem<Guid>("Id", id).TypedReadOnly;
      this.featureContextItem = new TypedDataContextItem<FeatureContextBase>("FeatureContext", featureContext).TypedReadOnly;

      // Both items must be in the context before PrivateInitialize runs, so derived Initialize
      // code can already find them by name.
      this.InternalContext.Add(this.idItem);
      this.InternalContext.Add(this.featureContextItem);

      this.PrivateInitialize();
    }

    /// <summary>
    /// Идентификатор контекста.
    /// </summary>
    public Guid Id
    {
      get { return this.idItem.ContextItemValue; }
    }

    /// <summary>
    /// Идентификатор родительского контекста. Если
    /// родительского контекст не существует 
    /// возвращается <see cref="System.Guid.Empty"></see>
    /// </summary>
    public Guid ParentId
    {
      get { return this.parentContext == null ? Guid.Empty : this.parentContext.Id; }
    }

    /// <summary>
    /// Имя контекста.
    /// </summary>
    public string Name
    {
      get { return this.internalContext.Name; }
    }

    /// <summary>
    /// Creates each remaining item with its default value, optional validator and optional change
    /// callback, adds them all, then calls Initialize. ProgressBarInfoState, ResourceManagerName,
    /// WindowIsClosing, WindowGroupName and AwaitChangeActiveMenuTab are created without a Changed
    /// callback of their own.
    /// </summary>
    private void PrivateInitialize()
    {
      // ValidateIcon has an empty body, so any image, including null, passes. Only the change
      // callback has an effect here.
      this.taskImageItem = new ValidatableDataContextItem<Image>(
        "TaskImage",
        null,
        this.ValidateIcon,
        this.Changed
      );
      this.taskImageNameItem = new ValidatableDataContextItem<string>(
        "TaskImageName",
        null,
        null,
        this.Changed
      );
      // Null is rejected by the guard. This item has no Changed callback, so setting it does not
      // raise Version here.
      this.progressBarInfoStateItem = new ValidatableDataContextItem<ProgressBarInfoState>(
        "ProgressBarInfoState",
        ProgressBarInfoState.NewState(),
        this.GuardIsNotNull
      );
      // These string items default to String.Empty. GuardIsNotNull rejects null, but an empty
      // string still passes.
      this.statusBarInfoItem = new ValidatableDataContextItem<string>(
        "StatusBarInfo",
        String.Empty,
        this.GuardIsNotNull,
        this.Changed
      );
      this.windowTitleItem = new ValidatableDataContextItem<string>(
        "WindowTitle",
        String.Empty,
        this.GuardIsNotNull,
        this.Changed
      );
      this.windowDescriptionItem = new ValidatableDataContextItem<string>(
        "WindowDescription",
        String.Empty,
        this.GuardIsNotNull,
        this.Changed
      );
      this.toolTipTextItem = new ValidatableDataContextItem<string>(
        "ToolTipText",
        String.Empty,
        this.GuardIsNotNull,
        this.Changed
      );
      // Built with the name-and-callback overload, so no explicit default value or validator is
      // given.
      this.activeMenuTabItem = new ValidatableDataContextItem<string>(
        "ActiveMenuTab",
        this.Changed
      );
      this.isWindowDataModifiedItem = new ValidatableDataContextItem<bool>(
        "IsWindowDataModified",
        false,
        this.Changed
      );
      this.needRefreshItem = new ValidatableDataContextItem<bool>(
        "NeedRefresh",
        false,
        this.Changed
      );
			this.ucEnvironmentRefreshIntervalItem = new ValidatableDataContextItem<int>(
				"UcEnvironmentRefreshInterval",
				0,
				this.Changed
			);
      // Only the read-only view is kept, so the collection instance cannot be replaced. Its
      // contents can still be changed through UiVisualizationCollection.
      this.visualizationCollectionItem = new ValidatableDataContextItem<VisualizationElementCollection>(
        "UiVisualizationCollection",
        new VisualizationElementCollection(),
        null,
        this.Changed
      ).TypedReadOnly;
      // These four items have no validator and no change callback.
      this.resourceManagerNameItem = new ValidatableDataContextItem<string>("ResourceManagerName");
      this.windowIsClosingItem = new ValidatableDataContextItem<bool>("WindowIsClosing", false);
      this.windowGroupNameItem = new ValidatableDataContextItem<string>("WindowGroupName");
      this.awaitChangeActiveMenuTabItem = new ValidatableDataContextItem<bool>("AwaitChangeActiveMenuTab", false);
      this.closeWindowMessageInfoItem = new ValidatableDataContextItem<MessageInfoContext>(
        "CloseWindowMessageInfo",
        null,
        null,
        this.Changed
      );

      // Each item must be added here to be visible through the context by name. The typed
      // properties work on the fields either way.
      this.InternalContext.Add(this.closeWindowMessageInfoItem);
      this.InternalContext.Add(this.awaitChangeActiveMenuTabItem);
      this.InternalContext.Add(this.windowGroupNameItem);
      // Only a read-only view goes into the context. The field keeps the writable item, which the
      // WindowIsClosing setter writes.
      this.InternalContext.Add(this.windowIsClosingItem.TypedReadOnly);
      this.InternalContext.Add(this.resourceManagerNameItem);
      this.InternalContext.Add(this.toolTipTextItem);
      this.InternalContext.Add(this.activeMenuTabItem);
      this.InternalContext.Add(this.taskImageItem);
      this.InternalContext.Add(this.taskImageNameItem);
      this.InternalContext.Add(this.progressBarInfoStateItem);
      this.InternalContext.Add(this.statusBarInfoItem);
      this.InternalContext.Add(this.windowTitleItem);
      this.InternalContext.Add(this.windowDescriptionItem);
      this.InternalContext.Add(this.isWindowDataModifiedItem);
      this.InternalContext.Add(this.needRefreshItem);
			this.InternalContext.Add(this.ucEnvironmentRefreshIntervalItem);
      this.InternalContext.Add(this.visualizationCollectionItem);

      // Called last, so overrides can read and set every item created above.
      this.Initialize();
    }

    /// <summary>
    /// Вызывается в самом конце конструктора.
    /// </summary>
    protected virtual void Initialize()
    { }

		#endregion Constructors

		#region Private Methods

		/// <summary>
		/// Uses reflection to build ChangableDataContextItem&lt;T&gt; for the item's ItemType,
		/// wrapping the item together with Changed. For an item whose ItemType is string, the
		/// result is a ChangableDataContextItem&lt;string&gt;.
		/// </summary>
		private IDataContextItem ItemWraper(IDataContextItem input)
		{
			return (IDataContextItem)Activator.CreateInstance(
				typeof(ChangableDataContextItem<>).MakeGenericType(input.ItemType),
				input,
				new Action<IDataContextItem>(this.Changed)
			);
		}

    /// <summary>
    /// Locks on this instance, not on LockObject, so the increment is atomic with respect to other
    /// callers of Changed.
    /// </summary>
    private void Changed(IDataContextItem item)
    {
      lock (this)
      {
        ++this.version;
      }
    }

    private void ValidateIcon(ValidationData<Image> data)
    {
    }

    /// <summary>
    /// Object.Equals also works for value types, so for bool or int items the check never fires.
    /// The exception is handed back through the validation data, not thrown here.
    /// </summary>
    private void GuardIsNotNull<TType>(ValidationData<TType> data)
    {
      if (Object.Equals(data.newValue, null))
        data.throwException = new ArgumentNullException(data.currentItem.Name);
    }

    /// <summary>
    /// Like GuardIsNotNull but also rejects the empty string, still reporting an
    /// ArgumentNullException named after the item.
    /// </summary>
    private void GuardIsNotNullAndEmpty(ValidationData<string> data)
    {
      if (String.IsNullOrEmpty(data.newValue))
        data.throwException = new ArgumentNullException(data.currentItem.Name);
    }

    #endregion Private Methods

    #region Public Methods

    /// <summary>
    /// Lets derived contexts add their own items through the same helper the constructors use.
    /// </summary>
    protected DataContextHelper InternalContext
    {
      get { return this.internalContext; }
    }

		#endregion Public Methods

    /// <summary>
    /// Имя группы, в которую входит окно.
    /// </summary>
    public string WindowGroupName
    {
      get { return this.windowGroupNameItem.ContextItemValue; }
      set { this.windowGroupNameItem.ContextItemValue = value; }
    }

    /// <summary>
    /// Иконка, показываевая вместе с заголовком модальных окон.
    /// </summary>
    public Image TaskImage
    {
      get { return this.taskImageItem.ContextItemValue; }
      set { this.taskImageItem.ContextItemValue = value; }
    }

    /// <summary>
    /// Информация о состоянии <see cref="System.Windows.Forms.ProgressBar"/>.
    /// </summary>
    public ProgressBarInfoState ProgressBarInfoState
    {
      get { return this.progressBarInfoStateItem.ContextItemValue; }
      set { this.progressBarInfoStateItem.ContextItemValue = value; }
    }

    /// <summary>
    /// Информация, отображаемая в statusbar.
    /// </summary>
    public string StatusBarInfo
    {
      get { return this.statusBarInfoItem.ContextItemValue; }
      set { this.statusBarInfoItem.ContextItemValue = value; }
    }

    /// <summary>
    /// Заголовок задачи.
    /// </summary>
    public string WindowTitle
    {
      get { return this.windowTitleItem.ContextItemValue; }
      set { this.windowTitleItem.ContextItemValue = value; }
    }

    /// <summary>
    /// Описание задачи.
    /// </summary>
    public string WindowDescription
    {
      get { return this.windowDescriptionItem.ContextItemValue; }
      set { this.windowDescriptionItem.ContextItemValue = value; }
    }

    /// <summary>
    /// Идентификатор картинки задачи.
    /// </summary>
    public string TaskImageName
    {
      get { return this.taskImageNameItem.ContextItemValue; }
      set { this.taskImageNameItem.ContextItemValue = value; }
    }

    /// <summary>
    /// Определяет имя вкладки, которая должна быть активна при 
    /// отображении данного окна.
    /// </summary>
    /// <remarks>
    /// При установке значения это свойства <lur>
    /// <li>устанавливается значение свойства <see cref="AwaitChangeActiveMenuTab"/> в <c>true</c></li>
    /// </lur>
    /// </remarks>
    public string ActiveMenuTab
    {
      get { return this.activeMenuTabItem.ContextItemValue; }
      set {
        // The value is written first, then the flag is set. Every assignment through this
        // property, even one that repeats the current tab name, leaves AwaitChangeActiveMenuTab
        // true.
        this.activeMenuTabItem.ContextItemValue = value;
        this.AwaitChangeActiveMenuTab = true;
      }
    }

    /// <summary>
    /// Используется при восстановлении активной вкладки. Устанавливает
    /// значение <paramref name="activeMenuTabName" /> и устанавливает
    /// <c>false</c> свойству <see cref="AwaitChangeActiveMenuTab"/>.
    /// </summary>
    /// <param name="activeMenuTabName">Имя вкладки.</param>
    public void ApplyActiveMenuTab(string activeMenuTabName)
    {
      // Writes the same item as the ActiveMenuTab setter but clears the flag instead of setting
      // it, so restoring a tab does not itself mark it as pending.
      this.activeMenuTabItem.ContextItemValue = activeMenuTabName;
      this.AwaitChangeActiveMenuTab = false;
    }

    /// <summary>
    /// Обозначает, что было изменено значение свойства ActiveTab
    /// и его нужно вернуть в первоначальное значение.
    /// </summary>
    public bool AwaitChangeActiveMenuTab
    {
      get { return this.awaitChangeActiveMenuTabItem.ContextItemValue; }
      // The private setter means only the ActiveMenuTab setter and ApplyActiveMenuTab change this
      // flag.
      private set { this.awaitChangeActiveMenuTabItem.ContextItemValue = value; }
    }

    /// <summary>
    /// Текст подсказки.
    /// </summary>
    public string ToolTipText
    {
      get { return this.toolTipTextItem.ContextItemValue; }
      set { this.toolTipTextItem.ContextItemValue = value; }
    }

    /// <summary>
    /// Показывает были ли изменены данные окна.
    /// </summary>
    public bool IsWindowDataModified
    {
      get { return this.isWindowDataModifiedItem.ContextItemValue; }
      set { this.isWindowDataModifiedItem.ContextItemValue = value; }
    }

    /// <summary>
    /// Имя манагера ресурсов задачи.
    /// </summary>
    public string ResourceManagerName
    {
      get { return this.resourceManagerNameItem.ContextItemValue; }
      set { this.resourceManagerNameItem.ContextItemValue = value; }
    }

    /// <summary>
    /// Признак необходимости выполнить обновление данных в окне.
    /// </summary>
    public bool NeedRefresh
    {
      get { return this.needRefreshItem.ContextItemValue; }
      set { this.needRefreshItem.ContextItemValue = value; }
    }

		/// <summary>
		/// Отменяет данные родительского контекста
		/// </summary>
		public void SetParentNeedRefresh(bool recursively)
		{
			// Marks only ancestors, never this context. With a chain C to B to A,
			// C.SetParentNeedRefresh(true) sets B and then A, while passing false sets only B. On
			// a context without a parent, nothing happens.
			if (parentContext != null)
			{
				parentContext.NeedRefresh = true;
        if(recursively)
          parentContext.SetParentNeedRefresh(true);
			}
		}
    /// <summary>
    /// The parameterless form marks the whole ancestor chain.
    /// </summary>
    public void SetParentNeedRefresh()
    {
      this.SetParentNeedRefresh(true);
    }
		/// <summary>
		/// Указывает, что окно закрывается.
		/// </summary>
    public bool WindowIsClosing
    {
      get { return this.windowIsClosingItem.ContextItemValue; }
      set { this.windowIsClosingItem.ContextItemValue = value; }
    }

		/// <summary>
		/// Логика создания отображений области диаграммы.
		/// Не может присутствовать в приложении
		/// если компонента для таких отображений не поставлялась.
		/// </summary>
    public VisualizationElementCollection UiVisualizationCollection
    {
      // There is no setter, and the item is a read-only view, so the same collection object is
      // returned every time.
      get { return this.visualizationCollectionItem.ContextItemValue; }
    }

		/// <summary>
		/// Интервал секунд в который обновлется значения UC Environment.
		/// </summary>
		public int UcEnvironmentRefreshInterval
		{
			get { return this.ucEnvironmentRefreshIntervalItem.ContextItemValue; }
			set { this.ucEnvironmentRefreshIntervalItem.ContextItemValue = value; }
		}

    /// <summary>
    /// Саммари информация для закрытия окна.
    /// </summary>
    public MessageInfoContext CloseWindowMessageInfo
    {
      get { return this.closeWindowMessageInfoItem.ContextItemValue; }
      set { this.closeWindowMessageInfoItem.ContextItemValue = value; }
    }

    /// <summary>
    /// Формирует полное тектовое имя элемента.
    /// </summary>
    /// <param name="name">Имя элемента (относительное).</param>
    public string MakeFullUiElementName(string name)
    {
      // The Id is formatted with the default Guid format. For the name "Grid", the result is
      // "<id>[Grid]".
      return String.Format("{0}[{1}]", this.Id, name);
    }

    #region Implements ISmartPartInfo

    /// <summary>
    /// Shares the item behind WindowDescription, so the same null guard and change callback apply.
    /// </summary>
    string ISmartPartInfo.Description
    {
      get { return this.windowDescriptionItem.ContextItemValue; }
      set { this.windowDescriptionItem.ContextItemValue = value; }
    }

    /// <summary>
    /// Shares the item behind WindowTitle, so the same null guard and change callback apply.
    /// </summary>
    string ISmartPartInfo.Title
    {
      get { return this.windowTitleItem.ContextItemValue; }
      set { this.windowTitleItem.ContextItemValue = value; }
    }

    #endregion Implements ISmartPartInfo


    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "System.UInt64")]
    public UInt64 Version
    {
      // Read without taking the lock. Compare two readings to tell whether any change-tracked item
      // was set in between.
      get { return this.version; }
    }

    /// <summary>
    /// Код контекста Ticket окна-родителя, для которого открывается данное окно.
    /// </summary>
    public Guid IntersystemParentWindowTicketId
    {
      get { return this.intersystemParentWindowTicketId; }
    }

    /// <summary>
    /// Контекст окна навигации, отображающего данную задачу.
    /// </summary>
    public FeatureContextBase FeatureContext
    {
      get { return this.featureContextItem.ContextItemValue; }
    }
    #region Delegated methods

    /// <summary>
    /// Every member below forwards to the wrapper. After Dispose the wrapper is null, so these
    /// members can no longer be called.
    /// </summary>
    string IDataContext.Name { get { return this.context.Name; } }
    bool IDataContext.HideParentContext { get { return this.context.HideParentContext; } }
    IDataContext IDataContext.ParentContext { get { return this.context.ParentContext; } }
    IDataContext IDataContext.CreateChildContext(string name) { return this.context.CreateChildContext(name); }
    IDataContext IDataContext.CreateChildContext(string name, bool hideParentContext) { return this.context.CreateChildContext(name, hideParentContext); }
    int IDataContext.Count { get { return this.context.Count; } }
    void IDataContext.Clear() { this.context.Clear(); }
    bool IDataContext.IsReadOnly { get { return this.context.IsReadOnly; } }
    void IDataContext.Add(IDataContextItem item) { this.context.Add(item); }
    void IDataContext.AddRange(IEnumerable<IDataContextItem> items) { this.context.AddRange(items); }
    bool IDataContext.Remove(IDataContextItem item) { return this.context.Remove(item); }
    bool IDataContext.Remove(string name) { return this.context.Remove(name); }
    bool IDataContext.Contains(string name) { return this.context.Contains(name); }
    bool IDataContext.Contains(string name, bool localOnly) { return this.context.Contains(name, localOnly); }
    bool IDataContext.Contains(IDataContextItem item, bool localOnly) { return this.context.Contains(item, localOnly); }
    IDataContextItem IDataContext.GetItem(string name) { return this.context.GetItem(name); }
    IDataContextItem IDataContext.GetItem(string name, bool localOnly) { return this.context.GetItem(name, localOnly); }
    bool IDataContext.TryGetItem(string name, out IDataContextItem item) { return this.context.TryGetItem(name, out item); }
    bool IDataContext.TryGetItem(string name, bool localOnly, out IDataContextItem item) { return this.context.TryGetItem(name, localOnly, out item); }
    bool IDataContext.IsDisposed { get { return this.context.IsDisposed; } }
    IEnumerator<IDataContextItem> IEnumerable<IDataContextItem>.GetEnumerator() { return this.context.GetEnumerator(); }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return this.context.GetEnumerator(); }
    /// <summary>
    /// Disposes the DataContext inside the helper when it implements IDisposable, then drops all
    /// three references. A second call skips the dispose step because internalContext is already
    /// null. The typed properties still read their item fields afterwards.
    /// </summary>
    void IDisposable.Dispose()
    {
      if (this.internalContext != null)
      {
        var disposable = this.internalContext.InternalContext as IDisposable;
        if (disposable != null)
          disposable.Dispose();
      }
      this.internalContext = null;
      this.context = null;
      this.parentContext = null;
    }
    #endregion Delegated methods
  }
}
