/*
 * Manages the lifecycle of one client's subsystems: a single real generic subsystem, built from
 * fixed metadata by InitializeSubsystems, plus any number of virtual subsystems kept by their
 * PrivateId. The constructor holds the primary virtual subsystem until EnvironmentWasPrepared
 * passes it to AddVirtualSubsystem. Both initialization paths chain environment shells from the
 * metadata, create a work item over the innermost one, register per-subsystem service wrappers,
 * then mark the item initialized and register it with the runtime info service.
 * FinalizeInitializingSubsystems raises the host show pre-event and releases the wait behind
 * WaitSubsystemsInitialized. Lookups search the virtual subsystems first and then the real one,
 * throwing if no real one has been set.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using LorreNor.Catalog;
using LorreNor.GenericHost;
using LorreNor.GenericPlatform;
using LorreNor.GenericPlatform.Communication;
using LorreNor.Instrumentation;
using LorreNor.Management;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Layout;
using LorreNor.Factory;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    /// <summary>
    /// Keeps the subsystem state for one root work item; the root work item is both the parent of
    /// every subsystem work item and the source of the shared internal services.
    /// </summary>
    internal sealed class SubsystemManagerService : ISubsystemManagerService
    {
        #region fields

        private readonly WorkItem rootWorkItem;

        private readonly IInstrumentationService instrumentationService;

        private readonly ISubsystemsRuntimeInfoService runtimeInfoService;

        /// <summary>
        /// Virtual subsystems keyed by PrivateId; the concurrent dictionary lets adds, removals and
        /// enumerations run without extra locking.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, PrivateSubsystemInstanceInfo> virtualSubsystems;

        /// <summary>
        /// Starts unsignalled and is set only by a successful FinalizeInitializingSubsystems;
        /// nothing here resets it, so once set every later wait returns true at once.
        /// </summary>
        private readonly ManualResetEvent initializedWaitEvent;

        /// <summary>
        /// The single real subsystem; null until InitializeSubsystems assigns it, and assigned
        /// before its initialization runs, so it stays set even when that initialization throws.
        /// </summary>
        private PrivateRealSubsystemInstanceInfo realSubsystemProviderInfo;

        /// <summary>
        /// Held from the constructor until EnvironmentWasPrepared consumes it; null afterwards
        /// marks that step as done.
        /// </summary>
        private PrivateVirtualSubsystemInstanceInfo primaryVirtualSubsystem;

        #endregion

        #region ctor

        /// <summary>
        /// Both arguments are required, and passing true to Services.Get demands that the runtime
        /// info, instrumentation and management services already exist in the root work item.
        /// </summary>
        internal SubsystemManagerService(WorkItem rootWorkItem, PrivateVirtualSubsystemInstanceInfo primaryVirtualSubsystem)
        {
            this.rootWorkItem = rootWorkItem ?? throw new ArgumentNullException("rootWorkItem");
            this.primaryVirtualSubsystem = primaryVirtualSubsystem ?? throw new ArgumentNullException("primaryVirtualSubsystem");

            this.runtimeInfoService = rootWorkItem.Services.Get<ISubsystemsRuntimeInfoService>(true);
            this.instrumentationService = rootWorkItem.Services.Get<IInstrumentationService>(true);

            this.virtualSubsystems = new ConcurrentDictionary<Guid, PrivateSubsystemInstanceInfo>();
            this.initializedWaitEvent = new ManualResetEvent(false);

            // Создаем клиента
            Guid clientId = Guid.NewGuid();
            // A fresh client id per manager, shared by the display name and the feature context;
            // the client's subsystem view wraps the primary virtual subsystem.
            this.UnifiedClientInfo = new UnifiedClientInfo(clientId, "UnifiedClient: Id={{" + clientId + "}}",
                this.rootWorkItem, new WorkItemCommandCallerConstructor(this.rootWorkItem), new PrivateSubsystemInstanceInfoView(primaryVirtualSubsystem), new UcFeatureContext(clientId));

            var managementService = rootWorkItem.Services.Get<IManagementService>(true);
            // The navigation command gets this manager so it can reach subsystem information.
            managementService.RegisterCommand(new StartNavigationNodeCommand(managementService, rootWorkItem, this));
        }

        #endregion

        #region ISubsystemManagerService members

        public UnifiedClientInfo UnifiedClientInfo { get; }

        /// <summary>
        /// Get with false yields null when no scenario presenter is registered, so the refresh
        /// request is then skipped.
        /// </summary>
        public void RefreshGenericUserTasks()
        {
            rootWorkItem.Services.Get<ScenarioViewPresenter>(false)?.PlaceRefreshRequest(false);
        }

        public void DeinitializeGenericSubsystem()
        {
            // Same request as RefreshGenericUserTasks but with the flag set to true.
            rootWorkItem.Services.Get<ScenarioViewPresenter>(false)?.PlaceRefreshRequest(true);
        }

        /// <summary>
        /// Метод вызывается после создания ОС и его инициализации, но до запуска активации ОС, активации подсистем и запуска синхронизации
        /// синхронизации с базой данных
        /// </summary>
        public void EnvironmentWasPrepared()
        {
            // The field is cleared below, so a second call throws here.
            if (this.primaryVirtualSubsystem == null)
                throw new InvalidOperationException();

            // Registers and initializes the primary subsystem like any scenario subsystem, then
            // drops the reference so the dictionary holds it.
            AddVirtualSubsystem(this.primaryVirtualSubsystem);
            this.primaryVirtualSubsystem = null;
        }

        public void DeinitializeSubsystems()
        {
            // Read once into a local so the null check and the call see the same instance.
            PrivateRealSubsystemInstanceInfo providerInfo = this.realSubsystemProviderInfo;
            if (providerInfo == null)
                return;

            // Failures are recorded as an error entry and swallowed; the caller gets no signal.
            IProfilingEntry pe = this.instrumentationService.CreateProfilingEntry(TraceEventType.Information, 0, "Csc-Core-UC-DeinitializeSubsystem", 0);
            try
            {
                DeinitializeSubsystem(providerInfo, pe);
                this.instrumentationService.Write(pe);
            }
            catch (Exception ex)
            {
                pe.ChangeEventType(TraceEventType.Error);
                ProfilingEntryHelper.AddMonitoringItem(pe, "Exception", ex);
                this.instrumentationService.Write(pe);
            }
        }

        /// <summary>
        /// Returns false without setting the wait event when no real subsystem exists or an
        /// exception occurs; otherwise sets the event, even when the pre-event branch was skipped.
        /// </summary>
        public bool FinalizeInitializingSubsystems()
        {
            IProfilingEntry pe = this.instrumentationService.CreateProfilingEntry(TraceEventType.Information, 2, "Uc-SubsystemManagerService-FinalizeInitializingSubsystems", 0);
            try
            {

                var reg = realSubsystemProviderInfo;
                if (reg == null)
                {
                    ProfilingEntryHelper.SetMessage(pe, "this.realSubsystemProviderInfo == null", TraceEventType.Error);
                    return false;
                }

                ProfilingEntryHelper.AddMonitoringItem(pe, "provider.Info.Name", reg.Info.Name);
                ProfilingEntryHelper.AddMonitoringItem(pe, "provider.IsRealSubsystem", reg.IsRealSubsystem);
                ProfilingEntryHelper.AddMonitoringItem(pe, "provider.Initialized", reg.Initialized);

                ISubsystemInstanceProvider provider = reg.Provider;
                // The show pre-event fires only for an initialized real subsystem whose provider
                // is generic; any other state is dumped into the profiling entry instead.
                if (reg.IsRealSubsystem && reg.Initialized && provider is IGenericSubsystemInstanceProvider)
                {
                    IGenericPlatformPackageService ps = reg.Environment.ServiceCollection.Get<IGenericPlatformPackageService>();
                    ps.OnPreEvent("ApplicationHost.Show", reg.Environment.ServiceCollection,
                        new GenericPlatformPackageEmptyConfiguration(),
                        pe);
                    ProfilingEntryHelper.CreateCheckpoint(pe, ".Activate ok");
                }
                else
                {
                    ProfilingEntryHelper.AddMonitoringItem(pe, "this.realSubsystemProviderInfo", PrivateSubsystemInstanceInfo.DumpState(reg));
                }

                // Reached only after the pre-event returned without throwing, or after the state
                // dump.
                this.initializedWaitEvent.Set();
                return true;
            }
            catch (Exception ex)
            {
                ProfilingEntryHelper.AddMonitoringItem(pe, "Exception", ex);
                ProfilingEntryHelper.AddMonitoringItem(pe, "ExceptionToString", ex.ToString());
                pe.ChangeEventType(TraceEventType.Warning);
                return false;
            }
            finally
            {
                // Runs on every path, including the early return when the real subsystem is
                // missing.
                pe.Write();
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Builds a subsystem from a provider-supplied work item type; used for virtual subsystems.
        /// Returns at once if the item is already initialized.
        /// </summary>
        private void InitializeStandardSubsystem(IServiceCollection baseServiceCollection, PrivateSubsystemInstanceInfo item, ISubsystemInstanceProvider provider, IProfilingEntry profilingEntry)
        {
            if (item.Initialized)
            {
                return;
            }

            // Providers that name no root type get a plain SubsystemWorkItem.
            Type workItemRootType = provider.RootWorkItemType ?? typeof(SubsystemWorkItem);
            
            // Checked before any environment is created, so a bad type for a real subsystem leaves
            // nothing to tear down.
            if (item.IsRealSubsystem && !typeof(SubsystemWorkItem).IsAssignableFrom(workItemRootType))
            {
                throw new InvalidCastException("Параметр RootWorkItemType провайдера [" + item.GetType().FullName + "] подсистемы [" + item.Info.Name + "] должен содержать тип унаследованный от [" + typeof(SubsystemWorkItem).FullName + "]");
            }

            // The phantom parent has an empty address and is neither initialized nor activated
            // here; it only anchors the chain.
            EnvironmentShell subsystemParentEnvi = EnvironmentShell.Create(baseServiceCollection, "SubsystemFantomEnvi_" + item.Info.Name, EnvironmentShell.EmptyEnviAddress);

            // Создаем дочернее окружения подсистемы
            if (item.Info.SubsystemMetadata != null)
            {
                // Each valid environment is created over the previous one's service collection and
                // becomes the new parent; for metadata listing A then B the chain is phantom, A,
                // B. Null or address-less entries are logged as warnings and skipped, and the
                // chain continues from the last valid one.
                foreach (SubsystemEnvironmentInfo envInfo in item.Info.SubsystemMetadata.Environments)
                {
                    if (envInfo == null || string.IsNullOrEmpty(envInfo.Address))
                    {
                        profilingEntry.CreateCheckpoint("Check-SubsystemEnvironmentInfo", TraceEventType.Warning, "Передана некорректная информация о подсистеме");
                        profilingEntry.Add(ProfilingEntryHelper.CreateItemSnapshot(profilingEntry, "SubsystemEnvironmentInfo", envInfo));
                        continue;
                    }

                    CatalogAddress envAddress = CatalogAddress.Parse(envInfo.Address, false);
                    EnvironmentShell subsystemEnvi = EnvironmentShell.Create(subsystemParentEnvi.ServiceCollection,  envInfo.Address, envAddress);
                    subsystemEnvi.Initialize(profilingEntry);
                    subsystemEnvi.Activate(profilingEntry);
                    item.AddEnvi(subsystemEnvi);
                    subsystemParentEnvi = subsystemEnvi;
                }
            }

            // The innermost environment, or the phantom one when no metadata exists, supplies the
            // work item's services.
            IServiceCollection serviceCollection = subsystemParentEnvi.ServiceCollection;

            // Needs a public parameterless constructor on the root type.
            var wi = (WorkItem)Activator.CreateInstance(workItemRootType);
            if (item.IsRealSubsystem && !(wi is SubsystemWorkItem))
                throw new InvalidOperationException();

            // Attaches the new work item under the root work item with the innermost service
            // collection.
            wi.SmartInitializeWorkItem(this.rootWorkItem, "StandartSubsystem", serviceCollection);

            // Регистрируем общие сервисы подсистемы
            var standartServices = new SubsystemWorkItemInfoService(item);
            wi.Services.Add(standartServices);

            IUcMessageService messageService = this.rootWorkItem.Services.Get<IUcMessageService>(true);
            wi.Services.Add(messageService);

            IWindowsManagerInternalService windowsManagerInternalService = this.rootWorkItem.Services.Get<IWindowsManagerInternalService>(true);
            wi.Services.Add<IWindowsManagerService>(new WindowsManagerService(standartServices.PrivateInfo.PrivateId, windowsManagerInternalService));

            IUcEventLogInternalService ucEventLogInternalService = this.rootWorkItem.Services.Get<IUcEventLogInternalService>(true);
            wi.Services.Add<IUcEventLogService>(new UcEventLogService(standartServices.PrivateInfo.PrivateId, ucEventLogInternalService));

            IUcVisualStateInternalService ucVisualStateInternalService = this.rootWorkItem.Services.Get<IUcVisualStateInternalService>(true);
            wi.Services.Add<IUcVisualStateService>(new UcVisualStateService(standartServices.PrivateInfo.PrivateId, ucVisualStateInternalService));

            ISearchInternalService searchInternalService = this.rootWorkItem.Services.Get<ISearchInternalService>(true);
            wi.Services.Add<ISearchService>(new SearchService(standartServices.PrivateInfo.PrivateId, searchInternalService));

            IUcOptionsInternalService optionsInternalService = this.rootWorkItem.Services.Get<IUcOptionsInternalService>(true);
            wi.Services.Add<IUcOptionsService>(new UcOptionsService(standartServices.PrivateInfo.PrivateId, optionsInternalService));

            IUcSubsystemIntegrationInternalService subsystemIntegrationService = this.rootWorkItem.Services.Get<IUcSubsystemIntegrationInternalService>(true);
            wi.Services.Add<IUcSubsystemIntegrationService>(new UcSubsystemIntegrationService(standartServices.PrivateInfo.PrivateId, subsystemIntegrationService));

            // The provider runs after the standard services exist, so it can resolve them, and
            // before metadata modules are loaded.
            provider.Initialize(wi);

            // Добавляем сборки, описанные в метаданные
            if (item.Info.SubsystemMetadata != null)
            {
                var catalogService = wi.Services.Get<ICatalogService>(true);
                IModuleLoaderService moduleLoaderSvc = wi.Services.Get<IModuleLoaderService>(true);

                // Each module address is resolved through the catalog to an assembly and loaded
                // into the work item; a failure stops the remaining modules and leaves the item
                // uninitialized.
                foreach (SubsystemModuleInfo moduleInfo in item.Info.SubsystemMetadata.Modules)
                {
                    moduleLoaderSvc.Load(wi, new[] { catalogService.CreateInstance<System.Reflection.Assembly>(CatalogAddress.Parse(moduleInfo.Address, false)) });
                }
            }

            // Initialized is set only after every earlier step has succeeded.
            item.MarkInitialized(wi, subsystemParentEnvi);
            this.runtimeInfoService.TryRegister(item);

            var hostInfoService = wi.Services.Get<IHostInfoService>(true);

            // Only real subsystems publish their display name as a host attribute.
            if (item.IsRealSubsystem)
                hostInfoService.GetInfo().SetAttribute("UcSubsystem: " + item.Info.Name, item.Info.UfName);
        }

        /// <summary>
        /// Builds the generic subsystem: the provider creates the work item, the generic platform
        /// work items are attached, and every metadata environment is also registered with the host
        /// engine. Returns at once if already initialized.
        /// </summary>
        private void InitializeGenericSubsystem(IServiceCollection baseServiceCollection, PrivateSubsystemInstanceInfo item, IGenericSubsystemInstanceProvider provider, IProfilingEntry profilingEntry)
        {
            if (item.Initialized)
                return;

            EnvironmentShell subsystemParentRootEnvi = EnvironmentShell.Create(baseServiceCollection, "GenericSubsystem-RootEnvi" + item.Info.Name, EnvironmentShell.EmptyEnviAddress);

            IServiceCollection serviceCollection = subsystemParentRootEnvi.ServiceCollection;

            SubsystemWorkItem wi = provider.CreateRootWorkItem();
            // A provider that yields no work item aborts initialization before anything is
            // registered.
            if (wi == null)
                throw new InvalidOperationException();
            wi.SmartInitializeWorkItem(this.rootWorkItem, "GenericSubsystem-RootWorkItem", serviceCollection);

            // Создаем стандартные сервисы подсистемы
            RegisterStandartUcServices(item, wi);

            // Both platform work items are children of the subsystem work item and are given no
            // service collection of their own.
            var genericPlatformPrivateWorkItem = new GenericPlatformPrivateWorkItem();
            genericPlatformPrivateWorkItem.SmartInitializeWorkItem(wi, "GenericSubsystem-GenericPlatformPrivateWorkItem", null);
            var genericPlatformPublicWorkItem = new GenericPlatformPublicWorkItem();
            genericPlatformPublicWorkItem.SmartInitializeWorkItem(wi, "GenericSubsystem-GenericPlatformPublicWorkItem", null);

            var genericPlatformWorkItems = new GenericPlatformWorkItems(this.rootWorkItem, wi, genericPlatformPrivateWorkItem, genericPlatformPublicWorkItem);
            // The bundle goes into the root environment's collection before the metadata
            // environments are built over it.
            subsystemParentRootEnvi.ServiceCollection.Add(genericPlatformWorkItems);

            // Debug-only checks that the sandbox and communication services are resolvable; in
            // other builds these calls, including TryGet, are compiled out.
            System.Diagnostics.Debug.Assert(subsystemParentRootEnvi.ServiceCollection.TryGet(out SandboxInfrastructure sandboxInfrastructure));
            System.Diagnostics.Debug.Assert(subsystemParentRootEnvi.ServiceCollection.TryGet(out ISandboxService sandboxService));
            System.Diagnostics.Debug.Assert(subsystemParentRootEnvi.ServiceCollection.TryGet(out GenericCommunicationHub communicationHub));

            // Создаем окружения подсистемы
            SubsystemMetadata subsystemMetadata = item.Info.SubsystemMetadata;
            if (subsystemMetadata != null)
            {
                foreach (SubsystemEnvironmentInfo envInfo in subsystemMetadata.Environments)
                {
                    // Invalid entries are logged and skipped, as in InitializeStandardSubsystem.
                    if (envInfo == null || string.IsNullOrEmpty(envInfo.Address))
                    {
                        profilingEntry.CreateCheckpoint("Check-SubsystemEnvironmentInfo", TraceEventType.Warning, "Передана некорректная информация о подсистеме");
                        profilingEntry.Add(ProfilingEntryHelper.CreateItemSnapshot(profilingEntry, "SubsystemEnvironmentInfo", envInfo));
                        continue;
                    }

                    CatalogAddress envAddress = CatalogAddress.Parse(envInfo.Address, false);
                    EnvironmentShell subsystemEnvi = EnvironmentShell.Create(subsystemParentRootEnvi.ServiceCollection, envInfo.Address, envAddress);
                    subsystemEnvi.Initialize(profilingEntry);
                    subsystemEnvi.Activate(profilingEntry);
                    item.AddEnvi(subsystemEnvi);
                    subsystemParentRootEnvi = subsystemEnvi;

                    // Each environment is registered with the host engine only after it has been
                    // initialized and activated.
                    var hostEngineService = baseServiceCollection.Get<HostEngineService>();
                    hostEngineService.RegisterEnvironment(subsystemEnvi);
                }
            }

            // Дополнительные действия, которые должны выполняться в провайдере
            provider.Initialize(wi, subsystemParentRootEnvi);

            item.MarkInitialized(wi, subsystemParentRootEnvi);
            this.runtimeInfoService.TryRegister(item);

            var hostInfoService = wi.Services.Get<IHostInfoService>(true);

            if (item.IsRealSubsystem)
                hostInfoService.GetInfo().SetAttribute("UcSubsystem: " + item.Info.Name, item.Info.UfName);
        }

        /// <summary>
        /// Registers the subsystem info service, the shared message service, and PrivateId-bound
        /// wrappers of the root work item's internal window, event log, visual state, search,
        /// options and integration services.
        /// </summary>
        private void RegisterStandartUcServices(PrivateSubsystemInstanceInfo item, WorkItem wi)
        {
            var standartServices = new SubsystemWorkItemInfoService(item);
            wi.Services.Add(standartServices);

            IUcMessageService messageService = this.rootWorkItem.Services.Get<IUcMessageService>(true);
            wi.Services.Add(messageService);

            IWindowsManagerInternalService windowsManagerInternalService = this.rootWorkItem.Services.Get<IWindowsManagerInternalService>(true);
            wi.Services.Add<IWindowsManagerService>(new WindowsManagerService(standartServices.PrivateInfo.PrivateId, windowsManagerInternalService));

            IUcEventLogInternalService ucEventLogInternalService = this.rootWorkItem.Services.Get<IUcEventLogInternalService>(true);
            wi.Services.Add<IUcEventLogService>(new UcEventLogService(standartServices.PrivateInfo.PrivateId, ucEventLogInternalService));

            IUcVisualStateInternalService ucVisualStateInternalService = this.rootWorkItem.Services.Get<IUcVisualStateInternalService>(true);
            wi.Services.Add<IUcVisualStateService>(new UcVisualStateService(standartServices.PrivateInfo.PrivateId, ucVisualStateInternalService));

            ISearchInternalService searchInternalService = this.rootWorkItem.Services.Get<ISearchInternalService>(true);
            wi.Services.Add<ISearchService>(new SearchService(standartServices.PrivateInfo.PrivateId, searchInternalService));

            IUcOptionsInternalService optionsInternalService = this.rootWorkItem.Services.Get<IUcOptionsInternalService>(true);
            wi.Services.Add<IUcOptionsService>(new UcOptionsService(standartServices.PrivateInfo.PrivateId, optionsInternalService));

            IUcSubsystemIntegrationInternalService subsystemIntegrationService = this.rootWorkItem.Services.Get<IUcSubsystemIntegrationInternalService>(true);
            wi.Services.Add<IUcSubsystemIntegrationService>(new UcSubsystemIntegrationService(standartServices.PrivateInfo.PrivateId, subsystemIntegrationService));
        }

        /// <summary>
        /// No-op for items that were never initialized. Environments are torn down in reverse
        /// creation order, innermost first, because each was built over its predecessor's services.
        /// </summary>
        private void DeinitializeSubsystem(PrivateSubsystemInstanceInfo item, IProfilingEntry profilingEntry)
        {
            if (!item.Initialized)
            {
                return;
            }

            foreach (EnvironmentShell envi in item.EnviItems.Reverse())
            {
                // The success flags are discarded, so a failed deactivation or deinitialization
                // still proceeds to Dispose.
                envi.TryDeactivate(profilingEntry, out _);
                envi.TryDeinitialize(profilingEntry, out _);
                envi.Dispose();
            }

            item.MarkDeinitialized();
            // Runtime info is removed by subsystem name, while registration passed the whole item.
            this.runtimeInfoService.UnRegister(item.Info.Name);
        }

        /// <summary>
        /// Returns the first virtual subsystem matching the filter, otherwise the real subsystem if
        /// it matches, otherwise null; throws when nothing virtual matched and no real subsystem
        /// exists yet.
        /// </summary>
        private PrivateSubsystemInstanceInfo FindInfo(Predicate<PrivateSubsystemInstanceInfo> filter)
        {
            foreach (PrivateSubsystemInstanceInfo item in this.virtualSubsystems.Values)
            {
                if (filter(item))
                {
                    return item;
                }
            }
            {
                if (this.realSubsystemProviderInfo == null)
                {
                    throw new InvalidOperationException("Providers must be created before call Find. For create providers call The CreateProviders method.");
                }
                PrivateRealSubsystemInstanceInfo item = this.realSubsystemProviderInfo;
                if (filter(item))
                {
                    return item;
                }
                return null;
            }
        }

        #endregion

        #region ISubsystemManagerService members

        bool ISubsystemManagerService.InitializeSubsystems()
        {
            // Fixed metadata for the generic subsystem with one default environment at a catalog
            // address.
            var subsystemMetadata = new SubsystemMetadata
            {
                Info = new SubsystemInfo()
                {
                    Description = "Общая подсистема",
                    Enabled = true,
                    Name = "GenericSubsystem",
                    UfName = "Общая подсистема"
                },
                Environments =
                {
                    new SubsystemEnvironmentInfo()
                    {
                        Name = "Default",
                        Address = "logicalcatalog://DmCatalog/StaticMetadata/Environments/CSC.GenericSubsystemEnvironment"
                    }
                }
            };

            var subsystemInfo = new SubsystemInstanceInfoContext(subsystemMetadata);

            IProfilingEntry pe = this.instrumentationService.CreateProfilingEntry(TraceEventType.Information, 2, "Csc-Core-UC-InitializeSubsystems", 99);
            pe.MessageText = "Инициализация подсистем.";
            // Records the time from process start to this point, so slow startup before subsystem
            // loading shows up separately.
            ProfilingEntryHelper.AddMonitoringItem(pe, "Время, прошедшее со старта приложения до начала загрузки подсистем:",
                DateTime.Now.Subtract(Process.GetCurrentProcess().StartTime));

            // Засечка время инцициализации подсистем
            var sw = Stopwatch.StartNew();

            try
            {
                // Ищем информацию о провайдерах подсистем, содержащихся в сборках
                var instanceProvider = FactoryServiceHelpers.CreateInstance<SubsystemProviderFactoryBase>(FactoryService.Default, subsystemInfo);
                var provider = (IGenericSubsystemInstanceProvider)instanceProvider.CreateProvider();
                // Stored before initialization so later lookups and deinitialization can find it
                // even if initialization fails.
                PrivateRealSubsystemInstanceInfo item = this.realSubsystemProviderInfo = new PrivateRealSubsystemInstanceInfo(provider);
                // The root work item's services wrapped as a collection become the base of the
                // subsystem's environment chain.
                var parentServiceCollection = rootWorkItem.Services.WrapIntoServiceCollection(false);
                InitializeGenericSubsystem(parentServiceCollection, item, provider, pe);

                return true;
            }
            catch (Exception ex)
            {
                pe.ChangeEventType(TraceEventType.Error);
                ProfilingEntryHelper.AddMonitoringItem(pe, "Exception", ex);
                return false;
            }
            finally
            {
                // Засечка время инцициализации подсистем
                sw.Stop();

                // Elapsed time is recorded and the entry written on success and failure alike.
                ProfilingEntryHelper.AddMonitoringItem(pe, "Время инициализации подсистем:", sw.Elapsed);
                pe.Write();
            }
        }

        /// <summary>
        /// Looks up a virtual subsystem by PrivateId, then the real one; an unknown id throws
        /// InvalidOperationException rather than returning null.
        /// </summary>
        public PrivateSubsystemInstanceInfo GetInfo(Guid id)
        {
            PrivateSubsystemInstanceInfo info;
            if (this.virtualSubsystems.TryGetValue(id, out info))
            {
                return info;
            }
            if (this.realSubsystemProviderInfo == null)
            {
                throw new InvalidOperationException("Providers must be created before call InitializeSubsystems. For create providers call The CreateProviders method.");
            }
            PrivateRealSubsystemInstanceInfo providerInfo = this.realSubsystemProviderInfo;
            if (providerInfo == null || providerInfo.PrivateId != id)
            {
                throw new InvalidOperationException("Providers must be created before call DeinitializeSubsystems. For create providers call The CreateProviders method.");
            }

            return providerInfo;
        }

        /// <summary>
        /// Matches by provider reference, so an equal but distinct provider instance is not found.
        /// </summary>
        public PrivateSubsystemInstanceInfo GetInfo(ISubsystemInstanceProvider instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            PrivateSubsystemInstanceInfo info = FindInfo(item => ReferenceEquals(item.Provider, instance));
            if (info == null)
            {
                throw new KeyNotFoundException("Unknown subsystem instance provider.");
            }
            return info;
        }

        public PrivateSubsystemInstanceInfoView GetInfo(Guid requestingSubsystemPrivateId, string subsystemName)
        {
            if (string.IsNullOrEmpty(subsystemName))
            {
                throw new ArgumentNullException("subsystemName");
            }

            // Returns the first name match, virtual subsystems before the real one, wrapped in a
            // view.
            PrivateSubsystemInstanceInfo info = FindInfo(item => item.Info.Name == subsystemName);
            if (info == null)
            {
                throw new KeyNotFoundException("The Subsystem with name [" + subsystemName + "] not found.");
            }
            return new PrivateSubsystemInstanceInfoView(info);

        }

        /// <summary>
        /// An empty name still throws; FindInfo can also throw when no real subsystem exists, so
        /// this is not a fully non-throwing lookup.
        /// </summary>
        public bool TryGetInfo(Guid requestingSubsystemPrivateId, string subsystemName, out PrivateSubsystemInstanceInfoView info)
        {
            if (string.IsNullOrEmpty(subsystemName))
            {
                throw new ArgumentNullException("subsystemName");
            }

            info = null;
            PrivateSubsystemInstanceInfo o = FindInfo(item => item.Info.Name == subsystemName);
            if (o == null)
            {
                return false;
            }
            info = new PrivateSubsystemInstanceInfoView(o);
            return true;
        }

        /// <summary>
        /// Matches by presentation context id, skipping items with no info or no context; falls
        /// through to the real subsystem and throws if none exists.
        /// </summary>
        public bool GetInfoViewByContextId(Guid requestingSubsystemPrivateId, Guid presentationContextId, out PrivateSubsystemInstanceInfoView infoView)
        {
            infoView = null;

            foreach (PrivateSubsystemInstanceInfo item in this.virtualSubsystems.Values)
            {
                if (item.Info == null || item.Info.PresentationContext == null || item.Info.PresentationContext.Id != presentationContextId)
                {
                    continue;
                }
                {
                    infoView = new PrivateSubsystemInstanceInfoView(item);
                    return true;
                }
            }
            {
                if (this.realSubsystemProviderInfo == null)
                {
                    throw new InvalidOperationException("Providers must be created before call InitializeSubsystems. For create providers call The CreateProviders method.");
                }
                PrivateRealSubsystemInstanceInfo item = this.realSubsystemProviderInfo;
                if (item == null || item.Info == null || item.Info.PresentationContext == null || item.Info.PresentationContext.Id != presentationContextId)
                {
                    return false;
                }
                infoView = new PrivateSubsystemInstanceInfoView(item);
                return true;
            }
        }

        #region Методы связанные с подсистемами запускаемыми из сценариев

        /// <summary>
        /// TryAdd keeps an existing entry with the same PrivateId, but the passed info is still
        /// initialized. Initialization errors are logged, not thrown, and the entry stays in the
        /// dictionary either way.
        /// </summary>
        public void AddVirtualSubsystem(PrivateVirtualSubsystemInstanceInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            this.virtualSubsystems.TryAdd(info.PrivateId, info);

            IProfilingEntry pe = this.instrumentationService.CreateProfilingEntry(TraceEventType.Information, 0, "Csc-Core-UC-InitializeSubsystem", 0);
            try
            {
                var ioc = rootWorkItem.Services.WrapIntoServiceCollection(false);
                InitializeStandardSubsystem(ioc, info, info.Provider, pe);
                instrumentationService.Write(pe);
            }
            catch (Exception ex)
            {
                pe.ChangeEventType(TraceEventType.Error);
                ProfilingEntryHelper.AddMonitoringItem(pe, "Exception", ex);
                this.instrumentationService.Write(pe);
            }
        }

        /// <summary>
        /// The empty Guid is rejected. Returns false only when the id is not present; once removed
        /// it returns true even if deinitialization failed and was logged.
        /// </summary>
        public bool RemoveVirtualSubsystem(Guid id)
        {
            if (id == default(Guid))
            {
                throw new ArgumentException("id");
            }

            PrivateSubsystemInstanceInfo item;
            if (!this.virtualSubsystems.TryRemove(id, out item))
            {
                return false;
            }

            IProfilingEntry pe = this.instrumentationService.CreateProfilingEntry(TraceEventType.Information, 0, "Csc-Core-UC-DeinitializeSubsystem", 0);
            try
            {
                DeinitializeSubsystem(item, pe);
                instrumentationService.Write(pe);
            }
            catch (Exception ex)
            {
                pe.ChangeEventType(TraceEventType.Error);
                ProfilingEntryHelper.AddMonitoringItem(pe, "Exception", ex);
                this.instrumentationService.Write(pe);
            }
            return true;
        }

        public void RemoveVirtualSubsystems()
        {
            // Keys are copied to a list first so removals do not run against the live key set.
            this.virtualSubsystems.Keys.ToList().ForEach(id => RemoveVirtualSubsystem(id));
        }

        #endregion

        /// <summary>
        /// Returns true if FinalizeInitializingSubsystems has set the event within the timeout; -1
        /// waits without limit.
        /// </summary>
        public bool WaitSubsystemsInitialized(int milliseconds)
        {
            return this.initializedWaitEvent.WaitOne(milliseconds);
        }

        #endregion
    }
}
