using System;
using LorreNor.GenericHost;
using LorreNor.Security.Authorization;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Library;
using LorreNor.Uc.Infrastructure.Shell;
using Stubs.AcpServer;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// Starts the shell as Shell's Main does, in an application domain of its own (the client hosting is process-wide),
    /// without running the message loop the shell hands to the host.
    /// </summary>
    public sealed class ShellStartRunner : MarshalByRefObject
    {
        public string Start()
        {
            IniasApplication.SetCurrent(new LocalIniasApplicationClientHosting(AppDomain.CurrentDomain.BaseDirectory));
            using (var acp = new AcpServerStandIn(new AcpData()))
            {
                var root = global::Shell.Program.CreateRootServices(new AuthorizationService(acp.BaseAddress), out var engine);
                ShellApplication.MainInEnvironment(root);

                var shell = SmartClientApplicationSharedState.MainForm;
                var result = engine.Stage + " " + shell?.GetType().Name + " " + (root.Get<IUcMessageService>() != null);
                shell?.Dispose();
                return result;
            }
        }
    }

    public class ShellStartTests
    {
        [Fact]
        public void TheShellBuildsItsRootWorkItemAndMainFormAndHandsItsMessageLoopToTheHost()
        {
            var domain = AppDomain.CreateDomain("ShellStart", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            // The domain is not unloaded: it ends with the test process (Mono crashes later when a domain is unloaded
            // while the shell's threads still run in it).
            var runner = (ShellStartRunner)domain.CreateInstanceAndUnwrap(typeof(ShellStartRunner).Assembly.FullName, typeof(ShellStartRunner).FullName);
            Assert.Equal(HostEngineServiceStage.ApplicationHostReady + " ShellForm True", runner.Start());
        }
    }
}
