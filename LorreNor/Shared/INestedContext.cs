using System.Collections;
using System.Collections.Generic;

namespace LorreNor.Shared
{
    /// <summary>
    /// Элемент контекста.
    /// </summary>
    public interface IDataContextItem : IPolicy
    {
        /// <summary>
        /// Имя.
        /// </summary>
        /// <remarks>Имя является уникальным в пределах контекста.</remarks>
        string Name { get; }

        /// <summary>
        /// Тип.
        /// </summary>
        System.Type ItemType { get; }

        /// <summary>
        /// Значение.
        /// </summary>
        object ItemValue { get; set; }

        /// <summary>
        /// Признак "только для чтения".
        /// </summary>
        /// <remarks>Элемент контекста недоступен для модификации.</remarks>
        bool IsReadOnly { get; }

        /// <summary>
        /// "Только для чтения" копия.
        /// </summary>
        IDataContextItem ReadOnly { get; }
    }

    /// <summary>
    /// Указывает, что объект имеет вложенный контекст данных.
    /// </summary>
    public interface IDataContextContainer
    {
        /// <summary>
        /// The nested data context owned by the object.
        /// </summary>
        IDataContext InternalContext { get; }
    }

    /// <summary>
    /// Вложенный контекст.
    /// </summary>
    public interface IDataContext : IEnumerable<IDataContextItem>
    {
        /// <summary>
        /// Возвращает имя зоны действия контекста.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Возвращает признак скрытия родительского контекста.
        /// </summary>
        bool HideParentContext { get; }

        /// <summary>
        /// Возвращает родительский контекст.
        /// </summary>
        IDataContext ParentContext { get; }

        /// <summary>
        /// Создает вложенный контекст.
        /// </summary>
        IDataContext CreateChildContext(string name);

        /// <summary>
        /// Создает вложенный контекст.
        /// </summary>
        IDataContext CreateChildContext(string name, bool hideParentContext);

        /// <summary>
        /// Количество элементов в контексте (без учета вложенных контекстов).
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Очищает текущий контекст.
        /// </summary>
        void Clear();

        /// <summary>
        /// Признак "только для чтения" контекста.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Элемент контекста.
        /// </summary>
        void Add(IDataContextItem item);

        /// <summary>
        /// Добавляет элементы в контекст.
        /// </summary>
        void AddRange(IEnumerable<IDataContextItem> items);

        /// <summary>
        /// Удаляет элемент контекста.
        /// </summary>
        bool Remove(IDataContextItem item);

		/// <summary>
		/// Удаляет элемент контекста по имени.
		/// </summary>
		bool Remove(string name);

        /// <summary>
        /// Контекст содержит элемент по имени.
        /// </summary>
        bool Contains(string name);

        /// <summary>
        /// Контекст содержит элемент по имени.
        /// </summary>
        bool Contains(string name, bool localOnly);

        /// <summary>
        /// Контекст содержит заданный элемент.
        /// </summary>
        bool Contains(IDataContextItem item, bool localOnly);

        /// <summary>
        /// Возвращает заданный элемент.
        /// </summary>
        /// <returns>Заданный элемент контекста.</returns>
        IDataContextItem GetItem(string name);

        /// <summary>
        /// Возвращает заданный элемент.
        /// </summary>
        /// <returns>Заданный элемент контекста.</returns>
        IDataContextItem GetItem(string name, bool localOnly);

        /// <summary>
        /// Возвращает заданный объект.
        /// </summary>
        bool TryGetItem(string name, out IDataContextItem item);

        /// <summary>
        /// Возвращает заданный объект.
        /// </summary>
        bool TryGetItem(string name, bool localOnly, out IDataContextItem item);

        /// <summary>
        /// Возвращает признак того, контекст был удален.
        /// </summary>
        bool IsDisposed { get; }
	}

    /// <summary>
    /// Serializable, so these option flags can travel with a read-only wrapper. Every flag is false
    /// by default, which means the default value allows no changes.
    /// </summary>
    [System.Serializable]
    public struct DataContextRoWrapperOptions
    {
        /// <summary>
        /// Lets items be added through the read-only wrapper.
        /// </summary>
        public bool CanAddItem;

        public bool CanRemoveItem;

        public bool CanClear;

        public bool CanCreateChildContext;

        /// <summary>
        /// Lets item values be changed through the read-only wrapper.
        /// </summary>
        public bool CanChangeItemValue;
    }
}
