using System;
using System.IO;
using System.Reflection;
using System.Security.Claims;
using LanneTra.Security.Authentication;
using LorreNor.Security.Authorization;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Constants;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Library.Services;
using LorreNor.Uc.Infrastructure.Shell;
using Microsoft.Practices.CompositeUI;

namespace Tests.Shell
{
    /// <summary>
    /// The shell started as Shell's Main starts it: the user signed in from Shell.exe.config, the access-control answers of
    /// Shell.acp.json, the root services of Program.CreateRootServices and the shell application's own Run (what
    /// MainInEnvironment calls, without its message boxes; the host's message loop is not run). The client hosting and the
    /// signed-in user are process-wide, so the shell runs in an application domain of its own that reads the program's
    /// config; a test's body runs there through <see cref="Run"/>.
    /// </summary>
    internal sealed class UcShellHarness : IDisposable
    {
        private static AppDomain shellDomain;

        private readonly IDisposable acpServer;
        private readonly ShellApplication application;

        private UcShellHarness(string userSid, bool needCheckAccess)
        {
            IniasApplication.NeedCheckAccess = needCheckAccess;
            if (userSid == null)
                global::Shell.Program.SignIn();
            else
                AcpPrincipal.SetAppDomainAcpPrincipal(AcpPrincipal.Create(new AcpIdentity(new[]
                {
                    new Claim(AcpUserClaims.EsaipUserName, "operator"),
                    new Claim(AcpUserClaims.EsaipUserSid, userSid),
                }, AcpUserClaims.EsaipUserName)));
            acpServer = global::Shell.Program.StartAcpServer(out var authorizationService);
            var root = global::Shell.Program.CreateRootServices(authorizationService, out _);
            application = (ShellApplication)Activator.CreateInstance(typeof(ShellApplication),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { root }, null);
            try
            {
                application.Run();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Starts the shell for the user of Shell.exe.config, or for the user with this SID, checking the user's right to
        /// work in the client when asked.
        /// </summary>
        public static UcShellHarness Start(string userSid = null, bool needCheckAccess = true) => new UcShellHarness(userSid, needCheckAccess);

        /// <summary>
        /// Runs the body in the shell's application domain; what fails there fails the test with its text.
        /// </summary>
        public static void Run(Action body)
        {
            if (shellDomain == null)
                shellDomain = AppDomain.CreateDomain("UcShell", null, new AppDomainSetup
                {
                    ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                    ConfigurationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Shell.exe.config"),
                });
            var runner = (UcShellDomainRunner)shellDomain.CreateInstanceAndUnwrap(typeof(UcShellDomainRunner).Assembly.FullName, typeof(UcShellDomainRunner).FullName);
            string failure = runner.Run(body);
            if (failure != null)
                throw new Xunit.Sdk.XunitException(failure);
        }

        public WorkItem RootWorkItem => application.RootWorkItem;

        /// <summary>
        /// The shell's own windows service (its private subsystem's).
        /// </summary>
        public IWindowsManagerService Windows => RootWorkItem.Services.Get<IWindowsManagerPrivateService>(true);

        public WindowsManagerInternalService WindowsInternal => (WindowsManagerInternalService)RootWorkItem.Services.Get<IWindowsManagerInternalService>(true);

        public IWorkspace TaskWindows => RootWorkItem.Workspaces[WorkspaceNames.TaskWindowWorkspace];

        /// <summary>
        /// The private id of the shell's own subsystem.
        /// </summary>
        public Guid ShellSubsystemId
        {
            get
            {
                var subsystems = RootWorkItem.Services.Get<ISubsystemManagerService>(true);
                return subsystems.GetInfo(subsystems.UnifiedClientInfo.PrimaryVirtualSubsystem.Provider).PrivateId;
            }
        }

        public void Dispose()
        {
            application.Shell?.Dispose();
            application.RootWorkItem?.Dispose();
            acpServer?.Dispose();
        }
    }

    /// <summary>
    /// Runs a test's body in the shell's application domain, where the client hosting is set once, as Shell's Main sets it.
    /// </summary>
    public sealed class UcShellDomainRunner : MarshalByRefObject
    {
        static UcShellDomainRunner()
        {
            IniasApplication.SetCurrent(new LocalIniasApplicationClientHosting(AppDomain.CurrentDomain.BaseDirectory));
        }

        public string Run(Action body)
        {
            try
            {
                body();
                return null;
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }
    }
}
