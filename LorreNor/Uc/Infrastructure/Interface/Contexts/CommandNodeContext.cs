/*
 * Wraps a DataContextHelper built over a DataContext whose name is derived from the initiating
 * command, and exposes it as IDataContext. Every interface member is implemented explicitly and
 * forwards straight to that helper, so the class keeps no state of its own beyond the helper
 * reference. Item storage, lookup, parent handling and enumeration therefore behave exactly as the
 * helper's do. Because the implementation is explicit, callers reach these members only through an
 * IDataContext reference, not through a CommandNodeContext variable. The class is marked
 * serializable, so the helper field is part of its serialized state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    /// <summary>
    /// Контекст инициатора действия в пользовательском интерфейсе.
    /// </summary>
    [Serializable]
    public class CommandNodeContext : IDataContext
    {
        /// <summary>
        /// Внутренный контекст.
        /// </summary>
        private readonly DataContextHelper internalContext;

        /// <summary>
        /// Иницализация нового экземпляра класса <see cref="CommandNodeContext"/>.
        /// Начальное значение контекста "Context: LorreNor.Uc.CommandNodeContext.{commandName}".
        /// </summary>
        /// <param name="commandName">Имя инициатора.</param>
        public CommandNodeContext(string commandName)
        {
            // The name is the fixed prefix plus the command name; for commandName "Save" it is
            // "Context: LorreNor.Uc.CommandNodeContext.Save", and a null command name concatenates
            // as empty, leaving the name ending in a dot.
            internalContext = new DataContextHelper(new DataContext("Context: LorreNor.Uc.CommandNodeContext." + commandName, null, false));
        }

        #region IDataContext

        /// <summary>
        /// This member and the ones below are hidden from the class's own public surface and answer
        /// only through the interface, each reading the helper's value at call time.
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

        /// <summary>
        /// Child contexts are produced by the helper, so their parent link and naming follow the
        /// helper's rules.
        /// </summary>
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

        IEnumerator<IDataContextItem> IEnumerable<IDataContextItem>.GetEnumerator()
        {
            return internalContext.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator reuses the helper's generic enumerator, so both enumeration
        /// paths yield the same items in the same order.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return internalContext.GetEnumerator();
        }

        #endregion
    }
}
