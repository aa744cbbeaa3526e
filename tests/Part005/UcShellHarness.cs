using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LorreNor.ExceptionHandling;
using LorreNor.Instrumentation;
using LorreNor.Management;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Library;
using LorreNor.Uc.Infrastructure.Library.Providers;
using LorreNor.Uc.Infrastructure.Library.Services;
using LorreNor.Uc.Infrastructure.Library.VirtualSubsystem;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.WinForms;

namespace Tests.Part005
{
    /// <summary>
    /// The shell's root work item with the services the shell registers in
    /// SmartClientApplication.AddServices (windows manager, subsystem manager, options, event log,
    /// messages, commands, visual state), built by the in-tree CAB application. The host services
    /// the shell receives from its host (instrumentation, exception handling, management) are the
    /// plain ones below; the task windows are shown in a DeckWorkspace named "TaskWindowWorkspace".
    /// The subsystem manager holds the shell's own virtual subsystem only (the generic subsystem
    /// needs the host engine).
    /// </summary>
    internal sealed class UcShellHarness : CabApplication<WorkItem>, IDisposable
    {
        private Action release;

        public UcShellHarness(string logName)
        {
            LogName = logName;
            Run();
        }

        public string LogName { get; }

        public Guid ShellSubsystemId { get; private set; }

        public ShellSubsystems Subsystems { get; private set; }

        public WindowsManagerInternalService Windows { get; private set; }

        public DeckWorkspace TaskWindows { get; private set; }

        public ExceptionHandlingRecorder ExceptionHandling { get; } = new ExceptionHandlingRecorder();

        protected override void AddServices()
        {
            base.AddServices();
            WorkItem root = RootWorkItem;
            root.Services.Add<IInstrumentationService>(new InstrumentationService());
            root.Services.Add<IExceptionHandlingService>(ExceptionHandling);
            root.Services.Add<IManagementService>(new ManagementRecorder());

            var shellSubsystem = new PrivateVirtualSubsystemInstanceInfo(Guid.NewGuid(), new InstanceProvider(
                new SubsystemInstanceInfoContext("PrivSS: UC", "ЕКП", "Единое Клиентское Приложение")));
            ShellSubsystemId = shellSubsystem.PrivateId;

            root.Services.Add<IUcResourceManagersService>(new UcResourceManagersService(null));
            root.Services.AddNew<UcMessageService, IUcMessageService>();
            root.Services.AddNew<SubsystemsRuntimeInfoService, ISubsystemsRuntimeInfoService>();
            Subsystems = new ShellSubsystems(root, shellSubsystem);
            Subsystems.UnifiedClientInfo.FeatureContext.LogNameFragment = LogName;
            root.Services.Add<ISubsystemManagerService>(Subsystems);
            root.Services.AddNew<UcOptionsInternalService, IUcOptionsInternalService>();
            root.Services.AddNew<UcVisualStateInternalService, IUcVisualStateInternalService>();
            root.Services.AddNew<SubsystemNavigationInternalService, ISubsystemNavigationInternalService>();
            root.Services.AddNew<UcCommandService, IUcCommandService>();
            Windows = (WindowsManagerInternalService)root.Services.AddNew<WindowsManagerInternalService, IWindowsManagerInternalService>();
            root.Services.Add<IWindowsTreeService>(Windows);
            var eventLog = root.Services.AddNew<UcEventLogInternalService, IUcEventLogInternalService>();
            root.Services.Add<IUcEventLogService>(new UcEventLogService(Guid.Empty, eventLog));
            root.Providers.AddNew<UcMessageEventLogProvider, IUcMessageProvider>(typeof(UcMessageEventLogProvider).FullName);

            TaskWindows = new DeckWorkspace();
            root.Workspaces.Add(TaskWindows, "TaskWindowWorkspace");
        }

        /// <summary>
        /// As in the shell, the root loads no modules from the application folder.
        /// </summary>
        protected override void LoadModules()
        {
        }

        protected override void Start(Action disposeAction)
        {
            release = disposeAction;
        }

        public void Dispose()
        {
            release?.Invoke();
            TaskWindows.Dispose();
        }

        /// <summary>
        /// The host's exception handling. The windows of these tests raise no exception, so it is
        /// never asked to handle one.
        /// </summary>
        internal sealed class ExceptionHandlingRecorder : IExceptionHandlingService
        {
            public IExceptionHandlingHistory CreateHandlingHistory() => null;

            public IExceptionHandlingContext CreateHandlingContext(Exception exceptionToHandle, IServiceProvider serviceProvider,
                IExceptionHandlingHistory history, string eventName) =>
                throw new NotSupportedException("Unexpected exception: " + exceptionToHandle);

