using System;
using System.Security.Claims;
using LanneTra.Security.Authentication;
using LorreNor.Factory;
using LorreNor.Security.Authorization;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Library;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Stubs.AcpServer;
using Xunit;

namespace Tests.PartShell
{
    /// <summary>
    /// Runs the shell's start-up access check in its own application domain: the client hosting and the signed-in
    /// user are process-wide, as in Shell's Main.
    /// </summary>
    public sealed class ShellAccessCheckRunner : MarshalByRefObject
    {
        private const string AcpData = @"{
  ""Subsystems"": [ { ""Token"": ""1"", ""Name"": ""EKP"", ""Version"": ""1.0"",
      ""Activities"": [ { ""Token"": ""operation:1"", ""Name"": ""UnifiedClientWork"", ""Type"": ""operation"" } ] } ],
  ""StructContexts"": [],
  ""Subjects"": [ { ""Subject"": ""S-1-5-21-100-200-300-1001"", ""Version"": 1,
      ""Permissions"": [ { ""Activity"": ""operation:1"", ""StructContexts"": [] } ] } ]
}";

        /// <summary>
        /// Starts the core integration on a root work item over the host's services, as SmartClientApplication.AddServices
        /// does; returns "started" or the type of the exception that stopped the start.
        /// </summary>
        public string Start(string userSid, bool needCheckAccess)
        {
            IniasApplication.SetCurrent(new LocalIniasApplicationClientHosting(AppDomain.CurrentDomain.BaseDirectory));
            IniasApplication.NeedCheckAccess = needCheckAccess;
            AcpPrincipal.SetAppDomainAcpPrincipal(AcpPrincipal.Create(new AcpIdentity(new[]
            {
                new Claim(AcpUserClaims.EsaipUserName, "operator"),
                new Claim(AcpUserClaims.EsaipUserSid, userSid),
            }, AcpUserClaims.EsaipUserName)));

            using (var acp = new AcpServerStandIn(Stubs.AcpServer.AcpData.FromJson(AcpData)))
            {
                var host = new RootServiceCollection();
                host.Add<IAuthorizationService>(new AuthorizationService(acp.BaseAddress));
                var root = new WorkItem();
                root.SmartInitializeWorkItem(null, "RootWorkItem", host);
                root.InitializeRootWorkItem(new Builder());
                root.BuildUp();

                var integration = FactoryServiceHelpers.CreateInstance<ICoreUcIntegration>(FactoryService.Default);
                try
                {
                    integration.Initialize(root);
                    return "started";
                }
                catch (Exception ex)
                {
                    return ex.GetType().FullName;
                }
            }
        }
    }

    public class ShellAccessCheckTests
    {
        private static string StartIsolated(string userSid, bool needCheckAccess)
        {
            var domain = AppDomain.CreateDomain("ShellAccessCheck", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var runner = (ShellAccessCheckRunner)domain.CreateInstanceAndUnwrap(typeof(ShellAccessCheckRunner).Assembly.FullName, typeof(ShellAccessCheckRunner).FullName);
                return runner.Start(userSid, needCheckAccess);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void AUserWithoutARightToWorkInTheClientStopsTheStartWithAnAuthorizationException()
        {
            Assert.Equal(typeof(AuthorizationException).FullName, StartIsolated("S-1-5-21-100-200-300-1002", true));
            Assert.Equal("started", StartIsolated("S-1-5-21-100-200-300-1001", true));
            Assert.Equal("started", StartIsolated("S-1-5-21-100-200-300-1002", false));
        }
    }
}
