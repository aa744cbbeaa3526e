using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using LorreNor.Properties;

namespace LorreNor.Shared
{
	/// <summary>
	/// Обертка над DataContext, для обрезания функциональности.
	/// </summary>
	[DebuggerDisplay("{this.Name} Count = {Count}")]
	[DebuggerTypeProxy(typeof(DataContextDebugView))]
	[Serializable]
	public class DataContextRoWrapper : IDataContext, IDisposable
	{
		/// <summary>
		/// Внутренний контекст.
		/// </summary>
        private IDataContext internalContext;

		/// <summary>
		/// Опции обертки.
		/// </summary>
	    private DataContextRoWrapperOptions options;

		/// <summary>
		/// Конвертер элементов DataContext.
		/// </summary>
	    private readonly Converter<IDataContextItem, IDataContextItem> itemWrapper;

	    /// <summary>
	    /// Shared, process-wide instance over an empty context. The default options and the
	    /// ReadOnly item conversion apply.
	    /// </summary>
	    public static readonly IDataContext EmptyReadOnlyContext = new DataContextRoWrapper(new DataContext("EmptyReadOnlyContext"));

	    /// <summary>
	    /// Items are handed out through item.ReadOnly, so callers cannot change values through this
	    /// wrapper.
	    /// </summary>
	    public DataContextRoWrapper(IDataContext internalContext)
	        : this(internalContext, new DataContextRoWrapperOptions(), item => item.ReadOnly)
	    {
	    }

        /// <summary>
        /// When CanChangeItemValue is set, items are returned as they are stored; otherwise they
        /// are returned through item.ReadOnly. A null options throws NullReferenceException here,
        /// before the null checks run.
        /// </summary>
        public DataContextRoWrapper(IDataContext internalContext, DataContextRoWrapperOptions options)
            : this(internalContext, options, options.CanChangeItemValue ? (Converter<IDataContextItem, IDataContextItem>)(item => item) : 
                item => item.ReadOnly)
	    {
	    }

        public DataContextRoWrapper(IDataContext internalContext, DataContextRoWrapperOptions options,
            Converter<IDataContextItem, IDataContextItem> itemWrapper)
            {
                if(internalContext == null) throw new ArgumentNullException("internalContext");
                // A context that is already disposed is rejected at once, rather than failing on
                // the first call.
                if (internalContext.IsDisposed)
                {
                    throw new ArgumentException("The Data Context alredy disposed and can't be used for wrapping.", "internalContext");
                }

                if(itemWrapper == null) throw new ArgumentNullException("itemWrapper");

                this.internalContext = internalContext;
                this.options = options;
                this.itemWrapper = itemWrapper;
            }

