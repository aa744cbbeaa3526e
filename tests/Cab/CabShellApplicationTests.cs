/*
 * Runs the shell application from start to finish. RunApplication puts an instrumentation service
 * into a host container, and CabProbeApplication hands that container to the root work item before
 * initialization, adds the greeting service in AddServices, and only keeps the dispose action in
 * Start. The shell form is built with its constructor arguments taken from the root, and its named
 * DeckWorkspace and nested CabProbeView are registered as a workspace and a smart part. Later
 * tests use the running root to add smart parts, child work items, services and providers. Each
 * one ends by calling the dispose action and disposing the shell.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Infragistics.Practices.CompositeUI.WinForms;
using LorreNor.Instrumentation;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using Xunit;

namespace Tests.Cab
{
    /// <summary>
    /// The root work item as the shell application builds it: the host's services reach it through
    /// SmartInitializeWorkItem, the application adds its own, the shell form is created with
    /// its constructor parameters filled from the work item, and the shell's workspaces and smart
    /// parts are registered and injected.
    /// </summary>
    public class CabShellApplicationTests
    {
        public interface ICabGreetingService
        {
            string Greet(string name);
        }

        public class CabGreetingService : ICabGreetingService
        {
            public string Greet(string name)
            {
                // The fixed prefix lets tests compare the exact string that the view's Initialize
                // produces.
                return "Здравствуйте, " + name;
            }
        }

        /// <summary>
        /// Its WorkItem is filled through [ServiceDependency], which is how tests confirm that a
        /// presenter was built inside the root.
        /// </summary>
        public class CabProbePresenter
        {
            [ServiceDependency]
            public WorkItem WorkItem { get; set; }
        }

        [SmartPart]
        public class CabProbeView : UserControl
        {
            /// <summary>
            /// Set only by Initialize, so a non-null value proves the injection method ran and
            /// shows which work item it ran in.
            /// </summary>
            public WorkItem InitializedIn { get; private set; }
            public string Greeting { get; private set; }
            public CabProbePresenter PresenterSet { get; private set; }

            [ServiceDependency]
            public IInstrumentationService Instrumentation { get; set; }

            /// <summary>
            /// Write-only property: [CreateNew] makes the builder create a presenter and pass it
            /// here, and PresenterSet records it for assertions.
            /// </summary>
            [CreateNew]
            public CabProbePresenter Presenter
            {
                set { PresenterSet = value; }
            }

            /// <summary>
            /// Both arguments are resolved from the work item that builds the view; the greeting
            /// service is the one registered in AddServices.
            /// </summary>
            [InjectionMethod]
            public void Initialize(WorkItem workItem, ICabGreetingService greetings)
            {
                InitializedIn = workItem;
                Greeting = greetings.Greet("ЕКП");
            }
        }

        public class CabProbeShell : Form
        {
            /// <summary>
            /// Both parameters are supplied from the root work item; the first test checks that
            /// Greetings is the very instance that AddServices registered.
            /// </summary>
            public CabProbeShell(WorkItem rootWorkItem, ICabGreetingService greetings)
            {
                RootWorkItem = rootWorkItem;
                Greetings = greetings;
                Layout = new DeckWorkspace { Dock = DockStyle.Fill };
                // The workspace is registered under this name, and both the tests and
                // CabProbeController look it up as "LayoutWorkspace".
                Layout.Name = "LayoutWorkspace";
                Controls.Add(Layout);
                var panel = new Panel();
                // Placed inside a plain Panel, not directly on the form, yet the first test finds
                // it among the root's smart parts, fully injected.
                EmbeddedView = new CabProbeView { Name = "embeddedView" };
                panel.Controls.Add(EmbeddedView);
                Controls.Add(panel);
            }

            public WorkItem RootWorkItem { get; }
            public ICabGreetingService Greetings { get; }
            public DeckWorkspace Layout { get; }
            public CabProbeView EmbeddedView { get; }
        }

        private sealed class CabProbeApplication : IGFormShellApplication<WorkItem, CabProbeShell>
        {
            /// <summary>
            /// The host container passed in by RunApplication; it is the root's outside source of
            /// services.
            /// </summary>
            private readonly IServiceProvider hostServices;

            public CabProbeApplication(IServiceProvider hostServices)
            {
                this.hostServices = hostServices;
            }

            public Action DisposeAction { get; private set; }
            public IInstrumentationService InstrumentationSeenInAddServices { get; private set; }

            /// <summary>
            /// Runs before the root is initialized, so the root already has its id and the host
            /// services when AddServices reads the instrumentation service.
            /// </summary>
            protected override void BeforeInitializeRootWorkItem(WorkItem rootWorkItem)
            {
                base.BeforeInitializeRootWorkItem(rootWorkItem);
                // The id given here is what root.ID reports in the first test.
                rootWorkItem.SmartInitializeWorkItem(null, "RootWorkItem", hostServices);
            }

            protected override void AddServices()
            {
                base.AddServices();
                // Get with true throws if the service is absent, so reaching the next line proves
                // that the host service is visible from the root during AddServices.
                InstrumentationSeenInAddServices = RootWorkItem.Services.Get<IInstrumentationService>(true);
                // Registered under the interface type: the shell constructor and later lookups ask
                // for ICabGreetingService, and adding that type a second time throws, as a later
                // test shows.
                RootWorkItem.Services.AddNew<CabGreetingService, ICabGreetingService>();
            }

            // Like the shell, the run is left to the host: only the dispose action is kept.
            protected override void Start(Action disposeAction)
            {
                // The action is kept and not called, which leaves the root active. Each test calls
                // DisposeAction in its finally block to terminate the root.
                DisposeAction = disposeAction;
            }
        }

        private sealed class CabProbeController : LorreNor.Uc.Infrastructure.Interface.WorkItemController
        {
            /// <summary>
            /// Shows a CabProbeView under viewId in the workspace named LayoutWorkspace; the
            /// controller test checks that a second call with the same id returns the first view.
            /// </summary>
            public CabProbeView Show(string viewId) => ShowViewInWorkspace<CabProbeView>(viewId, "LayoutWorkspace");
        }

        /// <summary>
        /// The host instrumentation is handed back so tests can check that this same instance
        /// reaches the root and the injected views.
        /// </summary>
        private static CabProbeApplication RunApplication(out IInstrumentationService hostInstrumentation)
        {
            hostInstrumentation = new InstrumentationService();
            var host = new ServiceContainer();
            host.AddService(typeof(IInstrumentationService), hostInstrumentation);
            var application = new CabProbeApplication(host);
            // Goes through the overrides above; the overridden Start only stores the dispose
            // action, so Run returns to the test with the root still active.
            application.Run();
            return application;
        }

        [Fact]
        public void TheRootWorkItemGetsTheHostServicesAndTheShellGetsItsServicesInjected()
        {
            IInstrumentationService hostInstrumentation;
            var application = RunApplication(out hostInstrumentation);
            WorkItem root = application.RootWorkItem;
            CabProbeShell shell = application.Shell;
            try
            {
                Assert.Equal("RootWorkItem", root.ID);
                Assert.Same(hostInstrumentation, application.InstrumentationSeenInAddServices);
                Assert.Same(root, shell.RootWorkItem);
                Assert.Same(root.Services.Get<ICabGreetingService>(), shell.Greetings);
                // The shell's deck is registered under its Name property, not under the property
                // name Layout.
                Assert.Same(shell.Layout, root.Workspaces["LayoutWorkspace"]);
                Assert.Equal(WorkItemStatus.Active, root.Status);

                CabProbeView embedded = shell.EmbeddedView;
                Assert.True(root.SmartParts.ContainsObject(embedded));
                Assert.Same(root, embedded.InitializedIn);
                Assert.Equal("Здравствуйте, ЕКП", embedded.Greeting);
                Assert.Same(hostInstrumentation, embedded.Instrumentation);
                // The presenter created through [CreateNew] was itself built in the root, so its
                // service dependency points back to the root.
                Assert.Same(root, embedded.PresenterSet.WorkItem);
            }
            finally
            {
                // The dispose action terminates the root, which is checked after the finally
                // block; the shell form is disposed separately.
                application.DisposeAction();
                shell.Dispose();
            }
            Assert.Equal(WorkItemStatus.Terminated, root.Status);
        }

        [Fact]
        public void ASmartPartAddedLaterIsInjectedAndShownInTheShellsWorkspace()
        {
            IInstrumentationService hostInstrumentation;
            var application = RunApplication(out hostInstrumentation);
            WorkItem root = application.RootWorkItem;
            try
            {
                // AddNew builds the view in the root, so its injection method has set the greeting
                // before the view is shown.
                var view = root.SmartParts.AddNew<CabProbeView>("scenarioView");
                root.Workspaces["LayoutWorkspace"].Show(view);

                Assert.Equal("Здравствуйте, ЕКП", view.Greeting);
                Assert.Same(view, root.SmartParts.Get<CabProbeView>("scenarioView"));
                // Showing the view in the deck makes the deck its parent; closing it on the next
                // lines clears the parent again.
                Assert.Same(application.Shell.Layout, view.Parent);

                root.Workspaces["LayoutWorkspace"].Close(view);
                Assert.Null(view.Parent);

                // Views need not carry [SmartPart]: the task-pane views are added as they are.
                var helpView = new UserControl();
                // Add registers an existing object under an id, and its type needs no attribute.
                root.SmartParts.Add(helpView, "helpView");
                Assert.True(root.SmartParts.Contains("helpView"));
                Assert.Same(helpView, root.SmartParts.Get<UserControl>("helpView"));
            }
            finally
            {
                application.DisposeAction();
                application.Shell.Dispose();
            }
        }

        [Fact]
        public void AWorkItemWithAHiddenParentSeesOnlyItsOwnAndItsHostsServices()
        {
            IInstrumentationService hostInstrumentation;
            var application = RunApplication(out hostInstrumentation);
            WorkItem root = application.RootWorkItem;
            try
            {
                var child = new WorkItem();
                child.SmartInitializeWorkItem(root, "Subsystem", null);
                // The true argument hides the parent's services from this work item, so it sees
                // only its own services and the host container passed below.
                var isolated = new WorkItem(true, null);
                var subsystemHost = new ServiceContainer();
                subsystemHost.AddService(typeof(IInstrumentationService), hostInstrumentation);
                isolated.SmartInitializeWorkItem(root, "IsolatedSubsystem", subsystemHost);

                Assert.Same(root, child.Parent);
                Assert.Same(root.WorkItems["Subsystem"], child);
                // Every standard subsystem comes with the same id.
                var another = new WorkItem();
                another.SmartInitializeWorkItem(root, "Subsystem", null);
                Assert.Equal("Subsystem", another.ID);
                Assert.Same(root, another.Parent);
                // A second child with an id already in use does not replace the first under that
                // key, although it still reports that id and the root as its parent.
                Assert.Same(child, root.WorkItems["Subsystem"]);
                Assert.NotNull(child.Services.Get<ICabGreetingService>());
                // Plain Get returns null for an absent service, while the true overload on the
                // next line throws ServiceMissingException instead.
                Assert.Null(isolated.Services.Get<ICabGreetingService>());
                Assert.Same(hostInstrumentation, isolated.Services.Get<IInstrumentationService>());
                Assert.Throws<ServiceMissingException>(() => isolated.Services.Get<ICabGreetingService>(true));
                // Even with its parent's services hidden, the isolated work item still reports the
                // root as its root work item.
                Assert.Same(root, isolated.RootWorkItem);
            }
            finally
            {
                application.DisposeAction();
                application.Shell.Dispose();
            }
        }

        [Fact]
        public void AServiceIsRegisteredOnceAndAnOnDemandServiceIsBuiltOnFirstUse()
        {
            IInstrumentationService hostInstrumentation;
            var application = RunApplication(out hostInstrumentation);
            WorkItem root = application.RootWorkItem;
            try
            {
                // ICabGreetingService was already added in AddServices, so a second registration
                // of that type throws.
                Assert.Throws<ArgumentException>(() => root.Services.Add<ICabGreetingService>(new CabGreetingService()));

                // An on-demand service already counts as contained, but the presenter is built
                // only at the first Get, in the root, and later Gets return that same instance.
                root.Services.AddOnDemand<CabProbePresenter>();
                Assert.True(root.Services.Contains<CabProbePresenter>());
                var presenter = root.Services.Get<CabProbePresenter>();
                Assert.Same(root, presenter.WorkItem);
                Assert.Same(presenter, root.Services.Get<CabProbePresenter>());

                // The wrapper exposes the same services, but an absent one surfaces as
                // KeyNotFoundException rather than as null.
                LorreNor.Shared.IServiceCollection wrapped = root.Services.WrapIntoServiceCollection(false);
                Assert.Same(presenter, wrapped.Get<CabProbePresenter>());
                Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => wrapped.Get<IDisposable>());
            }
            finally
            {
                application.DisposeAction();
                application.Shell.Dispose();
            }
        }

        [Fact]
        public void AControllerShowsTheViewOfAnIdOnceAndReusesItAfterwards()
        {
            IInstrumentationService hostInstrumentation;
            var application = RunApplication(out hostInstrumentation);
            WorkItem root = application.RootWorkItem;
            try
            {
                // The controller works in the root and relies on the shell having registered
                // LayoutWorkspace there.
                var controller = new CabProbeController { WorkItem = root };
                CabProbeView view = controller.Show("scenarioView");

                // A second call with the same id returns the view already held under that id
                // instead of creating another one.
                Assert.Same(view, controller.Show("scenarioView"));
                Assert.Same(view, root.SmartParts.Get<CabProbeView>("scenarioView"));
            }
            finally
            {
                application.DisposeAction();
                application.Shell.Dispose();
            }
        }

        [Fact]
        public void AProviderRegisteredUnderItsOwnTypeIsFoundAndCanBeRemoved()
        {
            // A bare root with a plain builder and no application is enough to exercise the
            // provider collection.
            var root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            var greetings = new CabGreetingService();

            // Added without a type, so the provider is keyed by its own concrete type, and both
            // lookup and removal use CabGreetingService rather than the interface.
            root.Providers.Add(greetings);
            Assert.Same(greetings, Assert.Single(root.Providers.GetProviders<CabGreetingService>(SearchMode.Local)));

            root.Providers.Remove(typeof(CabGreetingService));
            Assert.Empty(root.Providers.GetProviders<CabGreetingService>(SearchMode.Local));
        }
    }
}
