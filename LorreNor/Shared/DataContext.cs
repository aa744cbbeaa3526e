/*
 * Keeps named items in a per-context dictionary and links contexts into a tree. A lookup that
 * misses locally moves up through the parents until it reaches a shared NullContext root, which
 * answers every lookup with a miss. Children made by CreateChildContext keep a reference to their
 * parent, and a child's entry hides any same-named entry above it. Dispose sets the dictionary to
 * null, which is all IsDisposed reads, and from then on most members throw
 * InvalidOperationException, including child lookups that climb into the disposed context.
 * AddRange adds its items as one unit and undoes its own additions if any item fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace LorreNor.Shared
{
    /// <summary>
    /// Представляет полиморфно-именованный контейнер. См. <see cref="IDataContext"/>
    /// </summary>
    [Serializable]
    [DebuggerDisplay("DataContext: {this.Name} Count = {Count}")]
    [DebuggerTypeProxy(typeof(DataContextDebugView))]
    public sealed class DataContext
        : IDataContext //Кастомные пользовательские контейнеры
        , IEnumerable<IDataContextItem>
        , IDisposable //Принудительный вызов деструктора вместо передачи его вызова сборщику мусора
    {
        /// <summary>
        /// Builds the text for every InvalidOperationException raised after Dispose, filling a
        /// resource with the runtime type name and this context's name.
        /// </summary>
        private string DataContextIsDisposedMessage()
        {
            return string.Format(Properties.Resources.DC_DataContextIsDisposed, GetType().Name, name);
        }

        /// <summary>
        /// Внутренний класс, содержащий данные и их описание
        /// </summary>
        [Serializable]
        [DebuggerDisplay(@"{this.Item.Value}[{{this.Item.GetType()}}]")]
        internal struct DataContextItemContainer : IDisposable
        {
            /// <summary>
            /// Throwing on null here is what sends a null element of AddRange into its catch block.
            /// </summary>
            public DataContextItemContainer(IDataContextItem item)
            {
                if (item == null) throw new ArgumentNullException(nameof(item));
                this.item = item;
            }

            private IDataContextItem item;

            public IDataContextItem Item => item;

            /// <summary>
            /// Clears the reference held by this struct value; the wrapped item itself is not
            /// disposed.
            /// </summary>
            public void Dispose()
            {
                item = null;
            }
        }

        /// <summary>
        /// Внутренний класс, описывающий "пустой" <see cref="DataContext"/>
        /// <para>
        /// В паттерне "Null Object" является тем самым "Null Object", к которому в процессе реализации
        /// разработчику необходимо "свести" критичные ссылки.
        /// </para>
        /// <para>
        /// По умолчанию все критичные ссылки должны ссылаться на объект этого класса <see cref="NullContext.NullContextInstance"/>
        /// </para>
        /// </summary>
        [Serializable]
        private sealed class NullContext
            : IDataContext //Гарантия, что объект класса NullContext может использоваться вместо любого IDataContext
            , IEnumerable<IDataContextItem>
        {
            private NullContext()
            {
                // этот класс можно создать только из публичного статического поля
            }

            /// <summary>
            /// Members that describe or change a context throw NotSupportedException. DataContext's
            /// own code forwards only Contains and TryGetItem to this object, and ParentContext
            /// returns null instead of exposing it.
            /// </summary>
            public string Name
            {
                get { throw new NotSupportedException(); }
            }

            public bool HideParentContext
            {
                get { throw new NotSupportedException(); }
            }

            public IDataContext ParentContext
            {
                get { throw new NotSupportedException(); }
            }

            public IDataContext CreateChildContext(string name)
            {
                throw new NotSupportedException();
            }

            public IDataContext CreateChildContext(string name, bool hideParentContext)
            {
                throw new NotSupportedException();
            }

            public void Clear()
            {
                throw new NotSupportedException();
            }

            public bool Remove(string name)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Lookups answer false instead of throwing, so a search that climbs past the topmost
            /// real context ends here as a miss.
            /// </summary>
            public bool Contains(string name)
            {
                return false;
            }

            public bool Contains(string name, bool localOnly)
            {
                return false;
            }

            public bool Contains(IDataContextItem item, bool localOnly)
            {
                return false;
            }

            public IDataContextItem GetItem(string name)
            {
                throw new NotSupportedException();
            }

            public IDataContextItem GetItem(string name, bool localOnly)
            {
                throw new NotSupportedException();
            }

            public bool TryGetItem(string name, out IDataContextItem item)
            {
                // Setting item to null means a caller forwarding its own out parameter sees null
                // on a miss.
                item = null;
                return false;
            }

            public bool TryGetItem(string name, bool localOnly, out IDataContextItem item)
            {
                item = null;
                return false;
            }

            public bool IsDisposed
            {
                get { throw new NotSupportedException(); }
            }

            public void Add(IDataContextItem item)
            {
                throw new NotSupportedException();
            }

            public void AddRange(IEnumerable<IDataContextItem> items)
            {
                throw new NotSupportedException();
            }

            public int Count
            {
                get { throw new NotSupportedException(); }
            }

            public bool IsReadOnly
            {
                get { throw new NotSupportedException(); }
            }

            public bool Remove(IDataContextItem item)
            {
                throw new NotSupportedException();
            }

            public IEnumerator<IDataContextItem> GetEnumerator()
            {
                throw new NotSupportedException();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// The private constructor leaves this as the only instance, so DataContext can
            /// recognise the root by a type test.
            /// </summary>
            public static readonly NullContext NullContextInstance = new NullContext();
        }

        private readonly string name;
        /// <summary>
        /// Never null, because the constructors replace a missing parent with NullContextInstance,
        /// so lookups forward without a null check.
        /// </summary>
        private readonly IDataContext parentContext;
        /// <summary>
        /// Changes only what ParentContext returns; Contains and TryGetItem still search the parent
        /// through the field above.
        /// </summary>
        private readonly bool hideParentContext;
        /// <summary>
        /// Holds only this context's own items, keyed by item name with the default ordinal,
        /// case-sensitive string comparison. Null marks the context as disposed.
        /// </summary>
        private Dictionary<string, DataContextItemContainer> dataDictionary;

        /// <summary>
        /// <para>
        /// Создает экземпляр <see cref="DataContext"/> с автоматическим назначением
        /// имени через <see cref="Guid"/> и свойства <see cref="DataContext.ParentContext"/>
        /// перенаправляющим вызовы в <see cref="NullContext"/>.
        /// </para>
        /// <para>
        /// Является NonCritical-конструктором.
        /// </para>
        /// </summary>
        public DataContext()
            : this(Guid.NewGuid().ToString(), null, false)
        {
        }

        /// <summary>
        /// <para>
        /// Создает экземпляр <see cref="DataContext"/> с автоматическим назначением
        /// имени через <see cref="Guid"/>.
        /// </para>
        /// <para>
        /// Является NonCritical-конструктором.
        /// </para>
        /// </summary>
        /// <param name="parentContext">"Вложенный" <see cref="DataContext"/></param>
        public DataContext(IDataContext parentContext)
            : this(Guid.NewGuid().ToString(), parentContext, false)
        {
        }

        /// <summary>
        /// <para>
        /// Создает экземпляр <see cref="DataContext"/> с заданным именем и свойством
        /// <see cref="DataContext.ParentContext"/> перенаправляющим вызовы в <see cref="NullContext"/>
        /// </para>
        /// <para>
        /// Является Critical-конструктором.
        /// </para>
        /// </summary>
        /// <param name="name">Имя <see cref="DataContext"/></param>
        /// <exception cref="ArgumentException">
        /// Генерируется если параметр name не задан (name == null или name == string.Empty).
        /// </exception>
        public DataContext(string name)
            : this(name, null, false)
        {
        }

        /// <summary>
        /// <para>
        /// Создает экземпляр <see cref="DataContext"/> с заданным именем
        /// </para>
        /// </summary>
        /// <param name="name">
        /// Имя <see cref="DataContext"/>
        /// </param>
        /// <param name="parentContext">"Вложенный" <see cref="DataContext"/></param>
        /// <exception cref="ArgumentException">
        /// Генерируется если параметр name не задан (name == null или name == string.Empty).
        /// </exception>
        public DataContext(string name, IDataContext parentContext, bool hideParentContext)
        {
            // A null or empty name throws ArgumentNullException, which is a kind of
            // ArgumentException as the docs state.
            if (string.IsNullOrEmpty(name)) throw new ArgumentNullException(nameof(name));
            this.name = name;
            this.parentContext = parentContext ?? NullContext.NullContextInstance;
            this.hideParentContext = hideParentContext;
            // Capacity 1 keeps a context with few items small; the dictionary grows on demand.
            dataDictionary = new Dictionary<string, DataContextItemContainer>(1);
        }

        /// <summary>
        /// <para>
        /// Создает экземпляр <see cref="DataContext"/> с возможностью инициализации данных его собственного списка
        /// </para>
        /// </summary>
        /// <param name="name">
        /// Имя <see cref="DataContext"/>
        /// </param>
        /// <param name="parentContext">"Вложенный" <see cref="DataContext"/></param>
        /// <param name="data">
        /// Данные, используемые для инициализации <see cref="DataContext"/>
        /// </param>
        /// <exception cref="ArgumentException">
        /// Генерируется если параметр data не задан (data == null)
        /// </exception>
        public DataContext(string name, IDataContext parentContext, bool hideParentContext, IEnumerable<IDataContextItem> data)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentNullException(nameof(name));
            if (data == null) throw new ArgumentNullException(nameof(data), "data is null.");
            this.name = name;
            this.parentContext = parentContext ?? NullContext.NullContextInstance;
            this.hideParentContext = hideParentContext;
            dataDictionary = new Dictionary<string, DataContextItemContainer>(1);
            // Items go through Add one at a time, so a null item or a repeated name throws out of
            // the constructor. No instance is returned, so unlike AddRange nothing needs rolling
            // back.
            foreach (IDataContextItem item in data)
            {
                Add(item);
            }
        }

        public string Name
        {
            get { return name; }
        }

        public bool HideParentContext
        {
            get { return hideParentContext; }
        }

        /// <exception cref="InvalidOperationException"></exception>
        public IDataContext ParentContext
        {
            get
            {
                // The disposal check comes first, so a disposed context throws even when its
                // parent is hidden.
                if (IsDisposed)
                {
                    throw new InvalidOperationException(DataContextIsDisposedMessage());
                }
                // Null is returned both for a hidden parent and for the root, so callers cannot
                // tell the two cases apart from this property alone.
                if (hideParentContext)
                {
                    return null;
                }
                if (parentContext is NullContext)
                {
                    return null;
                }
                return parentContext;
            }
        }

        /// <exception cref="InvalidOperationException"></exception>
        public int Count
        {
            get
            {
                if (IsDisposed)
                {
                    throw new InvalidOperationException(DataContextIsDisposedMessage());
                }
                return dataDictionary.Count;
            }
        }

        /// <exception cref="InvalidOperationException"></exception>
        public IDataContext CreateChildContext(string pName)
        {
            // The child takes over this context's hide flag. Once one context hides its parent,
            // descendants made through this overload hide theirs as well.
            return CreateChildContext(pName, hideParentContext);
        }

        /// <exception cref="InvalidOperationException"></exception>
        public IDataContext CreateChildContext(string pName, bool pHideParentContext)
        {
            if (IsDisposed)
            {
                throw new InvalidOperationException(DataContextIsDisposedMessage());
            }
            // The child keeps a reference to this context, so disposing this one later makes child
            // lookups that reach it throw InvalidOperationException. A null or empty pName throws
            // ArgumentNullException from the constructor.
            return new DataContext(pName, this, pHideParentContext);
        }

        /// <exception cref="InvalidOperationException"></exception>
        public void Add(IDataContextItem item)
        {
            if (IsDisposed)
            {
                throw new InvalidOperationException(DataContextIsDisposedMessage());
            }
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            // Dictionary.Add throws ArgumentException when the name already exists in this
            // context. The same name in a parent is allowed and hides the parent's item for
            // lookups from here down.
            dataDictionary.Add(item.Name, new DataContextItemContainer(item));
        }

        /// <exception cref="InvalidOperationException"></exception>
        public void AddRange(IEnumerable<IDataContextItem> items)
        {
            if (IsDisposed)
            {
                throw new InvalidOperationException(DataContextIsDisposedMessage());
            }
            // A null sequence throws before anything is added.
            if (items == null) throw new ArgumentNullException(nameof(items));
            // Only a starting capacity for the rollback list; it is 10 unless items is an
            // ICollection<IDataContext>, and the list grows as needed.
            int itemsCount = items is ICollection<IDataContext> collection ? collection.Count : 10;
            List<DataContextItemContainer> addedItems = new List<DataContextItemContainer>(itemsCount);

            // Failures inside the loop body are caught and rolled back. An exception raised by the
            // sequence's own enumerator is not caught, and items added earlier in the call stay in
            // place.
            foreach (IDataContextItem item in items)
            {
                DataContextItemContainer itemContainer = default(DataContextItemContainer);
                try
                {
                    itemContainer = new DataContextItemContainer(item);
                    // A null item fails in the container constructor, and a null or
                    // already-present name fails in Dictionary.Add; both land in the catch below.
                    dataDictionary.Add(item.Name, itemContainer);
                }
                catch (Exception ex)
                {
                    //если Add упало, то Commit вообще не делаем - откатываем уже добавленные
                    foreach (var addedItem in addedItems)
                        dataDictionary.Remove(addedItem.Item.Name);

                    //после чего генерируем исключение
                    if (item == null)
                        throw new InvalidOperationException
                        (string.Format
                            (Properties.Resources.DataContextAddRangeNullItemExceptionMessage, name, addedItems.Count)
                        , ex);
                    // The first failure becomes InnerException, so the caller always receives
                    // InvalidOperationException whatever went wrong underneath.
                    throw new InvalidOperationException
                    (string.Format
                        (Properties.Resources.DataContextAddRangeInvalidItemMessage, item.Name, name, addedItems.Count)
                    , ex);
                }
                // Recorded only after a successful Add, so the rollback removes exactly what this
                // call inserted. For items A, B, A the third fails on the duplicate name, A and B
                // are removed again, and the message reports a count of 2.
                addedItems.Add(itemContainer);
            }
        }

        /// <exception cref="InvalidOperationException"></exception>
        public bool Remove(IDataContextItem item)
        {
            if (IsDisposed)
            {
                throw new InvalidOperationException(DataContextIsDisposedMessage());
            }
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            // Removes by name only, so another instance sharing the name is removed too, unlike
            // Contains(IDataContextItem, bool), which compares instances. Parents are never
            // touched.
            return dataDictionary.Remove(item.Name);
        }

        /// <exception cref="InvalidOperationException"></exception>
        public bool Remove(string pName)
        {
            if (IsDisposed)
            {
                throw new InvalidOperationException(DataContextIsDisposedMessage());
            }
            // A null name throws ArgumentNullException from the dictionary. The method returns
            // false when the name is absent locally, even if a parent holds it.
            return dataDictionary.Remove(pName);
        }

        /// <exception cref="InvalidOperationException"></exception>
        public void Clear()
        {
            if (IsDisposed)
            {
                throw new InvalidOperationException(DataContextIsDisposedMessage());
            }
            // Empties only this context; it stays usable and its parents keep their items.
            dataDictionary.Clear();
        }

        /// <exception cref="InvalidOperationException"></exception>
        public bool Contains(string pName)
        {
            return Contains(pName, false);
        }

        /// <exception cref="InvalidOperationException"></exception>
        public bool Contains(string pName, bool localOnly)
        {
            if (IsDisposed)
            {
                throw new InvalidOperationException(DataContextIsDisposedMessage());
            }
            if (pName == null)
                throw new ArgumentNullException(nameof(pName));
            if (dataDictionary.ContainsKey(pName))
                return true;
            // Passes localOnly as false upward, so one local miss searches every ancestor until
            // NullContext answers false. For a root holding "a" and an empty child,
            // child.Contains("a") is true and child.Contains("a", true) is false.
            return !localOnly && parentContext.Contains(pName, false);
        }

        /// <exception cref="InvalidOperationException"></exception>
        public bool Contains(IDataContextItem item, bool localOnly)
        {
            // Checks null before disposal, the reverse of the other members, so a null item on a
            // disposed context gets ArgumentNullException.
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if (IsDisposed)
            {
                throw new InvalidOperationException(DataContextIsDisposedMessage());
            }
            DataContextItemContainer dataContextItemContainer;
            if (!dataDictionary.TryGetValue(item.Name, out dataContextItemContainer))
            {
                // Only a local miss goes upward; a local entry with the same name but another
                // instance returns false without asking the parent, because the local entry hides
                // it.
                return !localOnly && parentContext.Contains(item, false);
            }
            // On interface references, == compares identity, not value equality.
            return dataContextItemContainer.Item == item;
        }


        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// Невозможно найти запрошенный <see cref="IDataContextItem"/> в объекте, тип которого
        /// реализует интерфейс <see cref="IDataContext"/> или иначе говоря - содержащий данные
        /// контекста.
        /// </exception>
        public IDataContextItem GetItem(string pName)
        {
            return GetItem(pName, false);
        }

        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// Невозможно найти запрошенный <see cref="IDataContextItem"/> в объекте, тип которого
        /// реализует интерфейс <see cref="IDataContext"/> или иначе говоря - содержащий данные
        /// контекста.
        /// </exception>
        public IDataContextItem GetItem(string pName, bool localOnly)
        {
            IDataContextItem resItem;
            // Reuses TryGetItem's search, so both follow the same hiding rules. The only
            // difference is a KeyNotFoundException on a miss, whose message names the search
            // scope.
            if (TryGetItem(pName, localOnly, out resItem))
                return resItem;
            throw new KeyNotFoundException(string.Format(Properties.Resources.DC_KeyNotFound,
                                                          pName, GetType().Name, name, localOnly ? Properties.Resources.DC_LocalSearch : Properties.Resources.DC_FullTreeSearch));
        }


        /// <exception cref="InvalidOperationException"></exception>
        public bool TryGetItem(string pName, out IDataContextItem item)
        {
            return TryGetItem(pName, false, out item);
        }

        /// <exception cref="InvalidOperationException"></exception>
        public bool TryGetItem(string pName, bool localOnly, out IDataContextItem item)
        {
            if (IsDisposed)
            {
                throw new InvalidOperationException(DataContextIsDisposedMessage());
            }
            if (pName == null)
                throw new ArgumentNullException(nameof(pName));
            // Cleared before the search so item is null whenever false is returned.
            item = null;
            DataContextItemContainer resItem;
            if (dataDictionary.TryGetValue(pName, out resItem))
            {
                item = resItem.Item;
                return true;
            }
            // The nearest context holding the name wins, so a child's entry hides a parent's entry
            // with the same name.
            return !localOnly && parentContext.TryGetItem(pName, false, out item);
        }

        /// <exception cref="InvalidOperationException"></exception>
        public bool IsReadOnly
        {
            get
            {
                if (IsDisposed)
                {
                    throw new InvalidOperationException(DataContextIsDisposedMessage());
                }
                // Always writable while alive; the disposal check makes even this flag throw after
                // Dispose.
                return false;
            }
        }


        /// <exception cref="InvalidOperationException"></exception>
        IEnumerator<IDataContextItem> IEnumerable<IDataContextItem>.GetEnumerator()
        {
            if (IsDisposed)
            {
                throw new InvalidOperationException(DataContextIsDisposedMessage());
            }
            // Yields only this context's own items, not inherited ones, in dictionary order. The
            // Select is lazy, so changing this context during enumeration makes the dictionary
            // enumerator throw InvalidOperationException.
            return dataDictionary.Values.Select<DataContextItemContainer, IDataContextItem>(item => item.Item).GetEnumerator();
        }

        /// <exception cref="InvalidOperationException"></exception>
        IEnumerator IEnumerable.GetEnumerator()
        {
            if (IsDisposed)
            {
                throw new InvalidOperationException(DataContextIsDisposedMessage());
            }
            return dataDictionary.Values.Select<DataContextItemContainer, IDataContextItem>(item => item.Item).GetEnumerator();
        }

        public void Dispose()
        {
            // A null dictionary means Dispose already ran, so repeated calls do nothing.
            if (dataDictionary == null)
                return;
            foreach (DataContextItemContainer dataContextItemContainer in dataDictionary.Values)
            {
                // Container Dispose does not dispose the items, so the item objects stay alive for
                // whoever else holds them.
                dataContextItemContainer.Dispose();
            }
            dataDictionary.Clear();
            // Nulling the dictionary is what makes IsDisposed true. After that Name,
            // HideParentContext and IsDisposed still answer, and the members that check IsDisposed
            // throw InvalidOperationException.
            dataDictionary = null;
        }

        public bool IsDisposed
        {
            // There is no separate flag; disposal state is read straight from the dictionary
            // field.
            get { return dataDictionary == null; }
        }

    }
}