        /// <summary>
        /// Имя контекста.
        /// </summary>
        /// <exception cref="InvalidOperationException">Если контекст освобожден.</exception>
        public string Name
        {
            get
            {
                if(IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
                return internalContext.Name;
            }
        }

        /// <summary>
        /// Флаг скрытия родительского контекста.
        /// </summary>
        /// <exception cref="InvalidOperationException">Если контекст освобожден.</exception>
        public bool HideParentContext
        {
            get
            {
                if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
                return internalContext.HideParentContext;
            }
        }

        /// <summary>
        /// Родительский контекст.
        /// <exception cref="InvalidOperationException">Если контекст освобожден.</exception>
        /// </summary>
        public IDataContext ParentContext
        {
            get
            {
                if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
                if (internalContext.ParentContext == null) return null; 

                // Each call returns a new wrapper over the parent, with the same options and
                // conversion, so the parent is restricted in the same way. Two calls give two
                // different instances.
                return new DataContextRoWrapper(internalContext.ParentContext, options, itemWrapper);
            }
        }

        /// <summary>
        /// Создание дочернего контекста.
        /// </summary>
        /// <param name="name">Имя дочернего контекста.</param>
        /// <returns>Контекст.</returns>
        public IDataContext CreateChildContext(string name)
        {
            // A child inherits the wrapper's own HideParentContext flag unless the caller gives
            // one.
            return CreateChildContext(name, HideParentContext);
        }

        /// <summary>
        /// Создание дочернего контекста.
        /// </summary>
        /// <param name="name">Имя дочернего контекста.</param>
        /// <param name="hideParentContext"></param>
        /// <returns>Контекст.</returns>
        public IDataContext CreateChildContext(string name, bool hideParentContext) {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            if (!options.CanCreateChildContext)
            {
                throw new ReadOnlyException("Couldn't create child context with name [{0}]. " +
                    "This instance [{1}] of data context available only for read.", name, Name);
            }

            // The child's parent is this wrapper, not the inner context, so the child sees its
            // parent only through the read-only view.
            return new DataContext(name, this, hideParentContext);
        }

        /// <summary>
        /// Добавление элемента в контекст.
        /// </summary>
        /// <param name="item">Элемент контекста.</param>
        /// <exception cref="InvalidOperationException">Если контекст освобожден.</exception>
        /// <exception cref="ReadOnlyException">Если контекст доступен только для чтения.</exception>
        public void Add(IDataContextItem item)
        {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            if (options.CanAddItem)
                internalContext.Add(item);
            else
                throw new ReadOnlyException("Couldn't add context item. This instance [{0}] " +
                                                      "of data context available only for read.", Name);
        }

        /// <summary>
        /// Добавление элементов контекста.
        /// </summary>
        /// <param name="items">Элемент контекста.</param>
        /// <exception cref="InvalidOperationException">Если контекст освобожден.</exception>
        /// <exception cref="ReadOnlyException">Если контекст доступен только для чтения.</exception>
        public void AddRange(IEnumerable<IDataContextItem> items)
        {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            if (options.CanAddItem)
                internalContext.AddRange(items);
            else
                throw new ReadOnlyException("Couldn't add context items. This instance [{0}] " +
                                                      "of data context available only for read.", Name);
        }

        /// <summary>
        /// Удаление элемента.
        /// </summary>
        /// <param name="item">Элемент.</param>
        /// <returns>Возвращает true если удалось удалить элемент.</returns>
        public bool Remove(IDataContextItem item)
        {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            if (options.CanRemoveItem)
                return internalContext.Remove(item);
            else
                throw new ReadOnlyException("Couldn't remove context item. This instance [{0}] " +
                                                        "of data context available only for read.", Name);
        }

        /// <summary>
        /// Удаление элемента по имени.
        /// </summary>
        /// <param name="name">Имя элемента.</param>
        /// <returns>Возвращает true если был удален.</returns>
        public bool Remove(string name)
        {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            if (options.CanRemoveItem)
                return internalContext.Remove(name);
            else
                throw new ReadOnlyException("Couldn't remove context item. This instance [{0}] " +
                                                        "of data context available only for read.", Name);
        }

        /// <summary>
        /// Кол-во элементов.
        /// </summary>
        /// <exception cref="InvalidOperationException">Если контекст освобожден.</exception>
        public int Count
        {
            get
            {
                if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
                return internalContext.Count;
            }
        }

        /// <summary>
        /// Очищает контекст.
        /// </summary>
        /// <exception cref="ReadOnlyException">Если очистка контекста не разрешена.</exception>
        /// <exception cref="InvalidOperationException">Если контекст освобожден.</exception>
        public void Clear()
        {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            if (options.CanClear)
                internalContext.Clear();
            else
                throw new ReadOnlyException("Couldn't remove context item. This instance [{0}] " +
                                                        "of data context available only for read.", Name);
        }

        /// <summary>
        /// Проверяет, содержится ли элемент с таким именем в данном или родительском контекстом.
        /// </summary>
        /// <param name="name">Имя элемента.</param>
        /// <returns>True если содержится.</returns>
        /// <exception cref="InvalidOperationException">Если контекст освобожден.</exception>
        public bool Contains(string name)
        {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            return internalContext.Contains(name);
        }

        /// <summary>
        /// Проверяет содержится ли элемент с таким именем в текущем контексте или в родительском.
        /// </summary>
        /// <param name="name">Имя элемента.</param>
        /// <param name="localOnly">True если проверять только в данном контексте.</param>
        /// <returns>True если содержится.</returns>
        /// <exception cref="InvalidOperationException">Если контекст освобожден.</exception>
        public bool Contains(string name, bool localOnly)
        {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            return internalContext.Contains(name, localOnly);
        }

        /// <summary>
        /// Получить элемент по имени.
        /// </summary>
        /// <param name="name">Имя элемента.</param>
        /// <returns>Элемент контекста.</returns>
        /// <exception cref="InvalidOperationException">Если контекст освобожден.</exception>
        public IDataContextItem GetItem(string name)
        {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            return WrapItem(internalContext.GetItem(name));
        }

        /// <summary>
        /// Получить элемент по имени.
        /// </summary>
        /// <param name="name">Имя элемента.</param>
        /// <param name="localOnly">False если проверять так же и родительский контекст.</param>
        /// <returns>Элемент контекста.</returns>
        /// <exception cref="InvalidOperationException">Если контекст освобожден.</exception>
        public IDataContextItem GetItem(string name, bool localOnly)
        {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            return WrapItem(internalContext.GetItem(name, localOnly));
        }

        /// <summary>
        /// Обертывание элемента контекста.
        /// </summary>
        /// <param name="item">Исходный элемент.</param>
        /// <returns>Обертку над исходным элементом.</returns>
        private IDataContextItem WrapItem(IDataContextItem item)
        {
            // Null is passed through, so misses from GetItem and TryGetItem stay null and the
            // conversion never receives null.
            return item != null ? itemWrapper(item) : null;
        }

        /// <summary>
        /// Пытается найти элемент контекста по имени.
        /// </summary>
        /// <param name="name">Имя элемента контекста.</param>
        /// <param name="item">Элемент.</param>
        /// <returns>В случае успеха возвращаются найденый элемент и true.</returns>
        /// <exception cref="InvalidOperationException">Если контекст освобожден.</exception>
        public bool TryGetItem(string name, out IDataContextItem item)
        {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            // Passes localOnly false explicitly, so this overload always searches parent contexts
            // too.
            bool result = internalContext.TryGetItem(name, false, out item);
            item = WrapItem(item);
            return result;
        }

        /// <summary>
        /// Пытается найти элемент контекста по имени.
        /// </summary>
        /// <param name="name">Имя элемента контекста.</param>
        /// <param name="localOnly">True если поиск надо делать только в данном контексте.</param>
        /// <param name="item">Элемент.</param>
        /// <returns>В случае успеха возвращаются найденый элемент и true.</returns>
        /// <exception cref="InvalidOperationException">Если контекст освобожден.</exception>
        public bool TryGetItem(string name, bool localOnly, out IDataContextItem item)
        {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            bool result = internalContext.TryGetItem(name, localOnly, out item);
            item = WrapItem(item);
            return result;
        }

        public IEnumerator<IDataContextItem> GetEnumerator()
        {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            // Each item is converted lazily while enumerating. Disposal is checked only once, when
            // the enumerator is created.
            return internalContext.Select(WrapItem).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            return internalContext.Select(WrapItem).GetEnumerator();
        }

        public bool Contains(IDataContextItem item, bool localOnly)
        {
            if (IsDisposed) throw new InvalidOperationException(DataContextIsDisposedMessage());
            return internalContext.Contains(item, localOnly);
        }

        /// <summary>
        /// Reports true whatever the options allow, even when adding or removing items is
        /// permitted.
        /// </summary>
        public bool IsReadOnly
        {
            get { return true; }
        }
        /// <summary>
        /// Уничтожает контекст.
        /// </summary>
        public void Dispose()
        {
            //на IDispose не рассчитываем, т.к. внутренний контекст живет в двойного доступа и может быть доступен из других объектов по ссылке
            //закрытие внешней обертки не должно приводить к уничтожению внутреннего контекста, который может использоваться другими объектами.
            //Поэтому внешняя обертка просто осуществляет дезактивацию - удаляет ссылку на внутренний контекст.

            internalContext = null;
        }

        /// <summary>
        /// Контекст удален.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                // The wrapper also counts as disposed when the inner context was disposed
                // elsewhere.
                return internalContext == null || internalContext.IsDisposed;
            }
        }

		/// <summary>
		/// Строковое представление о сообщении о том, что контекст был уничтожен.
		/// </summary>
		/// <returns>Сообщение.</returns>
		private string DataContextIsDisposedMessage()
		{
			// The inner context may already be null at this point, so its name is not used in the
			// message.
			return string.Format(Resources.DC_DataContextIsDisposed, GetType().Name, "<No internal Context>");
		}
    }
}
