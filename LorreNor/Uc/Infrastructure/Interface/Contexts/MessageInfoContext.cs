/*
 * Holds the settings for a user message as named items in a data context, so the message can be
 * passed anywhere an IDataContext is expected. Every constructor chains to the parent-context
 * constructor, which builds the DataContext, its DataContextHelper and a read-only wrapper, and
 * sets SaveToUcEventLog to true. Each typed property reads and writes the item that the helper's
 * Acquire returns for a fixed name, so the name string, not the property, is the storage key.
 * Outside callers using the IDataContext interface go through the wrapper, while the properties go
 * through the helper.
 */
using LorreNor.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
  public class MessageInfoContext : IDataContext, IEnumerable<IDataContextItem>
  {
    #region Constructors (4)

    /// <summary>
    /// Passes a null parent, so the context has no parent.
    /// </summary>
    public MessageInfoContext()
      : this(null)
    {}

    /// <summary>
    /// Caption and Message are set after the chained constructor, so the SaveToUcEventLog default
    /// is already stored.
    /// </summary>
    public MessageInfoContext(string caption, string message)
      : this(null)
    {
      Caption = caption;
      Message = message;
    }

    /// <summary>
    /// Same as the caption and message constructor, plus an explicit category.
    /// </summary>
    public MessageInfoContext(string caption, string message, MessageCategory category)
      : this(null)
    {
      Caption = caption;
      Message = message;
      Category = category;
    }

    /// <summary>
    /// The only constructor that builds the fields; every other constructor ends up here.
    /// </summary>
    public MessageInfoContext(IDataContext parentContext)
    {
      // The context name is fixed, so it does not tell instances apart.
      context = new DataContextHelper(new DataContext("Context: LorreNor.Uc.MessageInfoContext", parentContext, true));
      // Unlike the feature context, only CanAddItem is set in these options.
      internalContext = new DataContextRoWrapper(context, new DataContextRoWrapperOptions { CanAddItem = true });
      // Stored through Acquire like every other setting, so it shows up as a "SaveToUcEventLog"
      // item in the context.
      SaveToUcEventLog = true;
    }

    #endregion Constructors 

    #region Fields (2)

    /// <summary>
    /// Wrapper used by every explicit IDataContext member and by enumeration.
    /// </summary>
    private readonly DataContextRoWrapper internalContext;
    /// <summary>
    /// Helper used by the typed properties; here the names are the reverse of those in
    /// FeatureContextBase, where context is the wrapper.
    /// </summary>
    private readonly DataContextHelper context;

    #endregion Fields

    #region Properties (23)
    /// <summary>
    /// Each property below follows one pattern: the getter and setter both call Acquire with the
    /// same name and type, so changing either argument in only one accessor makes the two accessors
    /// use different items.
    /// </summary>
    public Guid SmartPartId
    {
      get
      {
        return context.Acquire<Guid>("SmartPartId").ContextItemValue;
      }
      set
      {
        context.Acquire<Guid>("SmartPartId").ContextItemValue = value;
      }
    }

    public string Caption
    {
      get
      {
        return context.Acquire<string>("Caption").ContextItemValue;
      }
      set
      {
        context.Acquire<string>("Caption").ContextItemValue = value;
      }
    }

    public string Message
    {
      get
      {
        return context.Acquire<string>("Message").ContextItemValue;
      }
      set
      {
        context.Acquire<string>("Message").ContextItemValue = value;
      }
    }

    public MessageCategory Category
    {
      get
      {
        return context.Acquire<MessageCategory>("Category").ContextItemValue;
      }
      set
      {
        context.Acquire<MessageCategory>("Category").ContextItemValue = value;
      }
    }

    public MessageDisplayMode DisplayMode
    {
      get
      {
        return context.Acquire<MessageDisplayMode>("DisplayMode").ContextItemValue;
      }
      set
      {
        context.Acquire<MessageDisplayMode>("DisplayMode").ContextItemValue = value;
      }
    }

    public MessageBoxIcon MessageBoxIcon
    {
      get
      {
        return context.Acquire<MessageBoxIcon>("MessageBoxIcon").ContextItemValue;
      }
      set
      {
        context.Acquire<MessageBoxIcon>("MessageBoxIcon").ContextItemValue = value;
      }
    }

    public bool SaveToUcEventLog
    {
      get
      {
        return context.Acquire<bool>("SaveToUcEventLog").ContextItemValue;
      }
      set
      {
        context.Acquire<bool>("SaveToUcEventLog").ContextItemValue = value;
      }
    }

    public bool SaveToClientLog
    {
      get
      {
        return context.Acquire<bool>("SaveToClientLog").ContextItemValue;
      }
      set
      {
        context.Acquire<bool>("SaveToClientLog").ContextItemValue = value;
      }
    }

    public bool SaveToServerLog
    {
      get
      {
        return context.Acquire<bool>("SaveToServerLog").ContextItemValue;
      }
      set
      {
        context.Acquire<bool>("SaveToServerLog").ContextItemValue = value;
      }
    }

    /// <summary>
    /// Stored as a TimeSpan item named "AutoCloseDelay".
    /// </summary>
    public TimeSpan AutoCloseDelay
    {
      get
      {
        return context.Acquire<TimeSpan>("AutoCloseDelay").ContextItemValue;
      }
      set
      {
        context.Acquire<TimeSpan>("AutoCloseDelay").ContextItemValue = value;
      }
    }

    public MessageBoxButtons Buttons
    {
      get
      {
        return context.Acquire<MessageBoxButtons>("Buttons").ContextItemValue;
      }
      set
      {
        context.Acquire<MessageBoxButtons>("Buttons").ContextItemValue = value;
      }
    }

    public MessageBoxDefaultButton DefaultButton
    {
      get
      {
        return context.Acquire<MessageBoxDefaultButton>("DefaultButton").ContextItemValue;
      }
      set
      {
        context.Acquire<MessageBoxDefaultButton>("DefaultButton").ContextItemValue = value;
      }
    }

    public bool ParentlessForm
    {
      get
      {
        return context.Acquire<bool>("ParentlessForm").ContextItemValue;
      }
      set
      {
        context.Acquire<bool>("ParentlessForm").ContextItemValue = value;
      }
    }

    /// <summary>
    /// Holds a reference to a WinForms button control inside the context, not a copy of its state.
    /// </summary>
    public IButtonControl AcceptButton
    {
      get
      {
        return context.Acquire<IButtonControl>("AcceptButton").ContextItemValue;
      }
      set
      {
        context.Acquire<IButtonControl>("AcceptButton").ContextItemValue = value;
      }
    }

    public IButtonControl CancelButton
    {
      get
      {
        return context.Acquire<IButtonControl>("CancelButton").ContextItemValue;
      }
      set
      {
        context.Acquire<IButtonControl>("CancelButton").ContextItemValue = value;
      }
    }

    public FormBorderStyle FormBorderStyle
    {
      get
      {
        return context.Acquire<FormBorderStyle>("FormBorderStyle").ContextItemValue;
      }
      set
      {
        context.Acquire<FormBorderStyle>("FormBorderStyle").ContextItemValue = value;
      }
    }

    public FormWindowState FormWindowState
    {
      get
      {
        return context.Acquire<FormWindowState>("FormWindowState").ContextItemValue;
      }
      set
      {
        context.Acquire<FormWindowState>("FormWindowState").ContextItemValue = value;
      }
    }

    public FormStartPosition FormStartPosition
    {
      get
      {
        return context.Acquire<FormStartPosition>("FormStartPosition").ContextItemValue;
      }
      set
      {
        context.Acquire<FormStartPosition>("FormStartPosition").ContextItemValue = value;
      }
    }

    public bool ShowInTaskBar
    {
      get
      {
        return context.Acquire<bool>("ShowInTaskBar").ContextItemValue;
      }
      set
      {
        context.Acquire<bool>("ShowInTaskBar").ContextItemValue = value;
      }
    }

    public System.Drawing.Image Image
    {
      get
      {
        return context.Acquire<System.Drawing.Image>("Image").ContextItemValue;
      }
      set
      {
        context.Acquire<System.Drawing.Image>("Image").ContextItemValue = value;
      }
    }

    /// <summary>
    /// Typed as object, so the item accepts any value.
    /// </summary>
    public object Sound
    {
      get
      {
        return context.Acquire<object>("Sound").ContextItemValue;
      }
      set
      {
        context.Acquire<object>("Sound").ContextItemValue = value;
      }
    }

    /// <summary>
    /// Together with AcceptableDialogResults, this value decides the result of Success.
    /// </summary>
    public DialogResult DialogResult
    {
      get
      {
        return context.Acquire<DialogResult>("DialogResult").ContextItemValue;
      }
      set
      {
        context.Acquire<DialogResult>("DialogResult").ContextItemValue = value;
      }
    }

    /// <summary>
    /// Has no setter; callers change the collection this getter returns.
    /// </summary>
    public Collection<DialogResult> AcceptableDialogResults
    {
      get
      {
        var item = context.Acquire<Collection<DialogResult>>("AcceptableDialogResults");
        // When the stored value is null, an empty collection is created and written back, so later
        // reads return that same instance.
        item.ContextItemValue = item.ContextItemValue ?? new Collection<DialogResult>();

        return item.ContextItemValue;
      }
    }
    #endregion Properties 

    #region Methods (1)

    /// <summary>
    /// Example: with AcceptableDialogResults holding OK and Yes, a DialogResult of Yes gives true
    /// and Cancel gives false; with an empty collection the result is always false.
    /// </summary>
    public bool Success()
    {
      return AcceptableDialogResults.Contains(DialogResult);
    }

    #endregion Methods

    #region IDataContext Members

    /// <summary>
    /// These explicit members pass straight through to the wrapper, so its options decide what
    /// outside callers may do.
    /// </summary>
    string IDataContext.Name
    {
      get { return internalContext.Name; }
    }

    bool IDataContext.HideParentContext
    {
      get { return internalContext.HideParentContext; }
    }

    IDataContext IDataContext.ParentContext
    {
      get { return internalContext.ParentContext; }
    }

    IDataContext IDataContext.CreateChildContext(string name)
    {
      return internalContext.CreateChildContext(name);
    }

    IDataContext IDataContext.CreateChildContext(string name, bool hideParentContext)
    {
      return internalContext.CreateChildContext(name, hideParentContext);
    }

    int IDataContext.Count
    {
      get { return internalContext.Count; }
    }

    void IDataContext.Clear()
    {
      internalContext.Clear();
    }

    bool IDataContext.IsReadOnly
    {
      get { return internalContext.IsReadOnly; }
    }

    /// <summary>
    /// Items added here land in the same context the typed properties use, so an added item named
    /// like a property, such as "Caption", shares its key.
    /// </summary>
    void IDataContext.Add(IDataContextItem item)
    {
      internalContext.Add(item);
    }

    void IDataContext.AddRange(IEnumerable<IDataContextItem> items)
    {
      internalContext.AddRange(items);
    }

    bool IDataContext.Remove(IDataContextItem item)
    {
      return internalContext.Remove(item);
    }

    bool IDataContext.Remove(string name)
    {
      return internalContext.Remove(name);
    }

    bool IDataContext.Contains(string name)
    {
      return internalContext.Contains(name);
    }

    bool IDataContext.Contains(string name, bool localOnly)
    {
      return internalContext.Contains(name, localOnly);
    }

    bool IDataContext.Contains(IDataContextItem item, bool localOnly)
    {
      return internalContext.Contains(item, localOnly);
    }

    IDataContextItem IDataContext.GetItem(string name)
    {
      return internalContext.GetItem(name);
    }

    IDataContextItem IDataContext.GetItem(string name, bool localOnly)
    {
      return internalContext.GetItem(name, localOnly);
    }

    bool IDataContext.TryGetItem(string name, out IDataContextItem item)
    {
      return internalContext.TryGetItem(name, out item);
    }

    bool IDataContext.TryGetItem(string name, bool localOnly, out IDataContextItem item)
    {
      return internalContext.TryGetItem(name, localOnly, out item);
    }

    bool IDataContext.IsDisposed
    {
      get { return internalContext.IsDisposed; }
    }

    /// <summary>
    /// Both enumerators list the wrapper's items, including each one created by a property access.
    /// </summary>
    IEnumerator<IDataContextItem> IEnumerable<IDataContextItem>.GetEnumerator()
    {
      return internalContext.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return internalContext.GetEnumerator();
    }
    #endregion
  }
}