            public IExceptionHandlingContext CreateHandlingContext(Exception exceptionToHandle, IServiceProvider serviceProvider,
                IExceptionHandlingHistory history, string eventName, IProfilingEntry profilingEntry) =>
                throw new NotSupportedException("Unexpected exception: " + exceptionToHandle);

            public void HandleException(IExceptionHandlingContext context, string policyNames) =>
                throw new NotSupportedException();
        }

        /// <summary>
        /// The shell's subsystems as SubsystemManagerService keeps its virtual ones: looked up by
        /// private id, name or provider.
        /// </summary>
        internal sealed class ShellSubsystems : ISubsystemManagerService
        {
            private readonly Dictionary<Guid, PrivateSubsystemInstanceInfo> subsystems = new Dictionary<Guid, PrivateSubsystemInstanceInfo>();

            public ShellSubsystems(WorkItem root, PrivateVirtualSubsystemInstanceInfo shellSubsystem)
            {
                Guid clientId = Guid.NewGuid();
                UnifiedClientInfo = new UnifiedClientInfo(clientId, "UnifiedClient: Id={" + clientId + "}", root,
                    new WorkItemCommandCallerConstructor(root), new PrivateSubsystemInstanceInfoView(shellSubsystem), new UcFeatureContext(clientId));
                AddVirtualSubsystem(shellSubsystem);
            }

            public UnifiedClientInfo UnifiedClientInfo { get; }

            public void AddVirtualSubsystem(PrivateVirtualSubsystemInstanceInfo info) => subsystems.Add(info.PrivateId, info);

            public bool RemoveVirtualSubsystem(Guid id) => subsystems.Remove(id);

            public void RemoveVirtualSubsystems() => subsystems.Clear();

            public PrivateSubsystemInstanceInfo GetInfo(Guid id) => subsystems.TryGetValue(id, out var info) ? info : null;

            public PrivateSubsystemInstanceInfo GetInfo(ISubsystemInstanceProvider instance) =>
                subsystems.Values.FirstOrDefault(i => i.Provider == instance);

            public PrivateSubsystemInstanceInfoView GetInfo(Guid requestingSubsystemPrivateId, string subsystemName) =>
                TryGetInfo(requestingSubsystemPrivateId, subsystemName, out var view) ? view : null;

            public bool TryGetInfo(Guid requestingSubsystemPrivateId, string subsystemName, out PrivateSubsystemInstanceInfoView info)
            {
                var found = subsystems.Values.FirstOrDefault(i => i.Info.Name == subsystemName);
                info = found == null ? null : new PrivateSubsystemInstanceInfoView(found);
                return info != null;
            }

            public bool GetInfoViewByContextId(Guid requestingSubsystemPrivateId, Guid presentationContextId, out PrivateSubsystemInstanceInfoView infoView)
            {
                infoView = null;
                return false;
            }

            public void RefreshGenericUserTasks() { }

            public void DeinitializeGenericSubsystem() { }

            public void EnvironmentWasPrepared() { }

            public bool InitializeSubsystems() => true;

            public bool FinalizeInitializingSubsystems() => true;

            public void DeinitializeSubsystems() { }

            public bool WaitSubsystemsInitialized(int milliseconds) => true;
        }

        /// <summary>
        /// The host's management service: commands are only registered.
        /// </summary>
        private sealed class ManagementRecorder : IManagementService
        {
            private readonly Dictionary<string, IManagementCommand> commands = new Dictionary<string, IManagementCommand>();

            public IList<Type> SupportedContextTypes { get; } = new List<Type> { typeof(string), typeof(int), typeof(Guid) };

            public XElement Context { get; } = new XElement("Context");

            public bool TryExecuteCommand(string commandName, XElement context, out XElement outContext)
            {
                outContext = null;
                return false;
            }

            public bool ContainsCommand(string commandName) => commands.ContainsKey(commandName);

            public bool TryRegisterCommand(IManagementCommand command)
            {
                if (commands.ContainsKey(command.CommandName)) return false;
                commands[command.CommandName] = command;
                return true;
            }

            public void RegisterCommand(IManagementCommand command) => commands[command.CommandName] = command;

            public void UnRegisterCommand(IManagementCommand command) => commands.Remove(command.CommandName);

            public bool TryParseContext(XElement context, List<KeyValuePair<string, object>> items, out Exception error)
            {
                error = null;
                return true;
            }

            public bool TryMadeContext(List<KeyValuePair<string, object>> items, XElement context, out Exception error)
            {
                error = null;
                return true;
            }
        }
    }
}
