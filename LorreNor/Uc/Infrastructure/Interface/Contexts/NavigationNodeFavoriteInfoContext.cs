/*
 * Describes one favorite node for the favorites tree and also acts as an IDataContext itself. The
 * constructor creates a named DataContext, optionally under a parent, and wraps it in a
 * DataContextHelper that backs the typed properties. It then wraps that helper in a
 * DataContextRoWrapper, to which every explicit IDataContext member forwards. Property setters are
 * protected, so values are filled in by subclasses, for example in the Initialize hook that the
 * constructor calls last.
 */
using LorreNor.Shared;
using System;
using System.Collections;
using System.Collections.Generic;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    /// <summary>
    /// Описание избранного узла, передаваемое дереву избранных УО.
    /// </summary>
    [Serializable]
    public class NavigationNodeFavoriteInfoContext : IDataContext
    {
        /// <summary>
        /// Kept only so that subclasses can reach the parent through InternalParentContext.
        /// </summary>
        private IDataContext internalParentContext;
        /// <summary>
        /// This is the view that outside code gets through IDataContext. Each interface member
        /// forwards here, so whatever the wrapper allows or refuses is what callers of this class
        /// get.
        /// </summary>
        private DataContextRoWrapper publicContext;
        /// <summary>
        /// Gives typed access for the property getters and setters, and is the object handed to
        /// Initialize.
        /// </summary>
        private DataContextHelper context;

        /// <summary>
        /// Конструктор класса <see cref="NavigationNodeFavoriteInfoContext"/>
        /// </summary>
        public NavigationNodeFavoriteInfoContext()
            : this(null, false) { }

        /// <summary>
        /// Конструктор класса <see cref="NavigationNodeFavoriteInfoContext"/>
        /// </summary>
        /// <param name="parentContext">Родительский контекст.</param>
        /// <param name="hideParentContext">Скрыть родительский контекст.</param>
        public NavigationNodeFavoriteInfoContext(IDataContext parentContext, bool hideParentContext)
        {
            // GetType() returns the runtime type, so a subclass named MyFavorite produces a
            // context name ending in [MyFavorite] rather than this class's name.
            var name = string.Format("Context: LorreNor.Uc.NavigationNodeFavoriteInfoContext[{0}]", GetType().Name);

            // parentContext may be null; the parameterless constructor passes null and false.
            context = new DataContextHelper(new DataContext(name, parentContext, hideParentContext));
            internalParentContext = parentContext;
            // Built over the helper rather than a separate context, so interface callers and the
            // typed properties work on one store. The options are created with CanAddItem set to
            // true.
            publicContext = new DataContextRoWrapper(context, new DataContextRoWrapperOptions { CanAddItem = true });

            // Called last, so an override finds all three fields set. It runs before the
            // constructor body of any derived class, so it must not rely on state that body would
            // set.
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
        /// Идентификатор избранного.
        /// </summary>
        public Guid FavoriteId
        {
            // Unlike the folder class, these getters use Acquire with no fallback. An unset item
            // therefore reads as whatever Acquire yields for a new item, not as a chosen default.
            get { return context.Acquire<Guid>("FavoriteId").ContextItemValue; }
            protected set { context.Acquire<Guid>("FavoriteId").ContextItemValue = value; }
        }

        /// <summary>
        /// Заметки пользователя к избранному.
        /// </summary>
        public string UserNotes
        {
            get { return context.Acquire<string>("UserNotes").ContextItemValue; }
            protected set { context.Acquire<string>("UserNotes").ContextItemValue = value; }
        }

        /// <summary>
        /// Порядок папки в дереве избранных узлов.
        /// </summary>
        public int OrderId
        {
            get { return context.Acquire<int>("OrderId").ContextItemValue; }
            protected set { context.Acquire<int>("OrderId").ContextItemValue = value; }
        }

        /// <summary>
        /// Ключ изображения в дереве избранных узлов.
        /// </summary>
        public string ImageKey
        {
            get { return context.Acquire<string>("ImageKey").ContextItemValue; }
            protected set { context.Acquire<string>("ImageKey").ContextItemValue = value; }
        }

        /// <summary>
        /// Имя файла ресурсов с наименованиями папок и узлов.
        /// </summary>
        public string ResourceManagerName
        {
            get { return context.Acquire<string>("ResourceManagerName").ContextItemValue; }
            protected set { context.Acquire<string>("ResourceManagerName").ContextItemValue = value; }
        }

        /// <summary>
        /// Раскрывать ли корневую папку (папку, содержащую данный избранный узел) в дереве
        /// избранных узлов.
        /// </summary>
        public bool IsExpanded
        {
            get { return context.Acquire<bool>("IsExpanded").ContextItemValue; }
            protected set { context.Acquire<bool>("IsExpanded").ContextItemValue = value; }
        }

        /// <summary>
        /// Описания папок между корневой папкой в дереве избранных узлов и папкой, содержащей
        /// данный избранный узел.
        /// </summary>
        public IList<NavigationNodeFolderInfoContext> Folders
        {
            get
            {
                // A missing or null list reads as empty. The result is a copy, so changes made to
                // it are not stored; only the setter replaces the stored list.
                var result = context.Acquire<IList<NavigationNodeFolderInfoContext>>("Folders").ContextItemValue ?? new List<NavigationNodeFolderInfoContext>();

                return new List<NavigationNodeFolderInfoContext>(result);
            }
            set
            {
                // Null is refused, so this property never stores a null list.
                if (value == null)
                    throw new ArgumentNullException("value");

                // Stores a copy, so later edits to the caller's list do not reach the context.
                context.Acquire<IList<NavigationNodeFolderInfoContext>>("Folders").ContextItemValue =
                    new List<NavigationNodeFolderInfoContext>(value);
            }
        }

        #region IDataContext Members

        /// <summary>
        /// These members are explicit implementations, reachable only through an IDataContext
        /// reference, and each one returns or does whatever publicContext does.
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
        /// Forwards to the wrapper, so the wrapper's options decide whether clearing is allowed.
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
        /// Forwards to the wrapper that was built with CanAddItem set to true.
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
