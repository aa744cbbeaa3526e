/*
 * Describes one window close as a data context. It holds a fixed primary close (mode, reason,
 * originator, advanced reason and originator strings, message), a current reason and originator
 * that start equal to the primary ones but can be reassigned, a confirm flag, a user message and a
 * feature context. Every value is a typed item in internalContext, a DataContextHelper over a new
 * DataContext, and the IDataContext members of this object forward to a DataContextRoWrapper over
 * that helper. All constructors chain to the seven-argument one, which fills the items and then
 * calls the virtual Initialize; AttachFeatureContext can set the feature context once afterwards.
 */
using System;
using System.Collections.Generic;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    [Serializable]
    public class WindowCloseContextBase : IDataContext
    {
        #region private fields

        /// <summary>
        /// The current reason and originator items are seeded from the constructor arguments and
        /// stay writable through their properties.
        /// </summary>
        private readonly ITypedDataContextItem<WindowCloseOriginator> currentCloseOriginatorItem;

        private readonly ITypedDataContextItem<WindowCloseReason> currentCloseReasonItem;

        /// <summary>
        /// The primary items are only read, through get-only properties, after construction.
        /// </summary>
        private readonly ITypedDataContextItem<WindowCloseMode> primaryCloseModeItem;

        private readonly ITypedDataContextItem<WindowCloseOriginator> primaryCloseOriginatorItem;

        private readonly ITypedDataContextItem<WindowCloseReason> primaryCloseReasonItem;

        private readonly ITypedDataContextItem<string> primaryAdvancedCloseReasonItem;

        private readonly ITypedDataContextItem<string> primaryAdvancedCloseOriginatorItem;

        private readonly ITypedDataContextItem<string> primaryCloseMessageItem;

        /// <summary>
        /// Every explicit IDataContext member goes through this wrapper; internalContext is used
        /// directly only by this class and its subclasses.
        /// </summary>
        private readonly DataContextRoWrapper context;

        /// <summary>
        /// Starts null; only its TypedReadOnly form is placed in the context, and
        /// AttachFeatureContext writes the value.
        /// </summary>
        private readonly ITypedDataContextItem<FeatureContextBase> featureContextItem;

        private readonly DataContextHelper internalContext;

        private readonly ITypedDataContextItem<MessageInfoContext> userMessageInfoItem;

        private readonly ITypedDataContextItem<bool> userMustConfirmCloseItem;

        #endregion

        #region constructors
        /// <summary>
        /// No parent, Normal mode, and empty advanced reason, advanced originator and close
        /// message.
        /// </summary>
        public WindowCloseContextBase(WindowCloseReason reason,
            WindowCloseOriginator originator)
            : this(null, WindowCloseMode.Normal, reason,
                originator, string.Empty, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Same as the main constructor, with no parent context.
        /// </summary>
        public WindowCloseContextBase(WindowCloseMode mode,
            WindowCloseReason reason,
            WindowCloseOriginator originator,
            string advancedReason,
            string advancedOriginator,
            string closeMessage)
            : this(null, mode, reason, originator, advancedReason, advancedOriginator, closeMessage)
        {

        }

        /// <summary>
        /// With a parent: Normal mode and empty strings for the three text values.
        /// </summary>
        public WindowCloseContextBase(IDataContext parentContext,
            WindowCloseReason reason,
            WindowCloseOriginator originator)
            : this(parentContext, WindowCloseMode.Normal, reason,
                originator, string.Empty, string.Empty, string.Empty)
        {

        }
        /// <summary>
        /// Main constructor: builds the helper and wrapper, then creates the items, adds them, and
        /// calls Initialize last.
        /// </summary>
        public WindowCloseContextBase(IDataContext parentContext,
            WindowCloseMode mode,
            WindowCloseReason reason,
            WindowCloseOriginator originator,
            string advancedReason,
            string advancedOriginator,
            string closeMessage)
        {

            // The context name uses the runtime type, so a subclass gets its own name; for a
            // subclass My.Close with no parent it is "Context: My.Close[NoParent]".
            internalContext = new DataContextHelper(
                new DataContext(string.Format("Context: {0}[{1}]",
                    GetType().FullName, (parentContext == null ? "NoParent" : parentContext.Name)), parentContext, true));

            // Only CanAddItem is set on the options; the other options keep their defaults.
            context = new DataContextRoWrapper(internalContext, new DataContextRoWrapperOptions
            {
                CanAddItem = true
            });

            // Built as a plain TypedDataContextItem holding null, unlike the other items, which
            // are ValidatableDataContextItem instances.
            featureContextItem = new TypedDataContextItem<FeatureContextBase>("FeatureContext", null);
            userMustConfirmCloseItem = new ValidatableDataContextItem<bool>("UserMustConfirmClose", false);
            userMessageInfoItem = new ValidatableDataContextItem<MessageInfoContext>("UserMessageInfo");

            // primary close
            primaryCloseModeItem = new ValidatableDataContextItem<WindowCloseMode>("PrimaryCloseMode", mode);
            primaryCloseReasonItem = new ValidatableDataContextItem<WindowCloseReason>("PrimaryCloseReason", reason);
            primaryCloseOriginatorItem = new ValidatableDataContextItem<WindowCloseOriginator>("PrimaryCloseOriginator", originator);
            primaryAdvancedCloseReasonItem = new ValidatableDataContextItem<string>("PrimaryAdvancedCloseReason", advancedReason);
            primaryAdvancedCloseOriginatorItem = new ValidatableDataContextItem<string>("PrimaryAdvancedCloseOriginator", advancedOriginator);
            primaryCloseMessageItem = new ValidatableDataContextItem<string>("PrimaryCloseMessage", closeMessage);

            // current close
            currentCloseReasonItem = new ValidatableDataContextItem<WindowCloseReason>("CurrentCloseReason", reason);
            currentCloseOriginatorItem = new ValidatableDataContextItem<WindowCloseOriginator>("CurrentCloseOriginator", originator);

            // fill internal context
            InternalContext.Add(currentCloseOriginatorItem);
            InternalContext.Add(currentCloseReasonItem);

            InternalContext.Add(primaryCloseModeItem);
            InternalContext.Add(primaryCloseReasonItem);
            InternalContext.Add(primaryCloseOriginatorItem);
            InternalContext.Add(primaryAdvancedCloseReasonItem);
            InternalContext.Add(primaryAdvancedCloseOriginatorItem);
            InternalContext.Add(primaryCloseMessageItem);

            internalContext.Add(userMessageInfoItem);
            internalContext.Add(userMustConfirmCloseItem);

            // last
            internalContext.Add(featureContextItem.TypedReadOnly);
            // Called once every item is in the context, so an override can add items or read
            // values; in a subclass it runs before that subclass's constructor body.
            Initialize();
        }
        #endregion

        #region public methods
        /// <summary>
        /// Gives subclasses the helper for adding their own items in Initialize.
        /// </summary>
        protected DataContextHelper InternalContext
        {
            get { return internalContext; }
        }

        /// <summary>
        /// Null until AttachFeatureContext succeeds.
        /// </summary>
        public FeatureContextBase FeatureContext
        {
            get { return featureContextItem.ContextItemValue; }
        }

        public WindowCloseMode PrimaryCloseMode => primaryCloseModeItem.ContextItemValue;

        public WindowCloseReason PrimaryCloseReason => primaryCloseReasonItem.ContextItemValue;

        public WindowCloseOriginator PrimaryCloseOriginator => primaryCloseOriginatorItem.ContextItemValue;

        public string PrimaryAdvancedCloseReason => primaryAdvancedCloseReasonItem.ContextItemValue;

        public string PrimaryAdvancedCloseOriginator => primaryAdvancedCloseOriginatorItem.ContextItemValue;

        public string PrimaryCloseMessage => primaryCloseMessageItem.ContextItemValue;

        /// <summary>
        /// Setting this changes only the current item; PrimaryCloseReason keeps the constructor
        /// value.
        /// </summary>
        public WindowCloseReason CurrentCloseReason
        {
            get { return currentCloseReasonItem.ContextItemValue; }
            set { currentCloseReasonItem.ContextItemValue = value; }
        }

        public WindowCloseOriginator CurrentCloseOriginator
        {
            get { return currentCloseOriginatorItem.ContextItemValue; }
            set { currentCloseOriginatorItem.ContextItemValue = value; }
        }

        public bool UserMustConfirmClose
        {
            get { return userMustConfirmCloseItem.ContextItemValue; }
            set { userMustConfirmCloseItem.ContextItemValue = value; }
        }

        public MessageInfoContext UserMessageInfo
        {
            get { return userMessageInfoItem.ContextItemValue; }
            set { userMessageInfoItem.ContextItemValue = value; }
        }

        /// <summary>
        /// Each IDataContext member is implemented explicitly, so it can be reached only through an
        /// IDataContext reference, and it forwards to the wrapper, not to internalContext.
        /// </summary>
        string IDataContext.Name => context.Name;

        bool IDataContext.HideParentContext => context.HideParentContext;

        IDataContext IDataContext.ParentContext => context.ParentContext;

        IDataContext IDataContext.CreateChildContext(string name)
        {
            return context.CreateChildContext(name);
        }

        IDataContext IDataContext.CreateChildContext(string name, bool hideParentContext)
        {
            return context.CreateChildContext(name, hideParentContext);
        }

        int IDataContext.Count => context.Count;

        void IDataContext.Clear()
        {
            context.Clear();
        }

        bool IDataContext.IsReadOnly => context.IsReadOnly;

        void IDataContext.Add(IDataContextItem item)
        {
            context.Add(item);
        }

        void IDataContext.AddRange(IEnumerable<IDataContextItem> items)
        {
            context.AddRange(items);
        }

        bool IDataContext.Remove(IDataContextItem item)
        {
            return context.Remove(item);
        }

        bool IDataContext.Remove(string name)
        {
            return context.Remove(name);
        }

        bool IDataContext.Contains(string name)
        {
            return context.Contains(name);
        }

        bool IDataContext.Contains(string name, bool localOnly)
        {
            return context.Contains(name, localOnly);
        }

        bool IDataContext.Contains(IDataContextItem item, bool localOnly)
        {
            return context.Contains(item, localOnly);
        }

        IDataContextItem IDataContext.GetItem(string name)
        {
            return context.GetItem(name);
        }

        IDataContextItem IDataContext.GetItem(string name, bool localOnly)
        {
            return context.GetItem(name, localOnly);
        }

        bool IDataContext.TryGetItem(string name, out IDataContextItem item)
        {
            return context.TryGetItem(name, out item);
        }

        bool IDataContext.TryGetItem(string name, bool localOnly, out IDataContextItem item)
        {
            return context.TryGetItem(name, localOnly, out item);
        }

        bool IDataContext.IsDisposed => context.IsDisposed;

        /// <summary>
        /// Both enumerators come from the wrapper.
        /// </summary>
        IEnumerator<IDataContextItem> IEnumerable<IDataContextItem>.GetEnumerator()
        {
            return context.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return context.GetEnumerator();
        }

        /// <summary>
        /// Empty by default; the constructor calls it after all items are added.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Attaches the feature context once. A null argument throws ArgumentNullException, and any
        /// later call throws InvalidOperationException, even with the same instance.
        /// </summary>
        public void AttachFeatureContext(FeatureContextBase featureContext)
        {
            if (featureContext == null)
                throw new ArgumentNullException("featureContext");

            if (featureContextItem.ContextItemValue != null)
                throw new InvalidOperationException("A Feature context already attached.");

            featureContextItem.ContextItemValue = featureContext;
        }
        #endregion
    }
}
