using System;
using Microsoft.Practices.CompositeUI.BuilderStrategies;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// The start of a composite application. <see cref="Run"/> makes the builder and the root work
    /// item, lets the application add its services, builds the root up (which creates the shell),
    /// loads the modules, runs the root and hands over to <see cref="Start"/> with the action that
    /// releases the root work item afterwards.
    /// </summary>
    public abstract class CabApplication<TWorkItem>
        where TWorkItem : WorkItem, new()
    {
        private TWorkItem rootWorkItem;
        private IVisualizer visualizer;

        public TWorkItem RootWorkItem
        {
            get { return rootWorkItem; }
        }

        public void Run()
        {
            Builder builder = CreateBuilder();
            AddBuilderStrategies(builder);
            CreateRootWorkItem(builder);

            visualizer = CreateVisualizer();
            if (visualizer != null)
                visualizer.Initialize(rootWorkItem, builder);

            AddRequiredServices();
            AddServices();
            ProcessShellAssembly();
            rootWorkItem.BuildUp();
            LoadModules();
            rootWorkItem.Run();
            Start(ReleaseApplication);
        }

        /// <summary>
        /// Runs the application. <paramref name="disposeAction"/>, when given, is to be called once
        /// the application ends; it releases the root work item.
        /// </summary>
        protected abstract void Start(Action disposeAction);

        protected virtual void AddBuilderStrategies(Builder builder)
        {
        }

        /// <summary>
        /// Called with the new root work item before it is initialised as the root.
        /// </summary>
        protected virtual void BeforeInitializeRootWorkItem(WorkItem rootWorkItem)
        {
        }

        protected virtual void AddServices()
        {
        }

        protected virtual void ProcessShellAssembly()
        {
        }

        /// <summary>
        /// Loads the modules the root's <see cref="IModuleEnumerator"/> lists, when the application
        /// registered one.
        /// </summary>
        protected virtual void LoadModules()
        {
            IModuleEnumerator enumerator = rootWorkItem.Services.Get<IModuleEnumerator>();
            IModuleLoaderService loader = rootWorkItem.Services.Get<IModuleLoaderService>();
            if (enumerator != null && loader != null)
                loader.Load(rootWorkItem, enumerator.EnumerateModules());
        }

        protected virtual IVisualizer CreateVisualizer()
        {
            return null;
        }

        /// <summary>
        /// Called while the root work item is built up, before the modules load.
        /// </summary>
        protected virtual void OnRootWorkItemInitialized()
        {
        }

        protected virtual void AddUIElementAdapterFactories(IUIElementAdapterFactoryCatalog catalog)
        {
        }

        private Builder CreateBuilder()
        {
            Builder builder = new Builder();
            builder.Strategies.AddNew<EventBrokerStrategy>(BuilderStage.Initialization);
            builder.Strategies.AddNew<CommandStrategy>(BuilderStage.Initialization);
            builder.Strategies.Add(new RootWorkItemInitializationStrategy(OnRootWorkItemInitialized), BuilderStage.Initialization);
            builder.Strategies.AddNew<ObjectBuiltNotificationStrategy>(BuilderStage.PostInitialization);
            builder.Policies.SetDefault<ISingletonPolicy>(new SingletonPolicy(true));
            builder.Policies.SetDefault<ObjectBuiltNotificationPolicy>(new ObjectBuiltNotificationPolicy());
            builder.Policies.SetDefault<IDependencyResolverPolicy>(new WorkItemDependencyResolverPolicy());
            return builder;
        }

        private void CreateRootWorkItem(Builder builder)
        {
            rootWorkItem = new TWorkItem();
            BeforeInitializeRootWorkItem(rootWorkItem);
            rootWorkItem.InitializeRootWorkItem(builder);
        }

        private void AddRequiredServices()
        {
            UIElementAdapterFactoryCatalog catalog = new UIElementAdapterFactoryCatalog();
            AddUIElementAdapterFactories(catalog);
            rootWorkItem.Services.Add<IUIElementAdapterFactoryCatalog>(catalog);
            rootWorkItem.UIExtensionSites.FactoryCatalog = catalog;
        }

        private void ReleaseApplication()
        {
            rootWorkItem.Dispose();
            if (visualizer != null)
                visualizer.Dispose();
        }
    }

    /// <summary>
    /// An application with a shell: the shell is added to the root work item's items while the
    /// root is built up, so it is injected like any other object of the root.
    /// </summary>
    public abstract class CabShellApplication<TWorkItem, TShell> : CabApplication<TWorkItem>
        where TWorkItem : WorkItem, new()
    {
        private TShell shell;

        public TShell Shell
        {
            get { return shell; }
        }

        protected sealed override void OnRootWorkItemInitialized()
        {
            BeforeShellCreated();
            shell = RootWorkItem.Items.AddNew<TShell>();
            AfterShellCreated();
        }

        protected virtual void BeforeShellCreated()
        {
        }

        protected virtual void AfterShellCreated()
        {
        }
    }
}
