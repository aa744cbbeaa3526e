/*
 * Carries user details (system name, name parts, full name, position and roles) as named items in
 * a data context that may be chained to a parent context. Setters are protected, so values come
 * from derived types, typically inside the Initialize hook that the constructor calls once the
 * context exists. Each value can be read by its property or by an OrDefault method that returns a
 * caller-given fallback when the item cannot be read. Outside code reaching the object as
 * IDataContext sees it through a DataContextRoWrapper created with CanAddItem set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    [Serializable]
    public class SubsystemUserInfoContext : IDataContext
    {
        #region Constructors

        /// <summary>
        /// The parameterless form builds a context with no parent and hideParentContext false.
        /// </summary>
        public SubsystemUserInfoContext() : this(null, false)
        {
        }

        public SubsystemUserInfoContext(IDataContext parentContext, bool hideParentContext)
        {
            // GetType().Name is the runtime type, so a derived type contributes its own name to
            // the context name instead of "SubsystemUserInfoContext".
            var contextName = string.Format("Context: LorreNor.Uc.SubsystemUserInfoContext[{0}]", GetType().Name);

            // The parent and the hide flag go straight into the inner context; the parent is also
            // kept separately for InternalParentContext.
            context = new DataContextHelper(new DataContext(contextName, parentContext, hideParentContext));
            internalParentContext = parentContext;
            publicContext = new DataContextRoWrapper(context, new DataContextRoWrapperOptions { CanAddItem = true });

            // Initialize runs from the base constructor before any derived constructor body, so an
            // override can use the context but must not rely on fields the derived constructor has
            // yet to assign.
            Initialize(context);
        }

        /// <summary>
        /// The default hook does nothing, leaving every item unset.
        /// </summary>
        protected virtual void Initialize(DataContextHelper pContext)
        {
        }

        #endregion

        #region Approp

        /// <summary>
        /// The parent exactly as passed to the constructor, possibly null.
        /// </summary>
        protected IDataContext          InternalParentContext
        {
            get { return internalParentContext; }
        }

        public string                   SystemName
        {
            // The getter reads with GetContextItemValue while the setter uses Acquire;
            // SystemNameOrDefault gives a fallback where an item may be absent.
            get { return context.GetContextItemValue<string>("SystemName"); }
            protected set { context.Acquire<string>("SystemName").ContextItemValue = value; }
        }

        /// <summary>
        /// The key "FirtsName" is used by this property and by FirtsNameOrDefault alike, so both
        /// must keep the same spelling.
        /// </summary>
        public string                   FirtsName
        {
            get { return context.GetContextItemValue<string>("FirtsName"); }
            protected set { context.Acquire<string>("FirtsName").ContextItemValue = value; }
        }

        public string                   LastName
        {
            get { return context.GetContextItemValue<string>("LastName"); }
            protected set { context.Acquire<string>("LastName").ContextItemValue = value; }
        }

        public string                   MiddleName
        {
            get { return context.GetContextItemValue<string>("MiddleName"); }
            protected set { context.Acquire<string>("MiddleName").ContextItemValue = value; }
        }

        public string                   FullName
        {
            get { return context.GetContextItemValue<string>("FullName"); }
            protected set { context.Acquire<string>("FullName").ContextItemValue = value; }
        }

        public string                   Position
        {
            get { return context.GetContextItemValue<string>("Position"); }
            protected set { context.Acquire<string>("Position").ContextItemValue = value; }
        }

        public string                   SystemNameOrDefault(string defaultValue)
        {
            string res;

            // The fallback is returned only when TryGetContextItemValue fails; for example
            // SystemNameOrDefault("guest") yields the stored system name if the item can be read,
            // otherwise "guest".
            return context.TryGetContextItemValue("SystemName", out res) ? res : defaultValue;
        }

        public string                   FirtsNameOrDefault(string defaultValue)
        {
            string res;

            // Same pattern as SystemNameOrDefault, keyed by "FirtsName"; the other OrDefault
            // methods below differ only in their key.
            return context.TryGetContextItemValue("FirtsName", out res) ? res : defaultValue;
        }

        public string                   LastNameOrDefault(string defaultValue)
        {
            string res;

            return context.TryGetContextItemValue("LastName", out res) ? res : defaultValue;
        }

        public string                   MiddleNameOrDefault(string defaultValue)
        {
            string res;

            return context.TryGetContextItemValue("MiddleName", out res) ? res : defaultValue;
        }

        public string                   FullNameOrDefault(string defaultValue)
        {
            string res;

            return context.TryGetContextItemValue("FullName", out res) ? res : defaultValue;
        }

        public string                   PositionOrDefault(string defaultValue)
        {
            string res;

            return context.TryGetContextItemValue("Position", out res) ? res : defaultValue;
        }

        /// <summary>
        /// Roles has no OrDefault counterpart, so the property getter is its only typed read.
        /// </summary>
        public string[]                 Roles
        {
            get { return context.GetContextItemValue<string[]>("Roles"); }
            // The array is stored as given under the key "Roles".
            protected set { context.Acquire<string[]>("Roles").ContextItemValue = value; }
        }

        #endregion

        #region IDataContext Members

        /// <summary>
        /// Every IDataContext member below forwards to the wrapper, while the typed properties
        /// above go straight to the inner context through the helper.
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

        void IDataContext.Clear()
        {
            publicContext.Clear();
        }

        bool IDataContext.IsReadOnly
        {
            get { return publicContext.IsReadOnly; }
        }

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

        IEnumerator<IDataContextItem> IEnumerable<IDataContextItem>.GetEnumerator()
        {
            return publicContext.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return publicContext.GetEnumerator();
        }

        #endregion

        #region Fields
        /// <summary>
        /// The parent passed to the constructor, exposed to derived types through
        /// InternalParentContext.
        /// </summary>
        private readonly IDataContext internalParentContext;
        /// <summary>
        /// Typed access to the inner context; the properties and OrDefault methods read and write
        /// through it.
        /// </summary>
        private readonly DataContextHelper context;
        /// <summary>
        /// Outward-facing view of the same inner context, used by every IDataContext member.
        /// </summary>
        private readonly DataContextRoWrapper publicContext;
        #endregion
    }
}
