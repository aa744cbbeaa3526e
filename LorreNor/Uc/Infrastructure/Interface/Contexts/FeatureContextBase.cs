/*
 * Exposes a feature's data context to callers through a restricted wrapper, while subclasses keep
 * full access to the same items. The constructor builds a DataContext, wraps it in a
 * DataContextHelper for internal use, and layers a DataContextRoWrapper over that helper; every
 * explicit IDataContext member and both enumerators go through that wrapper. A read-only Id item
 * is stored in the context before the virtual Initialize hook runs, so overrides can already read
 * Id.
 */
using LorreNor.Shared;
using System;
using System.Collections.Generic;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
  [Serializable]
  public class FeatureContextBase : IDataContext, IEnumerable<IDataContextItem>
  {
    #region Fields (3)

    /// <summary>
    /// Outside view used by every explicit IDataContext member; its options allow adding items and
    /// changing item values.
    /// </summary>
    private DataContextRoWrapper context;
    /// <summary>
    /// Full-access helper over the same items; subclasses reach it through InternalContext.
    /// </summary>
    private DataContextHelper internalContext;
    /// <summary>
    /// Kept as the TypedReadOnly view, so its value cannot be changed through this reference.
    /// </summary>
    private ITypedDataContextItem<Guid> idItem;
    #endregion Fields

    public FeatureContextBase(Guid id)
      : this(id, null)
    {
    }

    public FeatureContextBase(Guid id, IDataContext parentContext)
    {
      // An empty Guid is rejected here, so Id is never Guid.Empty.
      if (id == Guid.Empty) throw new ArgumentNullException("id");

      // The name combines the runtime type, the id in "P" (parenthesized) format and the parent's
      // name, or "NoParent" when there is no parent.
      internalContext = new DataContextHelper(
        new DataContext(string.Format("Context: {0}.{1}[{2}]", GetType().FullName, id.ToString("P"), parentContext == null ? "NoParent" : parentContext.Name),
          parentContext,
          true));

      context = new DataContextRoWrapper(internalContext,
        new DataContextRoWrapperOptions
        {
          CanAddItem = true,
          CanChangeItemValue = true
        });
      
      idItem = new TypedDataContextItem<Guid>("Id", id).TypedReadOnly;

      // Added through the helper rather than the wrapper, so the wrapper's restrictions do not
      // apply to this item.
      internalContext.Add(idItem);

      // Initialize runs last, after the Id item exists; a derived class's own constructor body has
      // not run yet when its override is called.
      Initialize();
    }

    protected virtual void Initialize()
    {
    }

    protected DataContextHelper InternalContext
    {
      get { return internalContext; }
    }    

    public Guid Id { get { return idItem.ContextItemValue; } }

   /// <summary>
   /// Reads the helper's name, while the explicit IDataContext.Name reads the wrapper.
   /// </summary>
   public string Name {
     get {
       return internalContext.Name;
     }
   }

   string IDataContext.Name {
     get {
       return context.Name;
     }
   }

   bool IDataContext.HideParentContext {
     get {
       return context.HideParentContext;
     }
   }

   IDataContext IDataContext.ParentContext {
     get {
       return context.ParentContext;
     }
   }

   IDataContext IDataContext.CreateChildContext(string name) {
     return context.CreateChildContext(name);
   }

   IDataContext IDataContext.CreateChildContext(string name, bool hideParentContext) {
     return context.CreateChildContext(name, hideParentContext);
   }

   int IDataContext.Count {
     get {
       return context.Count;
     }
   }

   void IDataContext.Clear() {
     context.Clear();
   }

   bool IDataContext.IsReadOnly {
     get {
       return context.IsReadOnly;
     }
   }

   void IDataContext.Add(IDataContextItem item) {
     context.Add(item);
   }

   void IDataContext.AddRange(IEnumerable<IDataContextItem> items) {
     context.AddRange(items);
   }

   bool IDataContext.Remove(IDataContextItem item) {
     return context.Remove(item);
   }

   bool IDataContext.Remove(string name) {
     return context.Remove(name);
   }

   bool IDataContext.Contains(string name) {
     return context.Contains(name);
   }

   bool IDataContext.Contains(string name, bool localOnly) {
     return context.Contains(name, localOnly);
   }

   bool IDataContext.Contains(IDataContextItem item, bool localOnly) {
     return context.Contains(item, localOnly);
   }

   IDataContextItem IDataContext.GetItem(string name) {
     return context.GetItem(name);
   }

   IDataContextItem IDataContext.GetItem(string name, bool localOnly) {
     return context.GetItem(name, localOnly);
   }

   bool IDataContext.TryGetItem(string name, out IDataContextItem item) {
     return context.TryGetItem(name, out item);
   }

   bool IDataContext.TryGetItem(string name, bool localOnly, out IDataContextItem item) {
     return context.TryGetItem(name, localOnly, out item);
   }

   bool IDataContext.IsDisposed {
     get {
       return context.IsDisposed;
     }
   }

   IEnumerator<IDataContextItem> IEnumerable<IDataContextItem>.GetEnumerator() {
     return context.GetEnumerator();
   }

   System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
     return context.GetEnumerator();
   }

   
  }
}
