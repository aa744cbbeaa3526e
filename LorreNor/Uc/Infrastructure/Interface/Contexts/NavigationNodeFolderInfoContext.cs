/*
 * Describes one folder on the path from the favorites-tree root to the folder that holds a
 * favorite node, and also acts as an IDataContext itself. It is built the same way as the favorite
 * description: a named DataContext under an optional parent, a DataContextHelper that backs the
 * typed properties, and a DataContextRoWrapper that every explicit interface member forwards to.
 * Unlike the favorite class, most getters use TryGetContextItemValue and return a fixed value when
 * the item is absent: null for UserNotes, ImageKey and ResourceManagerName, int.MaxValue for
 * OrderId, 0 for ShowLevels and true for IsExpanded.
 */
using LorreNor.Shared;
using System;
using System.Collections;
using System.Collections.Generic;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    /// <summary>
    /// Описание папки между корневой папкой в дереве избранных узлов и папкой, содержащей данный избранный узел.
    /// </summary>
    [Serializable]
    public class NavigationNodeFolderInfoContext : IDataContext
    {
        /// <summary>
        /// Kept only so that subclasses can reach the parent through InternalParentContext.
        /// </summary>
        private IDataContext internalParentContext;
        /// <summary>
        /// This is what callers using IDataContext see. Every interface member forwards here, so
        /// the wrapper decides which operations succeed.
        /// </summary>
        private DataContextRoWrapper publicContext;
        /// <summary>
        /// Typed access used by the property getters and setters, and passed to Initialize.
        /// </summary>
        private DataContextHelper context;

        /// <summary>
        /// Конструктор класса <see cref="NavigationNodeFolderInfoContext"/>.
        /// </summary>
        public NavigationNodeFolderInfoContext()
            : this(null, false) { }

        /// <summary>
        /// Конструктор класса <see cref="NavigationNodeFolderInfoContext"/>.
        /// </summary>
        /// <param name="parentContext">Родительский контекст.</param>
        /// <param name="hideParentContext">Скрывать ли родительский контекст.</param>
        public NavigationNodeFolderInfoContext(IDataContext parentContext, bool hideParentContext)
        {
            // The runtime type name goes inside the brackets, so a subclass MyFolder yields a name
            // ending in [MyFolder].
            var name = string.Format("Context: LorreNor.Uc.NavigationNodeFolderInfoContext[{0}]", GetType().Name);

            // parentContext may be null; the parameterless constructor passes null and false.
            context = new DataContextHelper(new DataContext(name, parentContext, hideParentContext));
            internalParentContext = parentContext;
            // Wraps the helper itself, so items seen through the interface and the typed
            // properties share one store.
            publicContext = new DataContextRoWrapper(context, new DataContextRoWrapperOptions { CanAddItem = true });

            // Runs after all fields are set, but before the constructor body of any derived class.
            Initialize(context);
        }

        /// <summary>
        /// Вызывается сразу после создания класса.
        /// </summary>
        /// <param name="context">Контекст.</param>
        protected virtual void Initialize(DataContextHelper context) { }

        /// <summary>
        /// Внутренний родительский контекст.
        /// </summary>
        protected IDataContext InternalParentContext
        {
            get { return internalParentContext; }
        }

        /// <summary>
        /// Имя папки.
        /// </summary>
        public string FolderName
        {
            // This is the only getter here that uses Acquire, so an unset name reads as whatever
            // Acquire yields rather than a fixed fallback.
            get { return context.Acquire<string>("FolderName").ContextItemValue; }
            protected set { context.Acquire<string>("FolderName").ContextItemValue = value; }
        }

        /// <summary>
        /// Заметки пользователя к папке.
        /// </summary>
        public string UserNotes
        {
            get
            {
                string result;
                // The try pattern lets the getter pick its own fallback when the item is absent.
                if (context.TryGetContextItemValue<string>("UserNotes", out result))
                    return result;

                return null;
            }
            protected set { context.Acquire<string>("UserNotes").ContextItemValue = value; }
        }

        /// <summary>
        /// Порядок папки в дереве избранных узлов.
        /// </summary>
        public int OrderId
        {
            get
            {
                int result;
                if (context.TryGetContextItemValue<int>("OrderId", out result))
                    return result;

                // An unset order compares greater than any explicit order below int.MaxValue. For
                // example, folders with 3, unset and 10 rank as 3, 10, unset in ascending order.
                return int.MaxValue;
            }
            protected set { context.Acquire<int>("OrderId").ContextItemValue = value; }
        }

        /// <summary>
        /// Количество уровней в дереве для раскрытия. Например, 0 - не раскрывать, 1 - только ту папку, в которой находится избранный
        /// узел, 2 - папку избранного узла и на один уровень выше и т.д.
        /// </summary>
        public int ShowLevels
        {
            get
            {
                int result;
                if (context.TryGetContextItemValue<int>("ShowLevels", out result))
                    return result;

                // An absent value reads as 0, the same as an explicit 0, so a caller cannot tell
                // the two apart.
                return 0;
            }
            protected set { context.Acquire<int>("ShowLevels").ContextItemValue = value; }
        }

        /// <summary>
        /// Ключ изображения в дереве избранных узлов.
        /// </summary>
        public string ImageKey
        {
            get
            {
                string result;
                if (context.TryGetContextItemValue<string>("ImageKey", out result))
                    return result;

                // Absent and explicitly null keys both read as null.
                return null;
            }
            protected set { context.Acquire<string>("ImageKey").ContextItemValue = value; }
        }

        /// <summary>
        /// Имя файла ресурсов с наименованиями папок и узлов.
        /// </summary>
        public string ResourceManagerName
        {
            get
            {
                string result;
                if (context.TryGetContextItemValue<string>("ResourceManagerName", out result))
                    return result;

                return null;
            }
            protected set { context.Acquire<string>("ResourceManagerName").ContextItemValue = value; }
        }

        /// <summary>
        /// Показывать ли папку в дереве избранных узлов как раскрытую.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                bool result;
                if (context.TryGetContextItemValue<bool>("IsExpanded", out result))
                    return result;

                // Absent means expanded here. The favorite class's IsExpanded reads through
                // Acquire instead, with no such fallback.
                return true;
            }
            protected set { context.Acquire<bool>("IsExpanded").ContextItemValue = value; }
        }

        #region IDataContext Members

        /// <summary>
        /// Explicit implementations like this one are reachable only through an IDataContext
        /// reference and simply forward to publicContext.
        /// </summary>
        string IDataContext.Name
        {
            get { return publicContext.Name; }
        }

        bool IDataContext.HideParentContext
        {
            get { return publicContext.HideParentContext; }
        }

        IDataContext IDataContext.ParentContext
        {
            get { return publicContext.ParentContext; }
        }

        IDataContext IDataContext.CreateChildContext(string name)
        {
            return publicContext.CreateChildContext(name);
        }

        IDataContext IDataContext.CreateChildContext(string name, bool hideParentContext)
        {
            return publicContext.CreateChildContext(name, hideParentContext);
        }

        int IDataContext.Count
        {
            get { return publicContext.Count; }
        }

        /// <summary>
        /// Forwards to the wrapper, so its options decide whether clearing is permitted. After a
        /// clear, the getters above would return their fallbacks.
        /// </summary>
        void IDataContext.Clear()
        {
            publicContext.Clear();
        }

        bool IDataContext.IsReadOnly
        {
            get { return publicContext.IsReadOnly; }
        }

        /// <summary>
        /// Adding is forwarded to the wrapper that was created with CanAddItem set to true.
        /// </summary>
        void IDataContext.Add(IDataContextItem item)
        {
            publicContext.Add(item);
        }

        void IDataContext.AddRange(IEnumerable<IDataContextItem> items)
        {
            publicContext.AddRange(items);
        }

        bool IDataContext.Remove(IDataContextItem item)
        {
            return publicContext.Remove(item);
        }

        bool IDataContext.Remove(string name)
        {
            return publicContext.Remove(name);
        }

        bool IDataContext.Contains(string name)
        {
            return publicContext.Contains(name);
        }

        bool IDataContext.Contains(string name, bool localOnly)
        {
            return publicContext.Contains(name, localOnly);
        }

        bool IDataContext.Contains(IDataContextItem item, bool localOnly)
        {
            return publicContext.Contains(item, localOnly);
        }

        IDataContextItem IDataContext.GetItem(string name)
        {
            return publicContext.GetItem(name);
        }

        IDataContextItem IDataContext.GetItem(string name, bool localOnly)
        {
            return publicContext.GetItem(name, localOnly);
        }

        bool IDataContext.TryGetItem(string name, out IDataContextItem item)
        {
            return publicContext.TryGetItem(name, out item);
        }

        bool IDataContext.TryGetItem(string name, bool localOnly, out IDataContextItem item)
        {
            return publicContext.TryGetItem(name, localOnly, out item);
        }

        bool IDataContext.IsDisposed
        {
            get { return publicContext.IsDisposed; }
        }

        /// <summary>
        /// Both enumerators come from the wrapper, so enumeration shows what the wrapper exposes.
        /// </summary>
        IEnumerator<IDataContextItem> IEnumerable<IDataContextItem>.GetEnumerator()
        {
            return publicContext.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return publicContext.GetEnumerator();
        }

        #endregion
    }
}
