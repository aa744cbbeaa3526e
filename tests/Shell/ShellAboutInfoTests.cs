using System;
using System.IO;
using System.Linq;
using LorreNor.Security.Authorization;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Stubs.AcpServer;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// Signs the user in and builds the root services as Shell's Main does, in an application domain of its own that reads
    /// the program's Shell.exe.config (the signed-in user is process-wide).
    /// </summary>
    public sealed class ShellAboutInfoRunner : MarshalByRefObject
    {
        /// <summary>
        /// The about service's groups as "group/item=value" lines, then its raw user text.
        /// </summary>
        public string Read()
        {
            IniasApplication.SetCurrent(new LocalIniasApplicationClientHosting(AppDomain.CurrentDomain.BaseDirectory));
            global::Shell.Program.SignIn();
            using (var acp = new AcpServerStandIn(new AcpData()))
            {
                var about = global::Shell.Program.CreateRootServices(new AuthorizationService(acp.BaseAddress), out _).Get<IAboutInfoService>();
                return string.Join(Environment.NewLine, about.GetAboutInfo().SelectMany(g => g.Items.Select(i => g.Name + "/" + i.Name + "=" + i.Info)))
                    + Environment.NewLine + about.GetRawUserInfo();
            }
        }
    }

    public class ShellAboutInfoTests
    {
        [Fact]
        public void TheHostsAboutServiceGivesTheProgramsVersionAndTheSignedInUser()
        {
            var setup = new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Shell.exe.config"),
            };
            var domain = AppDomain.CreateDomain("ShellAboutInfo", null, setup);
            // The domain is not unloaded: it ends with the test process (Mono crashes later when a domain is unloaded
            // while the shell's threads still run in it).
            var runner = (ShellAboutInfoRunner)domain.CreateInstanceAndUnwrap(typeof(ShellAboutInfoRunner).Assembly.FullName, typeof(ShellAboutInfoRunner).FullName);
            var text = runner.Read();
            Assert.Contains("Программа/Версия=" + typeof(global::Shell.Program).Assembly.GetName().Version, text);
            Assert.Contains("Пользователь/Имя=operator", text);
            Assert.Contains("EsaipUserSid: S-1-5-21-100-200-300-1001", text);
        }
    }
}
