/*
 * Keeps one work item's objects of a single item type in a shared read-write locator, under keys
 * made of typeof(TItem) and an id. New objects are built up by the builder and handed to the
 * lifetime container. Build is the one path for every Add, AddNew and indexer creation, and Remove
 * undoes it. Remove tears an object down only when no other locator entry still refers to it.
 * Reads go through TryGetLocal and LocalItems, which apply the optional filter. Get, Contains and
 * FindByType can continue into the parent collection in SearchMode.Up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Practices.CompositeUI.Properties;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI.Collections
{
    /// <summary>
    /// A collection of objects of a work item, kept by id in the work item's locator under the key
    /// (typeof(TItem), id). Objects added for the first time are built up (injected) and owned by
    /// the lifetime container; removing one tears it down. Collections over the same locator and
    /// item type share their contents, the filter deciding what each one shows.
    /// </summary>
    public class ManagedObjectCollection<TItem> : IEnumerable<KeyValuePair<string, TItem>>
    {
        /// <summary>
        /// Creates the missing item the indexer asks for.
        /// </summary>
        public delegate TItem IndexerCreationDelegate(Type t, string id);

        /// <summary>
        /// Takes ownership of added objects; Remove checks it before tearing an object down.
        /// </summary>
        private readonly ILifetimeContainer container;
        private readonly IReadWriteLocator locator;
        private readonly IBuilder<BuilderStage> builder;
        /// <summary>
        /// This is the default mode for Get and the indexer. It is also the only thing that decides
        /// whether FindByType includes the parent's results.
        /// </summary>
        private readonly SearchMode searchMode;
        private readonly IndexerCreationDelegate indexerCreationDelegate;
        /// <summary>
        /// A null filter admits everything. The filter is applied when adding, where a rejection
        /// throws, and again when reading, so several collections over one locator can each show a
        /// different subset.
        /// </summary>
        private readonly Predicate<TItem> filter;
        /// <summary>
        /// Only Up-mode lookups follow this link; a null value ends the chain.
        /// </summary>
        private readonly ManagedObjectCollection<TItem> parentCollection;
        /// <summary>
        /// Each collection has its own lock object, so two collections over the same locator do not
        /// block each other.
        /// </summary>
        private readonly object syncObject = new object();

        public ManagedObjectCollection(ILifetimeContainer container, IReadWriteLocator locator, IBuilder<BuilderStage> builder,
                                       SearchMode searchMode, IndexerCreationDelegate indexerCreationDelegate, Predicate<TItem> filter)
            : this(container, locator, builder, searchMode, indexerCreationDelegate, filter, null)
        {
        }

        public ManagedObjectCollection(ILifetimeContainer container, IReadWriteLocator locator, IBuilder<BuilderStage> builder,
                                       SearchMode searchMode, IndexerCreationDelegate indexerCreationDelegate, Predicate<TItem> filter,
                                       ManagedObjectCollection<TItem> parentCollection)
        {
            this.container = container;
            this.locator = locator;
            this.builder = builder;
            this.searchMode = searchMode;
            this.indexerCreationDelegate = indexerCreationDelegate;
            this.filter = filter;
            this.parentCollection = parentCollection;
        }

        public event EventHandler<DataEventArgs<TItem>> Added;
        public event EventHandler<DataEventArgs<TItem>> Removed;

        public object SyncObject
        {
            get { return syncObject; }
        }

        public SearchMode SearchMode
        {
            get { return searchMode; }
        }

        public IndexerCreationDelegate IndexerCreationDelegateInstance
        {
            get { return indexerCreationDelegate; }
        }

        /// <summary>
        /// The work item whose locator holds this collection.
        /// </summary>
        public WorkItem WorkItem
        {
            // The search is local, so a work item registered only in a parent locator is not
            // returned.
            get { return locator.Get<WorkItem>(new DependencyResolutionLocatorKey(typeof(WorkItem), null), SearchMode.Local); }
        }

        protected ManagedObjectCollection<TItem> ParentCollection
        {
            get { return parentCollection; }
        }

        public int Count
        {
            // Only local items that pass the filter are counted; parent items never count,
            // whatever the search mode.
            get { return LocalItems(true).Count; }
        }

        /// <summary>
        /// The item with the id, searched as <see cref="SearchMode"/> says; a missing one is made by
        /// the creation delegate when there is one, otherwise null is returned.
        /// </summary>
        public virtual TItem this[string id]
        {
            get
            {
                lock (syncObject)
                {
                    TItem item = Get(id);
                    // Contains is called with the filter off and in the collection's own search
                    // mode. So if the id is taken by an item that a filter hides, either here or
                    // in a parent in Up mode, the indexer returns null instead of creating a
                    // second item under that id.
                    if (item == null && indexerCreationDelegate != null && !Contains(id, searchMode, false))
                    {
                        item = indexerCreationDelegate(typeof(TItem), id);
                        // The created item goes through Add and then Build, so it is built up,
                        // filtered and raises Added like any other item.
                        Add(item, id);
                    }
                    return item;
                }
            }
        }

        public void Add(TItem item)
        {
            // A null id makes Build generate a GUID string as the id.
            Add(item, null);
        }

        public void Add(TItem item, string id)
        {
            Guard.ArgumentNotNull(item, "item");
            // The builder builds the item's runtime type, not TItem.
            Build(item.GetType(), id, item);
        }

        public TTypeToBuild AddNew<TTypeToBuild>()
        {
            return AddNew<TTypeToBuild>(null);
        }

        public TTypeToBuild AddNew<TTypeToBuild>(string id)
        {
            // The cast through object lets TTypeToBuild be unrelated to TItem at compile time; a
            // mismatch only fails at run time.
            return (TTypeToBuild)(object)Build(typeof(TTypeToBuild), id, null);
        }

        public TItem AddNew(Type typeToBuild)
        {
            return AddNew(typeToBuild, null);
        }

        public TItem AddNew(Type typeToBuild, string id)
        {
            Guard.ArgumentNotNull(typeToBuild, "typeToBuild");
            return Build(typeToBuild, id, null);
        }

        public bool Contains(string id)
        {
            // Unlike Get, which uses the collection's own search mode, Contains defaults to a
            // local search with the filter applied.
            return Contains(id, SearchMode.Local, true);
        }

        public bool Contains(string id, SearchMode mode)
        {
            return Contains(id, mode, true);
        }

        /// <summary>
        /// Whether an item with the id is held here (and, in <see cref="SearchMode.Up"/> mode, in
        /// the parent collections). With <paramref name="applyFilter"/> false, items this
        /// collection's filter hides count too.
        /// </summary>
        public bool Contains(string id, SearchMode mode, bool applyFilter)
        {
            object value;
            // The parent is asked only after a local miss and only in Up mode. The same
            // applyFilter flag is passed up, so each level applies its own filter.
            return TryGetLocal(id, applyFilter, out value) ||
                   (mode == SearchMode.Up && parentCollection != null && parentCollection.Contains(id, SearchMode.Up, applyFilter));
        }

        public bool ContainsObject(TItem item)
        {
            // Objects are matched by reference among the filtered local items, so an equal but
            // distinct object is not found. Parent collections are never searched.
            foreach (KeyValuePair<string, TItem> pair in LocalItems(true))
                if (ReferenceEquals(pair.Value, item))
                    return true;
            return false;
        }

        public TItem Get(string id)
        {
            return Get(id, searchMode, true);
        }

        public TItem Get(string id, SearchMode mode)
        {
            return Get(id, mode, true);
        }

        public TItem Get(string id, SearchMode mode, bool applyFilter)
        {
            Guard.ArgumentNotNull(id, "id");
            object value;
            if (TryGetLocal(id, applyFilter, out value))
                return value is TItem ? (TItem)value : default(TItem);
            if (mode == SearchMode.Up && parentCollection != null)
                return parentCollection.Get(id, SearchMode.Up, applyFilter);
            return default(TItem);
        }

        public TTypeToGet Get<TTypeToGet>(string id)
            where TTypeToGet : TItem
        {
            // If the stored item is not a TTypeToGet, this cast throws.
            return (TTypeToGet)Get(id);
        }

        public ICollection<TSearchType> FindByType<TSearchType>()
        {
            List<TSearchType> result = new List<TSearchType>();
            // Only instances of TSearchType get through the type check, so each cast here matches
            // the item's type.
            foreach (TItem item in FindByType(typeof(TSearchType)))
                result.Add((TSearchType)(object)item);
            return result;
        }

        public ICollection<TItem> FindByType(Type searchType)
        {
            Guard.ArgumentNotNull(searchType, "searchType");
            List<TItem> result = new List<TItem>();
            foreach (KeyValuePair<string, TItem> pair in LocalItems(true))
                if (searchType.IsInstanceOfType(pair.Value))
                    result.Add(pair.Value);
            // There is no mode parameter; the collection's own mode decides. In Up mode the
            // parent's results come after the local ones, so an object held at both levels appears
            // twice.
            if (searchMode == SearchMode.Up && parentCollection != null)
                result.AddRange(parentCollection.FindByType(searchType));
            return result;
        }

        public void Remove(TItem item)
        {
            Guard.ArgumentNotNull(item, "item");
            bool removed = false;
            lock (syncObject)
            {
                List<string> ids = new List<string>();
                // Every id under which this collection's key type maps to the item is removed, not
                // just one, and the filter is not consulted. An item this collection hides is
                // therefore removed as well.
                foreach (KeyValuePair<object, object> pair in locator)
                {
                    DependencyResolutionLocatorKey key = pair.Key as DependencyResolutionLocatorKey;
                    if (key != null && key.Type == typeof(TItem) && ReferenceEquals(pair.Value, item))
                    {
                        locator.Remove(key);
                        ids.Add(key.ID);
                        removed = true;
                    }
                }
                // The builder keeps a new object also under its own type and the same id; that
                // entry goes with it.
                foreach (KeyValuePair<object, object> pair in locator)
                {
                    DependencyResolutionLocatorKey key = pair.Key as DependencyResolutionLocatorKey;
                    if (key != null && ReferenceEquals(pair.Value, item) && ids.Contains(key.ID))
                        locator.Remove(key);
                }
            }
            // Nothing was stored under this collection's key type, so there is no tear-down and no
            // Removed event.
            if (!removed)
                return;
            // An object still held under some other key, or one the container never owned, is not
            // torn down; only this collection's entries were dropped.
            if (container.Contains(item) && !IsReferencedElsewhere(item))
            {
                // Tear-down runs the builder's strategies on the item before the container
                // releases it. CommandStrategy, when it is among them, removes the item's command
                // handlers at this point.
                builder.TearDown(locator, item);
                container.Remove(item);
            }
            OnRemoved(item);
        }

        public void Clear()
        {
            // LocalItems builds a separate list, so Remove's changes to the locator do not disturb
            // this loop. Items the filter hides are left in place.
            foreach (KeyValuePair<string, TItem> pair in LocalItems(true))
                Remove(pair.Value);
        }

        /// <summary>
        /// Called with an object about to be added, before the filter is asked about it.
        /// </summary>
        protected virtual void OnAdding(TItem item)
        {
        }

        protected virtual void OnAdded(TItem item)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            EventHandler<DataEventArgs<TItem>> handler = Added;
            if (handler != null)
                handler(this, new DataEventArgs<TItem>(item));
        }

        protected virtual void OnRemoved(TItem item)
        {
            EventHandler<DataEventArgs<TItem>> handler = Removed;
            if (handler != null)
                handler(this, new DataEventArgs<TItem>(item));
        }

        private TItem Build(Type typeToBuild, string id, object item)
        {
            // Items added without an id get a fresh GUID string, so they do not clash with one
            // another, but they can only be found by enumerating.
            if (id == null)
                id = Guid.NewGuid().ToString();
            DependencyResolutionLocatorKey key = new DependencyResolutionLocatorKey(typeof(TItem), id);
            lock (syncObject)
            {
                // The duplicate check is local only, so a child may reuse an id that its parent
                // holds. It also ignores the filter, so a hidden item still blocks its id.
                if (locator.Contains(key, SearchMode.Local))
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.DuplicateKey, id), "id");

                WorkItem owner = WorkItem;
                // A work item requested by type alone is created here, so that the next branch
                // initializes it as a child of the owner rather than handing it to the builder.
                if (item == null && typeof(WorkItem).IsAssignableFrom(typeToBuild))
                    item = Activator.CreateInstance(typeToBuild);

                WorkItem childWorkItem = item as WorkItem;
                if (childWorkItem != null && !ReferenceEquals(childWorkItem, owner) && !childWorkItem.IsInitialized)
                {
                    // A work item is built in its own locator, as a child of the owner.
                    childWorkItem.InitializeAsChild(owner, id);
                }
                else if (item == null || !container.Contains(item))
                {
                    // An object the container already owns is not built up a second time; a new
                    // object, or one not yet owned, is built up in this locator under the id.
                    item = builder.BuildUp(locator, typeToBuild, id, item);
                }

                // OnAdding runs before the filter is asked, so a subclass can record the object in
                // state that the filter reads, as SmartPartCollection does. If the filter rejects
                // the object, it has already been built up but is added neither to the locator
                // under this key nor to the container.
                OnAdding((TItem)item);
                if (filter != null && !filter((TItem)item))
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        "The object of type {0} does not belong in this collection.", item.GetType()), "item");

                // Lookups read this locator entry. The container becomes the owner that Remove
                // later checks.
                locator.Add(key, item);
                container.Add(item);
            }
            // Added is raised after Build's own lock block has ended.
            OnAdded((TItem)item);
            return (TItem)item;
        }

        private bool TryGetLocal(string id, bool applyFilter, out object value)
        {
            value = null;
            // A null id counts as absent, so Contains and the indexer's check never throw on it.
            if (id == null)
                return false;
            DependencyResolutionLocatorKey key = new DependencyResolutionLocatorKey(typeof(TItem), id);
            if (!locator.Contains(key, SearchMode.Local))
                return false;
            value = locator.Get(key, SearchMode.Local);
            // A value of another type stored under this key counts as absent.
            if (!(value is TItem))
                return false;
            // When applyFilter is true, an item the filter rejects also counts as absent.
            return !applyFilter || filter == null || filter((TItem)value);
        }

        private bool IsReferencedElsewhere(object item)
        {
            // This runs after Remove has dropped this collection's entries for the item, so any
            // entry left under any key means another holder still refers to it.
            foreach (KeyValuePair<object, object> pair in locator)
                if (ReferenceEquals(pair.Value, item))
                    return true;
            return false;
        }

        private List<KeyValuePair<string, TItem>> LocalItems(bool applyFilter)
        {
            List<KeyValuePair<string, TItem>> result = new List<KeyValuePair<string, TItem>>();
            foreach (KeyValuePair<object, object> pair in locator)
            {
                DependencyResolutionLocatorKey key = pair.Key as DependencyResolutionLocatorKey;
                // Entries with other key types, keys without an id, and values of the wrong type
                // are skipped.
                if (key == null || key.Type != typeof(TItem) || key.ID == null || !(pair.Value is TItem))
                    continue;
                TItem value = (TItem)pair.Value;
                if (applyFilter && filter != null && !filter(value))
                    continue;
                result.Add(new KeyValuePair<string, TItem>(key.ID, value));
            }
            return result;
        }

        public IEnumerator<KeyValuePair<string, TItem>> GetEnumerator()
        {
            // The enumeration runs over a separate list, so changing the collection during a
            // foreach does not affect it.
            return LocalItems(true).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
