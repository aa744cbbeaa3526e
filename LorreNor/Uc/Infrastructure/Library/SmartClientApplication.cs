/*
 * Runs the desktop client as a CompositeUI shell application on top of a root service provider
 * that must also be an IServiceCollection. AddServices takes host services from that collection,
 * builds the client's internal services in dependency order and registers them on the root work
 * item. Start depends on it, because it uses the windows manager stored there. AfterShellCreated
 * publishes the UI thread and shell to shared state, and Start hands StartApplication to the host
 * engine as its run method. While that runs, a 15-second periodic action moves AskContinueWorking
 * onto the UI thread, which turns a pending hosting request into an alert offering to close the
 * shell.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LorreNor.ExceptionHandling;
using LorreNor.Instrumentation;
using LorreNor.Uc.Configuration;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using Microsoft.Practices.ObjectBuilder;
using LorreNor.Uc.Infrastructure.Library.BuilderStrategies;
using Infragistics.Practices.CompositeUI.WinForms;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Library.Services;
using LorreNor.Uc.Infrastructure.Library.Providers;
using Microsoft.Practices.CompositeUI;
using System.Diagnostics;
using LanneTra;
using LorreNor.Uc.Infrastructure.Library.VirtualSubsystem;
using LorreNor.Uc.Infrastructure.Layout;
using System.Threading.Tasks;
using System.Threading;
using LorreNor.GenericHost;
using LorreNor.GenericPlatform;
using LorreNor.Factory;
using LanneTra.Configuration;
using Infragistics.Win;
using LanneTra.Security.Authorization;
using LorreNor.Alerting;
namespace LorreNor.Uc.Infrastructure.Library
{
    /// <summary>
    /// TWorkItem needs a parameterless constructor and TShell must be a Form. The class also acts
    /// as the ISubsystemLoader and registers itself under that interface in AddServices.
    /// </summary>
    internal abstract class SmartClientApplication<TWorkItem, TShell> : IGFormShellApplication<TWorkItem, TShell>, ISubsystemLoader
        where TWorkItem : WorkItem, new()
        where TShell : Form
    {
        /// <summary>
        /// The short and full names of the client, passed into the context of the private virtual
        /// subsystem built in AddServices.
        /// </summary>
        private const string StrUnifiedClientShortName = "ЕКП";
        private const string StrUnifiedClientFullName = "Единое Клиентское Приложение";
        private InitializeApplication applicationModule;
        private IExceptionHandlingService exceptionHandlingService;
        /// <summary>
        /// Filled in lazily from the root collection, by AddServices or by Start, whichever finds
        /// it still null first.
        /// </summary>
        private IHostInfoService hostInfoService;
        private IHostingService hostingService;
        private IInstrumentationService instrumentationService;
        /// <summary>
        /// Created in the constructor so that it already exists when AddServices registers it on
        /// the root work item.
        /// </summary>
        private readonly LorreNor.Shared.IContextService contextService;
        /// <summary>
        /// Created in Start, started and stopped by StartApplication, and polled by Action for its
        /// Terminating flag.
        /// </summary>
        private RegularShellActionService regularShellActionService;
        private SubsystemManagerService subsystemManagerService;
        private UcMessageService ucMessageService;
        /// <summary>
        /// Assigned only in AddServices, yet Start, StartApplication and Action all dereference it,
        /// so AddServices must run before them.
        /// </summary>
        private IWindowsManagerInternalService windowsManagerInternal;
        /// <summary>
        /// The dispose callback handed to Start, invoked once in StartApplication's finally block
        /// after the base start has ended.
        /// </summary>
        private Action disposeAction;
        protected SmartClientApplication(IServiceProvider rootServiceProvider)
        {
            // The same provider is later cast to IServiceCollection and
            // IReadOnlyServiceCollection, so a provider that is not a collection fails with
            // InvalidCastException in AddServices or Start.
            this.RootServiceProvider = rootServiceProvider ?? throw new ArgumentNullException("rootServiceProvider");
            // The context service resolves the instrumentation service from this provider at
            // construction time.
            this.contextService = new UcContextService((IServiceProvider)rootServiceProvider);
        }
        protected IServiceProvider RootServiceProvider { get; }
        protected override ShowInkButton ProvideInkSupport => ShowInkButton.WhenInkAvailable;
        protected override void AddBuilderStrategies(Builder builder)
        {
            base.AddBuilderStrategies(builder);
            // Added after the base strategies, at the Initialization stage of the builder.
            builder.Strategies.AddNew<RegisterCommandStrategy>(BuilderStage.Initialization);
        }
        protected override void AddServices()
        {
            base.AddServices();
            var rootPublisher = (IServiceCollection)this.RootServiceProvider;
            // The hosting service comes from the root publisher of the collection, not from the
            // collection itself; AskContinueWorking later polls it for requests.
            this.hostingService = GenericHostHelpers.GetRootPublisher((IReadOnlyServiceCollection)rootPublisher).GetService<IHostingService>();
            // Passing true makes the lookup insist that the service already exists. The instance
            // is kept for the periodic action and registered on the root work item.
            var instrumentationService = RootWorkItem.Services.Get<IInstrumentationService>(true);
            this.instrumentationService = instrumentationService;
            RootWorkItem.Services.Add<IInstrumentationService>(instrumentationService);
            RootWorkItem.Services.Add<LorreNor.Shared.IContextService>(this.contextService);
            this.exceptionHandlingService = ((IReadOnlyServiceCollection)rootPublisher).Get<IExceptionHandlingService>();
            // A static assignment, so every caller of UcExceptionPolicy in the process uses this
            // handling service from here on.
            UcExceptionPolicy.Service = this.exceptionHandlingService;
            var exceptionPolicy = ((IReadOnlyServiceCollection)rootPublisher).Get<LorreNor.ExceptionHandling.IExceptionPolicy>();
            RootWorkItem.Services.Add<LorreNor.ExceptionHandling.IExceptionPolicy>(exceptionPolicy);
            RootWorkItem.Services.Add<IExceptionHandlingService>(this.exceptionHandlingService);
            RootWorkItem.Services.AddNew<ShellRequestsQueueService>();
            // A fresh Guid is used on each start. The PrivateId of this instance later scopes the
            // private windows, visual state and options services.
            var privateSubsystemInstanceInfo = new PrivateVirtualSubsystemInstanceInfo(Guid.NewGuid(), new InstanceProvider(
                new SubsystemInstanceInfoContext(
                    "PrivSS: UC",
                    StrUnifiedClientShortName,
                    StrUnifiedClientFullName)));
            privateSubsystemInstanceInfo.Info.PresentationContext.WindowListTitle =
            "Служебные приложения";
            var resourceManagersService = new UcResourceManagersService(null);
            RootWorkItem.Services.Add<IUcResourceManagersService>(resourceManagersService);
            resourceManagersService.Add("RecourceManager: LorreNor.Uc.Infrastructure.Resources",
            CorLib.Uc.Resources.Properties.Resources.ResourceManager);
            // The message service is created in the root work item and the same instance is also
            // published to the root collection, so host-level code reaches the one the shell uses.
            this.ucMessageService = RootWorkItem.Services.AddNew<UcMessageService, IUcMessageService>();
            rootPublisher.Add<IUcMessageService>(RootWorkItem.Services.Get<IUcMessageService>());
            RootWorkItem.Services.AddNew<SubsystemsRuntimeInfoService, ISubsystemsRuntimeInfoService>();
            RootWorkItem.Services.Add<IUcSmartOptionsService>(new UcSmartOptionsService());
            // The integration is created through the default factory and initialized against the
            // root work item. It is registered under its runtime type rather than an interface, so
            // lookups must ask for that concrete type.
            var integration = FactoryServiceHelpers.CreateInstance<ICoreUcIntegration>(FactoryService.Default);
            integration.Initialize(RootWorkItem);
            RootWorkItem.Services.Add(integration.GetType(), integration);
            var gpIntegration = new GenericPlatformUnifiedClientIntegrationService((WorkItem)RootWorkItem);
            RootWorkItem.Services.Add<IGenericPlatformUnifiedClientIntegrationService>(gpIntegration);
            this.subsystemManagerService = new SubsystemManagerService(RootWorkItem, privateSubsystemInstanceInfo);
            // Only the newest declared configuration version is read; the window title and the log
            // limits below come from it.
            var lastConfigurationVersion = LanneTra.Configuration.ConfigurationDeclaration.ConfigurationVersions.LastOrDefault();
            var unifiedAppConfig = ConfigurationDeclaration.Take<CorLibUcConfiguration>(lastConfigurationVersion);
            var applicationTitle = unifiedAppConfig.ApplicationTitle;
			var windowTitleInfo = new ApplicationWindowTitleInfo(applicationTitle);
            subsystemManagerService.UnifiedClientInfo.FeatureContext.WindowTitleInfo = windowTitleInfo;
            // The log name fragment is simply the application name taken from the window title
            // info set just above.
            subsystemManagerService.UnifiedClientInfo.FeatureContext.LogNameFragment =
                subsystemManagerService.UnifiedClientInfo.FeatureContext.WindowTitleInfo.ApplicationName;
            subsystemManagerService.UnifiedClientInfo.FeatureContext.MaxLogDays = unifiedAppConfig.MaxLogDays;
            subsystemManagerService.UnifiedClientInfo.FeatureContext.MaxLogSize = unifiedAppConfig.MaxLogSize;
            RootWorkItem.Services.Add<ISubsystemManagerService>(subsystemManagerService);
            // Первоначальная инициализация текущего состояния приложения.
            var optionsCache = RootWorkItem.Services.AddNew<UcOptionsInternalService, IUcOptionsInternalService>();
            var currentVisualSkin = RootWorkItem.Services.AddNew<UcVisualStateInternalService, IUcVisualStateInternalService>();
            //Предоставление сервисе навигации по подсистемам для загрузки активного рабочего места
            var subsystemNavigationService =
                RootWorkItem.Services.AddNew<SubsystemNavigationInternalService, ISubsystemNavigationInternalService>();
            RootWorkItem.Services.AddNew<CnsManagerInternalService, ICnsManagerInternalService>();
            RootWorkItem.Services.AddNew<VesManagerInternalService, IVesManagerInternalService>();
            // One windows manager instance is registered under two interfaces: as the internal
            // manager, and cast to IWindowsTreeService.
            this.windowsManagerInternal =
                RootWorkItem.Services.AddNew<WindowsManagerInternalService, IWindowsManagerInternalService>();
            RootWorkItem.Services.Add<IWindowsTreeService>((IWindowsTreeService)this.windowsManagerInternal);
            var printService = new GenericPrintService();
            RootWorkItem.Services.Add<IGenericPrintService>(printService);
            //Создание сервиса регистрации событий журнала событий.
            var eventLogInternalService =
                RootWorkItem.Services.AddNew<UcEventLogInternalService, IUcEventLogInternalService>();
            // The public event log service wraps the internal one with Guid.Empty as its
            // identifier. The message provider is keyed by its type's full name.
            RootWorkItem.Services.Add<IUcEventLogService>(new UcEventLogService(Guid.Empty, eventLogInternalService));
            RootWorkItem.Providers.AddNew<UcMessageEventLogProvider, IUcMessageProvider>(
                typeof(UcMessageEventLogProvider).FullName);
            // Needs the subsystem manager, the windows tree and the event log, so it can only be
            // built after all three exist.
            RootWorkItem.Services.Add<IUcSubsystemIntegrationInternalService>(
                    new UcSubsystemIntegrationInternalService(
                    this.subsystemManagerService,
                    (IWindowsTreeService)windowsManagerInternal,
                        eventLogInternalService));
            RootWorkItem.Services.AddNew<SearchInternalService, ISearchInternalService>();
            RootWorkItem.Services.AddNew<UcCommandService, IUcCommandService>();
            // Signalled only after the shared services above are registered. The successful core
            // load is then logged with Guid.Empty.
            this.subsystemManagerService.EnvironmentWasPrepared();
            var eventLogEntry = new UcEventLogEntry
            {
                ApplicationFunction = "Запуск Единого Клиентского Приложения",
                EntryType = EventLogEntryType.Information,
                Description = "Ядро ЕКП успешно загружено."
            };
            eventLogInternalService.RegisterEntry(Guid.Empty, eventLogEntry);
            // Private-scope services are bound to the private subsystem's PrivateId so that they
            // act on behalf of that subsystem.
            RootWorkItem.Services.Add<IWindowsManagerPrivateService>(
                new WindowsManagerPrivateService(privateSubsystemInstanceInfo.PrivateId, this.windowsManagerInternal));
            RootWorkItem.Services.Add<IUcVisualStatePrivateService>(new UcVisualStatePrivateService(
                privateSubsystemInstanceInfo.PrivateId, currentVisualSkin));
            RootWorkItem.Services.Add<IUcOptionsPrivateService>(new UcOptionsPrivateService(privateSubsystemInstanceInfo.PrivateId,
                        optionsCache));
            RootWorkItem.Services.Add<ISubsystemLoader>(this);
            if (this.hostInfoService == null)
                this.hostInfoService = ((IReadOnlyServiceCollection)rootPublisher).Get<IHostInfoService>();
            // Marks the host info with a UnifiedClient attribute set to true.
            this.hostInfoService.GetInfo().SetAttribute("UnifiedClient", true);
        }
        protected override void LoadModules()
        {
            // The loader module receives the shell form before Load runs.
            this.applicationModule = new InitializeApplication(RootWorkItem) { ShellForm = Shell };
            this.applicationModule.Load();
        }
        protected override void ProcessShellAssembly()
        {
        }
        protected override void AfterShellCreated()
        {
            // The message service, the shared state and the scheduler below all capture the thread
            // that runs this method as the UI thread.
            this.ucMessageService.ShellForm = this.Shell;
            SmartClientApplicationSharedState.UiManagedThreadId = Thread.CurrentThread.ManagedThreadId;
            SmartClientApplicationSharedState.MainForm = this.Shell;
            // FromCurrentSynchronizationContext throws InvalidOperationException when the thread
            // has no synchronization context. Here the WinForms context installed with the shell
            // is expected.
            var taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            RootWorkItem.Services.Add<TaskScheduler>(taskScheduler);
            base.AfterShellCreated();
        }
        protected override void Start(Action newDisposeAction)
        {
            // Kept for StartApplication, which runs later, whenever the host engine chooses.
            this.disposeAction = newDisposeAction;
            var taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            // The windows manager receives a scheduler bound to this thread together with the
            // shell. The request queue below then copies its UI thread id and scheduler, so both
            // agree on the UI thread.
            this.windowsManagerInternal.SetUiInternals(taskScheduler, this.Shell);
            // Passing true requires the queue that AddServices created.
            var shellRequestsQueueService = RootWorkItem.Services.Get<ShellRequestsQueueService>(true);
            shellRequestsQueueService.UiThreadId = this.windowsManagerInternal.UiThreadId;
            shellRequestsQueueService.UiScheduler = this.windowsManagerInternal.UiScheduler;
            var rootPublisher = (IServiceCollection)this.RootServiceProvider;
            if (this.hostInfoService == null)
                this.hostInfoService = ((IReadOnlyServiceCollection)rootPublisher).Get<IHostInfoService>();
            // Every 15 seconds the periodic service calls Action, using the instrumentation and
            // exception handling services captured in AddServices.
            this.regularShellActionService = new RegularShellActionService(TimeSpan.FromSeconds(15),
                this.instrumentationService, this.exceptionHandlingService, this.Action);
            var engineService = RootWorkItem.Services.Get<HostEngineService>();
            // Start does not run the application itself; the host engine decides when
            // StartApplication is called.
            engineService.SetRunMethod(StartApplication);
        }
        private void StartApplication()
        {
            // Fetched before the try block so that the finally block can always mark the queue as
            // terminated.
            var shellRequestsQueueService = RootWorkItem.Services.Get<ShellRequestsQueueService>(true);
            try
            {
                // The periodic checks and the windows manager start before the base start, and
                // null is passed on because disposal is done in the finally block here.
                this.regularShellActionService.Start();
                this.windowsManagerInternal.Start();
                base.Start(null);
            }
            finally
            {
                // Runs whether the base start returns or throws: first the queue is terminated,
                // then the periodic timer is stopped, then the dispose callback runs if one was
                // given.
                shellRequestsQueueService.TerminateQueue = true;
                this.regularShellActionService.Stop();
                this.disposeAction?.Invoke();
            }
        }
        private void Action()
        {
            // AskContinueWorking is scheduled on the UI scheduler, then waited on in one-second
            // slices. If the UI is busy for 5 seconds, the loop spins five times. Once Terminating
            // is true, it leaves within about a second and the task stays queued. If the task
            // faults, Wait throws AggregateException.
            var asyncTask = Task.Factory.StartNew(this.AskContinueWorking, CancellationToken.None,
                TaskCreationOptions.None, this.windowsManagerInternal.UiScheduler);

            while (!asyncTask.Wait(TimeSpan.FromSeconds(1)) && !this.regularShellActionService.Terminating)
            {

            }
        }
        private void AskContinueWorking()
        {
            HostingRequest request;
            // A lost SSO token takes priority over any hosting request and becomes a Finish
            // request carrying the SSO reason.
            if (IniasApplication.SsoTokenLost)
            {
                request = new HostingRequest(HostingOperation.Finish, Metadata.SsoTokenLostReason);
            }
            else
            {
                this.hostingService.TryToGetActualRequest(out request);
            }

            // No pending request means that nothing is shown in this tick.
            if (request == null)
                return;

            string description;
            string comment;
            bool withoutReboot;

            // The reason selects the texts and the withoutReboot flag: a configuration change or a
            // lost SSO token gives true, while a version change, an invalid version or any other
            // reason gives false. Other reasons get an empty comment.
            switch (request.Reason)
            {
                case Metadata.ConfigurationChangedReason:
                    description = Resources.Resources.ConfigurationChangedDescription;
                    comment = Resources.Resources.ConfigurationChangedComment;
                    withoutReboot = true;
                    break;
                case Metadata.VersionChangedReason:
                    description = Resources.Resources.ApplicationVersionChangedDescription;
                    comment = Resources.Resources.ApplicationVersionChangedComment;
                    withoutReboot = false;
                    break;
                case Metadata.InvalidVersionReason:
                    description =Resources.Resources.ExceptionalSituation;
                    comment = Resources.Resources.InvalidVersionComment;
                    withoutReboot = false;
                    break;
                case Metadata.SsoTokenLostReason:
                    description = Resources.Resources.SsoFailed;
                    comment = Resources.Resources.SsoFailedComment;
                    withoutReboot = true;
                    break;
                default:
                    description = Resources.Resources.SubsystemShutdown;
                    comment = string.Empty;
                    withoutReboot = false;
                    break;
            }

            // The only button offered closes the shell form.
            var quitReboot = new AlertButton()
            {
                Text = Resources.Resources.CloseUCP,
                Action = this.Shell.Close
            };

            // A new alert service is built over the root services on every call.
            var alerting = new AlertService(RootWorkItem.Services);

            alerting.SetAlert(TraceEventType.Warning, description, comment, false, false, withoutReboot, quitReboot);
        }
    }
}
