using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Practices.CompositeUI.BuilderStrategies;
using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.ObjectBuilder;
using LorreNor.Uc.Cab.Extension;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// A unit of the application: its services, items, smart parts, workspaces, commands, event
    /// topics, UI extension sites, state and child work items. A child sees its parent's
    /// services, commands and workspaces unless the parent is hidden (<see cref="HideParent"/>);
    /// a work item with a hidden parent gets the root's internal services of its own.
    /// </summary>
    [DebuggerDisplay("WorkItem: {ID} ({Status})")]
    public class WorkItem : IBuilderAware, IDisposable
    {
        private readonly bool hideParent;
        private IServiceProvider outerServiceProvider;
        private IBuilder<BuilderStage> builder;
        private Locator locator;
        private LifetimeContainer lifetime;
        private WorkItem parent;
        private string id;
        private WorkItemStatus status = WorkItemStatus.Inactive;
        private bool initialized;
        private bool disposed;
        private State state;

        private ServiceCollection services;
        private ManagedObjectCollection<object> items;
        private ManagedObjectCollection<object> smartParts;
        private ManagedObjectCollection<WorkItem> workItems;
        private ManagedObjectCollection<IWorkspace> workspaces;
        private CommandCollection commands;
        private ManagedObjectCollection<EventTopic> eventTopics;
        private UIExtensionSiteCollection uiExtensionSites;
        private ProviderCollection providers;
        private CommandHandlerCollection commandHandlers;
        private CommandChangedHandlerCollection commandChangedHandlers;
        private readonly object handlersLock = new object();
        private readonly object syncObject = new object();

        public WorkItem()
            : this(false, null)
        {
        }

        /// <param name="hideParent">True makes the work item start a service and command scope of
        /// its own, not seeing its parent's.</param>
        /// <param name="serviceProvider">Outside services, asked after the work item's own (and its
        /// parent's) services.</param>
        public WorkItem(bool hideParent, IServiceProvider serviceProvider)
        {
            this.hideParent = hideParent;
            this.outerServiceProvider = serviceProvider;
        }

        #region Events

        public event EventHandler Activated;
        public event EventHandler Deactivated;
        public event EventHandler Terminated;
        public event EventHandler Disposed;

        #endregion

        #region Properties

        public bool HideParent
        {
            get { return hideParent; }
        }

        public string ID
        {
            get { return id; }
        }

        public WorkItem Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// The top work item of the hierarchy (the work item itself when it has no parent).
        /// </summary>
        public WorkItem RootWorkItem
        {
            get
            {
                WorkItem current = this;
                while (current.parent != null)
                    current = current.parent;
                return current;
            }
        }

        public WorkItemStatus Status
        {
            get { return status; }
        }

        public bool IsInitialized
        {
            get { return initialized; }
        }

        /// <summary>
        /// The object code working with this work item from several threads locks on.
        /// </summary>
        public object SyncObject
        {
            get { return syncObject; }
        }

        public State State
        {
            get
            {
                if (state == null)
                    state = new State(id);
                return state;
            }
        }

        public ServiceCollection Services
        {
            get { EnsureInitialized(); return services; }
        }

        public ManagedObjectCollection<object> Items
        {
            get { EnsureInitialized(); return items; }
        }

        public ManagedObjectCollection<object> SmartParts
        {
            get { EnsureInitialized(); return smartParts; }
        }

        public ManagedObjectCollection<WorkItem> WorkItems
        {
            get { EnsureInitialized(); return workItems; }
        }

        public ManagedObjectCollection<IWorkspace> Workspaces
        {
            get { EnsureInitialized(); return workspaces; }
        }

        public CommandCollection Commands
        {
            get { EnsureInitialized(); return commands; }
        }

        /// <summary>
        /// Event topics are shared by the whole hierarchy and kept by the root work item.
        /// </summary>
        public ManagedObjectCollection<EventTopic> EventTopics
        {
            get
            {
                EnsureInitialized();
                return parent != null ? RootWorkItem.EventTopics : eventTopics;
            }
        }

        public UIExtensionSiteCollection UIExtensionSites
        {
            get { EnsureInitialized(); return uiExtensionSites; }
        }

        public IProviderCollection Providers
        {
            get { EnsureInitialized(); return providers; }
        }

        protected IBuilder<BuilderStage> Builder
        {
            get { return builder; }
        }

        internal IReadWriteLocator Locator
        {
            get { return locator; }
        }

        internal ILifetimeContainer Lifetime
        {
            get { return lifetime; }
        }

        /// <summary>
        /// Handlers of the commands, registered from the [CommandHandler] methods of the objects built in
        /// this work item.
        /// </summary>
        internal CommandHandlerCollection CommandHandlers
        {
            get
            {
                lock (handlersLock)
                    return commandHandlers ?? (commandHandlers = new CommandHandlerCollection(this));
            }
        }

        /// <summary>
        /// Handlers of command status changes ([CommandChangedHandler] methods).
        /// </summary>
        internal CommandChangedHandlerCollection CommandChangedHandlers
        {
            get
            {
                lock (handlersLock)
                    return commandChangedHandlers ?? (commandChangedHandlers = new CommandChangedHandlerCollection(this));
            }
        }

        internal bool HasCommandHandlers
        {
            get { lock (handlersLock) return commandHandlers != null; }
        }

        internal bool HasCommandChangedHandlers
        {
            get { lock (handlersLock) return commandChangedHandlers != null; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Makes this work item the root of an application that builds with <paramref name="builder"/>.
        /// </summary>
        public void InitializeRootWorkItem(IBuilder<BuilderStage> builder)
        {
            if (builder == null) throw new ArgumentNullException("builder");
            if (initialized)
                throw new InvalidOperationException("The work item is already initialized.");
            this.builder = builder;
            if (id == null)
                id = "RootWorkItem";
            InitializeFields(null);
            InitializeRootWorkItemInternalServices();
        }

        /// <summary>
        /// Sets the work item up under <paramref name="parentWorkItem"/> with the id and the outside
        /// services given (services of its own come first, then the parent's unless hidden, then
        /// the outside ones). Without a parent only the id and the outside services are kept; the
        /// application completes such a root with <see cref="InitializeRootWorkItem"/>.
        /// </summary>
        internal virtual void SmartInitializeWorkItem(WorkItem parentWorkItem, string id, IServiceProvider serviceProvider)
        {
            if (serviceProvider != null)
                outerServiceProvider = serviceProvider;
            if (parentWorkItem == null)
            {
                if (id != null)
                    this.id = id;
                return;
            }
            // Several subsystems come with the same id: the id names the work item, and the
            // parent keys it by the id only while the id is free there.
            this.id = id;
            parentWorkItem.WorkItems.Add(this, id != null && !parentWorkItem.WorkItems.Contains(id) ? id : null);
        }

        /// <summary>
        /// Adds the services every root (and every work item with a hidden parent) has.
        /// </summary>
        protected virtual void InitializeRootWorkItemInternalServices()
        {
            services.AddNew<ModuleLoaderService, IModuleLoaderService>();
            services.AddNew<WorkItemActivationService, IWorkItemActivationService>();
        }

        /// <summary>
        /// Called by the collection that adds this work item to <paramref name="parentWorkItem"/>.
        /// </summary>
        internal void InitializeAsChild(WorkItem parentWorkItem, string id)
        {
            if (parentWorkItem == null) throw new ArgumentNullException("parentWorkItem");
            if (initialized)
                throw new InvalidOperationException("The work item is already initialized.");
            this.builder = parentWorkItem.builder;
            this.parent = parentWorkItem;
            if (this.id == null)
                this.id = id;
            InitializeFields(hideParent ? null : parentWorkItem);
            if (hideParent)
                InitializeRootWorkItemInternalServices();
            BuildUp();
        }

        private void InitializeFields(WorkItem visibleParent)
        {
            locator = visibleParent == null ? new Locator() : new Locator(visibleParent.locator);
            lifetime = new LifetimeContainer();
            locator.Add(new DependencyResolutionLocatorKey(typeof(WorkItem), null), this);
            locator.Add(typeof(ILifetimeContainer), lifetime);

            services = new ServiceCollection(lifetime, locator, builder,
                visibleParent == null ? null : visibleParent.services, () => outerServiceProvider);
            items = new ManagedObjectCollection<object>(lifetime, locator, builder, SearchMode.Local, null, null);
            smartParts = new SmartPartCollection(lifetime, locator, builder);
            workItems = new ManagedObjectCollection<WorkItem>(lifetime, locator, builder, SearchMode.Local, null, null);
            workspaces = new ManagedObjectCollection<IWorkspace>(lifetime, locator, builder, SearchMode.Up, null, null,
                visibleParent == null ? null : visibleParent.workspaces);
            commands = new CommandCollection(lifetime, locator, builder, SearchMode.Up,
                delegate(Type t, string commandName) { return new Command(commandName, this); }, null,
                visibleParent == null ? null : visibleParent.commands);
            eventTopics = new ManagedObjectCollection<EventTopic>(lifetime, locator, builder, SearchMode.Local,
                delegate(Type t, string topicName) { return new EventTopic(topicName); }, null);
            uiExtensionSites = new UIExtensionSiteCollection(visibleParent == null ? null : visibleParent.uiExtensionSites);
            providers = new ProviderCollection(lifetime, locator, builder, visibleParent == null ? null : visibleParent.providers);
            initialized = true;
        }

        private void EnsureInitialized()
        {
            if (!initialized)
                throw new InvalidOperationException("The work item is not initialized: add it to a parent or initialize it as a root.");
        }

        /// <summary>
        /// Runs the builder strategies over the work item itself (event topics, commands, notifications).
        /// </summary>
        public void BuildUp()
        {
            EnsureInitialized();
            builder.BuildUp(locator, GetType(), id, this);
        }

        public virtual void OnBuiltUp(string id)
        {
            if (this.id == null)
                this.id = id;
        }

        public virtual void OnTearingDown()
        {
        }

        #endregion

        #region Running and state

        /// <summary>
        /// Starts the work item: <see cref="OnRunStarted"/> runs, then it is activated.
        /// </summary>
        public void Run()
        {
            EnsureInitialized();
            OnRunStarted();
            Activate();
        }

        protected virtual void OnRunStarted()
        {
        }

        public void Activate()
        {
            ChangeStatus(WorkItemStatus.Active);
        }

        public void Deactivate()
        {
            ChangeStatus(WorkItemStatus.Inactive);
        }

        private void ChangeStatus(WorkItemStatus newStatus)
        {
            if (status == WorkItemStatus.Terminated)
                throw new InvalidOperationException("The work item is terminated.");
            if (status == newStatus)
                return;
            status = newStatus;
            IWorkItemActivationService activation = initialized ? services.Get<IWorkItemActivationService>() : null;
            if (activation != null)
                activation.ChangeStatus(this);
            EventHandler handler = newStatus == WorkItemStatus.Active ? Activated : Deactivated;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing || disposed)
                return;
            disposed = true;
            status = WorkItemStatus.Terminated;
            EventHandler terminated = Terminated;
            if (terminated != null)
                terminated(this, EventArgs.Empty);

            if (initialized)
            {
                if (parent != null && parent.initialized && parent.workItems.ContainsObject(this))
                    parent.workItems.Remove(this);
                builder.TearDown(locator, this);
                List<object> owned = new List<object>(lifetime);
                owned.Reverse();
                foreach (object item in owned)
                {
                    if (ReferenceEquals(item, this))
                        continue;
                    builder.TearDown(locator, item);
                }
                lifetime.Remove(this);
                lifetime.Dispose();
                if (commandHandlers != null)
                    commandHandlers.Clean();
                if (commandChangedHandlers != null)
                    commandChangedHandlers.Clean();
            }

            EventHandler disposedHandler = Disposed;
            if (disposedHandler != null)
                disposedHandler(this, EventArgs.Empty);
        }

        #endregion
    }
}
