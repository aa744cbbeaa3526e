/*
 * Describes one UI element, such as a command or menu entry, as a data context whose standard
 * settings are typed items. The constructor names the element through its owning
 * PresentationContext, creates a DataContextWrapperHelper that passes items through ItemWraper,
 * and adds six items: resource manager name, tooltip, text, order, visibility and enabled state.
 * Item changes reported to Changed raise a private version counter. Outside callers use the
 * IDataContext members, which go to a read-only wrapper that allows adding items, while subclasses
 * use InternalContext and the typed properties.
 */
using LorreNor.Shared;
using System;
using System.Collections.Generic;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
  [Serializable]
  public class VisualizationElementBase : IDataContext, IEnumerable<IDataContextItem>
  {
    /// <summary>
    /// Read-only view over InternalContext; every explicit IDataContext member and both enumerators
    /// use it.
    /// </summary>
    private readonly DataContextRoWrapper context;
    private readonly ITypedDataContextItem<bool> enabledItem;
    private readonly Guid id;
    private readonly ITypedDataContextItem<Int32> orderItem;
    private readonly PresentationContext owner;
    private readonly ITypedDataContextItem<string> resourceManagerNameItem;
    private readonly ITypedDataContextItem<string> textItem;
    private readonly ITypedDataContextItem<string> toolTipTextItem;
    private readonly ITypedDataContextItem<bool> visibleItem;

    /// <summary>
    /// Raised by Changed under a lock on this instance.
    /// </summary>
    private ulong version;

    public VisualizationElementBase(PresentationContext owner, string providerName, string visualizationItemName)
    {
      // An owner is required and visualizationItemName must be non-empty; providerName may be null
      // or empty.
      if (null == owner) throw new ArgumentNullException("owner");
      if (string.IsNullOrEmpty(visualizationItemName)) throw new ArgumentNullException("visualizationItemName");

      // A new Guid per instance, so two elements built with the same names still have different
      // ids.
      id = Guid.NewGuid();
      this.owner = owner;
      ProviderName = providerName;
      // The owner turns the short name into the full name; VisualizationElementCollection uses
      // ItemName as its key, so this full name must be unique within one collection.
      ItemName = this.owner.MakeFullUiElementName(visualizationItemName);

      // The DataContext has no parent, and the helper takes ItemWraper as its item wrapper.
      InternalContext = new DataContextWrapperHelper(new DataContext(string.Format("Context: LorreNor.Uc.VisualizationElementContext[{0}]", visualizationItemName), null, false), ItemWraper);
      context = new DataContextRoWrapper(InternalContext,
        new DataContextRoWrapperOptions { CanAddItem = true });
      // Enabled and Visible start true and Order starts at 0; each item reports changes to
      // Changed.
      enabledItem = new ValidatableDataContextItem<bool>("Enabled", true, Changed);
      visibleItem = new ValidatableDataContextItem<bool>("Visible", true, Changed);
      orderItem = new ValidatableDataContextItem<Int32>("Order", 0, Changed);
      // Text and ToolTipText start as empty strings, and GuardIsNotNull makes setting them to null
      // fail with ArgumentNullException.
      textItem = new ValidatableDataContextItem<string>("Text", string.Empty, GuardIsNotNull, Changed);
      toolTipTextItem = new ValidatableDataContextItem<string>("ToolTipText", string.Empty, GuardIsNotNull, Changed);
      // Copies the owner's resource manager name at construction time and gets no change callback,
      // so changing it does not raise version through this item.
      resourceManagerNameItem = new ValidatableDataContextItem<string>("ResourceManagerName", owner.ResourceManagerName);

      // All six items are added through the helper, not the read-only wrapper.
      InternalContext.Add(resourceManagerNameItem);
      InternalContext.Add(toolTipTextItem);
      InternalContext.Add(textItem);
      InternalContext.Add(orderItem);
      InternalContext.Add(visibleItem);
      InternalContext.Add(enabledItem);

      // Runs after all six items are in place; a derived class's own constructor body has not run
      // yet when its override is called.
      Initialize();
    }

    /// <summary>
    /// Full-access helper for subclasses; the read-only wrapper sits over this same instance.
    /// </summary>
    protected Shared.DataContextHelper InternalContext { get; private set; }

    #region IDataContext Members

    string IDataContext.Name
    {
      get { return context.Name; }
    }

    bool IDataContext.HideParentContext
    {
      get { return context.HideParentContext; }
    }

    IDataContext IDataContext.ParentContext
    {
      get { return context.ParentContext; }
    }

    IDataContext IDataContext.CreateChildContext(string name)
    {
      return context.CreateChildContext(name);
    }

    IDataContext IDataContext.CreateChildContext(string name, bool hideParentContext)
    {
      return context.CreateChildContext(name, hideParentContext);
    }

    int IDataContext.Count
    {
      get { return context.Count; }
    }

    void IDataContext.Clear()
    {
      context.Clear();
    }

    bool IDataContext.IsReadOnly
    {
      get { return context.IsReadOnly; }
    }

    void IDataContext.Add(IDataContextItem item)
    {
      context.Add(item);
    }

    void IDataContext.AddRange(IEnumerable<IDataContextItem> items)
    {
      context.AddRange(items);
    }

    bool IDataContext.Remove(IDataContextItem item)
    {
      return context.Remove(item);
    }

    bool IDataContext.Remove(string name)
    {
      return context.Remove(name);
    }

    bool IDataContext.Contains(string name)
    {
      return context.Contains(name);
    }

    bool IDataContext.Contains(string name, bool localOnly)
    {
      return context.Contains(name, localOnly);
    }

    bool IDataContext.Contains(IDataContextItem item, bool localOnly)
    {
      return context.Contains(item, localOnly);
    }

    IDataContextItem IDataContext.GetItem(string name)
    {
      return context.GetItem(name);
    }

    IDataContextItem IDataContext.GetItem(string name, bool localOnly)
    {
      return context.GetItem(name, localOnly);
    }

    bool IDataContext.TryGetItem(string name, out IDataContextItem item)
    {
      return context.TryGetItem(name, out item);
    }

    bool IDataContext.TryGetItem(string name, bool localOnly, out IDataContextItem item)
    {
      return context.TryGetItem(name, localOnly, out item);
    }

    bool IDataContext.IsDisposed
    {
      get { return context.IsDisposed; }
    }

    IEnumerator<IDataContextItem> IEnumerable<IDataContextItem>.GetEnumerator()
    {
      return context.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return context.GetEnumerator();
    }
    #endregion

    protected virtual void Initialize()
    {
    }

    #region Properties (10) 

    public Guid Id
    {
      get
      {
        return id;
      }
    }

    /// <summary>
    /// Set only in the constructor from the owner's MakeFullUiElementName result.
    /// </summary>
    public string ItemName { get; private set; }

    public string ProviderName { get; private set; }

    public PresentationContext Owner
    {
      get
      {
        return owner;
      }
    }

    /// <summary>
    /// Each property below reads and writes one of the typed items built in the constructor, so
    /// validation and change callbacks attached to that item apply to it.
    /// </summary>
    public string ResourceManagerName
    {
      get
      {
        return resourceManagerNameItem.ContextItemValue;
      }
      set
      {
        resourceManagerNameItem.ContextItemValue = value;
      }
    }

    public string ToolTipText
    {
      get
      {
        return toolTipTextItem.ContextItemValue;
      }
      set
      {
        toolTipTextItem.ContextItemValue = value;
      }
    }

    public string Text
    {
      get
      {
        return textItem.ContextItemValue;
      }
      set
      {
        textItem.ContextItemValue = value;
      }
    }

    public Int32 Order
    {
      get
      {
        return orderItem.ContextItemValue;
      }
      set
      {
        orderItem.ContextItemValue = value;
      }
    }

    public bool Visible
    {
      get
      {
        return visibleItem.ContextItemValue;
      }
      set
      {
        visibleItem.ContextItemValue = value;
      }
    }

    public bool Enabled
    {
      get
      {
        return enabledItem.ContextItemValue;
      }
      set
      {
        enabledItem.ContextItemValue = value;
      }
    }
    #endregion Properties 

    #region Methods (4) 

    /// <summary>
    /// Wrapper function passed to the DataContextWrapperHelper in the constructor.
    /// </summary>
    private IDataContextItem ItemWraper(IDataContextItem input)
    {
      // The generic ChangableDataContextItem type is closed over the input's ItemType at run time,
      // so a string item becomes ChangableDataContextItem<string>; the constructor it calls must
      // take the input item and an Action<IDataContextItem>.
      return (IDataContextItem)Activator.CreateInstance(typeof(ChangableDataContextItem<>).MakeGenericType(input.ItemType),
        input,
        new Action<IDataContextItem>(Changed));
    }

    /// <summary>
    /// Used as the change callback both for the typed items and in ItemWraper.
    /// </summary>
    private void Changed(IDataContextItem item)
    {
      lock (this)
        version++;
    }

    /// <summary>
    /// Sets throwException rather than throwing directly; the exception carries the item's name as
    /// its parameter name.
    /// </summary>
    private static void GuardIsNotNull<TType>(ValidationData<TType> data)
    {
      if (null == data.newValue)
        data.throwException = new ArgumentNullException(data.currentItem.Name);
    }

    private void GuardIsNotNullAndEmpty(ValidationData<string> data)
    {
      if (string.IsNullOrEmpty(data.newValue))
        data.throwException = new ArgumentNullException(data.currentItem.Name);
    }

    #endregion Methods     
  }
}
