using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.Shared
{
    /// <summary>
    /// Пустой контекст.
    /// </summary>
    [Serializable]
    public class EmptyDataContext : IDataContext
    {

        /// <summary>
        /// Shared singleton; the constructor is protected, so code outside the class hierarchy uses
        /// Value instead of creating its own.
        /// </summary>
        public static readonly IDataContext Value = new EmptyDataContext();
        /// <summary>
        /// A ready-made helper over the empty context. Any Add or Set through it throws
        /// NotSupportedException, because the empty context rejects adds.
        /// </summary>
        public static readonly DataContextHelper HelperValue = new DataContextHelper(Value);

        protected EmptyDataContext() { }

        #region checked
        #region Возвращает пустые контейнеры.
        string IDataContext.Name
        {
            get { return String.Empty; }
        }
        /// <summary>
        /// Проверяет, изолировать ли данный контекст от родительского.
        /// </summary>
        bool IDataContext.HideParentContext
        {
            // Reports the parent as hidden, which fits ParentContext always being null.
            get { return true; }
        }
        /// <summary>
        /// Родительский контекст.
        /// </summary>
        IDataContext IDataContext.ParentContext
        {
            get { return null; }
        }
        /// <summary>
        /// Освобожден ли контекст.
        /// </summary>
        bool IDataContext.IsDisposed
        {
            get { return false; }
        }
        /// <summary>
        /// Количество Элементов контейнера.
        /// </summary>
        int IDataContext.Count
        {
            get { return 0; }
        }
        /// <summary>
        /// Ридонли.
        /// </summary>
        bool IDataContext.IsReadOnly
        {
            get { return true; }
        }
        #endregion

        #region Обработчики методов контейнера.

        /// <summary>
        /// Создание дочернего контекста.
        /// </summary>
        /// <param name="name">Имя дочернего контекста.</param>
        /// <returns>Контекст.</returns>
        /// <exception cref="NotSupportedException">Всегда.</exception>
        IDataContext IDataContext.CreateChildContext(string name)
        {
            // The empty context cannot have children; callers must check IsReadOnly or catch
            // NotSupportedException.
            throw new NotSupportedException();
        }

        IDataContext IDataContext.CreateChildContext(string name, bool hideParentContext)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Очищает контекст.
        /// </summary>
        /// <exception cref="NotSupportedException">Всегда.</exception>
        void IDataContext.Clear()
        {
            throw new NotSupportedException();
        }
        bool IDataContext.Remove(string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Проверяет, содержится ли элемент с таким именем в данном или родительском контекстом.
        /// </summary>
        /// <param name="name">Имя элемента контекста.</param>
        /// <returns>True если содержится.</returns>
        bool IDataContext.Contains(string name)
        {
            // Every lookup misses, so Acquire and SetItemValue always take the add path, and that
            // throws.
            return false;
        }

        /// <summary>
        /// Проверяет содержится ли элемент с таким именем в текущем контексте или в родительском.
        /// </summary>
        /// <param name="name">Имя элемента контекста.</param>
        /// <param name="localOnly">True если проверять только в данном контексте.</param>
        /// <returns>True если содержится.</returns>
        bool IDataContext.Contains(string name, bool localOnly)
        {
            return false;
        }

        bool IDataContext.Contains(IDataContextItem item, bool localOnly)
        {
            return false;
        }

        /// <summary>
        /// Получить элемент по имени.
        /// </summary>
        /// <param name="name">Имя элемента.</param>
        /// <returns>Элемент контекста.</returns>
        IDataContextItem IDataContext.GetItem(string name)
        {
            // Returns null instead of throwing. Helper methods that read .ItemValue from this
            // result throw NullReferenceException.
            return null;
        }

        /// <summary>
        /// Получить элемент по имени.
        /// </summary>
        /// <param name="name">Имя элемента.</param>
        /// <param name="localOnly">False если проверять так же и родительский контекст.</param>
        /// <returns>Элемент контекста.</returns>
        IDataContextItem IDataContext.GetItem(string name, bool localOnly)
        {
            return null;
        }

        /// <summary>
        /// Пытается найти элемент контекста по имени.
        /// </summary>
        /// <param name="name">Имя элемента контекста.</param>
        /// <param name="item">Элемент.</param>
        /// <returns>В случае успеха возвращаются найденый элемент и true.</returns>
        bool IDataContext.TryGetItem(string name, out IDataContextItem item)
        {
            item = null;
            return false;
        }

        /// <summary>
        /// Пытается найти элемент контекста по имени.
        /// </summary>
        /// <param name="name">Имя элемента контекста.</param>
        /// <param name="localOnly">True если поиск надо делать только в данном контексте.</param>
        /// <param name="item">Элемент.</param>
        /// <returns>В случае успеха возвращаются найденый элемент и true.</returns>
        bool IDataContext.TryGetItem(string name, bool localOnly, out IDataContextItem item)
        {
            item = null;
            return false;
        }

        /// <summary>
        /// Добавление элемента в контекст.
        /// </summary>
        /// <param name="item">Элемент контекста.</param>
        /// <exception cref="NotSupportedException">Всегда.</exception>
        void IDataContext.Add(IDataContextItem item)
        {
            throw new NotSupportedException();
        }

        void IDataContext.AddRange(IEnumerable<IDataContextItem> items)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Удаление элемента.
        /// </summary>
        /// <param name="item">Элемент.</param>
        /// <returns>Возвращает true если удалось удалить элемент.</returns>
        /// <exception cref="NotSupportedException">Всегда.</exception>
        bool IDataContext.Remove(IDataContextItem item)
        {
            throw new NotSupportedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // A fresh empty enumerator on every call; nothing is shared between callers.
            return Enumerable.Empty<IDataContextItem>().GetEnumerator();
        }

        public IEnumerator<IDataContextItem> GetEnumerator()
        {
            return Enumerable.Empty<IDataContextItem>().GetEnumerator();
        }

        #endregion
        #endregion
    }
}
