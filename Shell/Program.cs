using System;
using System.Configuration;
using System.IO;
using System.Security.Claims;
using System.Threading;
using LanneTra.Configuration;
using LanneTra.Security.Authentication;
using LorreNor.Catalog;
using LorreNor.ExceptionHandling;
using LorreNor.GenericHost;
using LorreNor.GenericPlatform;
using LorreNor.Instrumentation;
using LorreNor.Management;
using LorreNor.Security.Authorization;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Shell;
using Stubs.AcpServer;

namespace Shell
{
    /// <summary>
    /// Процесс клиентского приложения: делает то, что делал хост оболочки, - готовит корневую коллекцию сервисов,
    /// запускает движок конфигурирования на декларации приложения, передает управление оболочке
    /// (<see cref="ShellApplication.MainInEnvironment"/>) и выполняет метод, который оболочка передала хосту (цикл сообщений).
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Файл декларации приложения для движка конфигурирования (рядом с программой).
        /// </summary>
        internal const string DeclarationFileName = "Shell.declaration.xml";

        [STAThread]
        private static void Main()
        {
            IniasApplication.SetCurrent(new LocalIniasApplicationClientHosting(AppDomain.CurrentDomain.BaseDirectory));
            IniasApplication.NeedCheckAccess = string.Equals(ConfigurationManager.AppSettings["NeedCheckAccess"], "true", StringComparison.OrdinalIgnoreCase);

            // Централизованной конфигурации может не быть: ждем ее не дольше указанного, иначе - значения по умолчанию.
            using (var wait = new CancellationTokenSource(TimeSpan.FromSeconds(int.TryParse(ConfigurationManager.AppSettings["ConfigurationWaitSeconds"], out var seconds) ? seconds : 5)))
                ConfigurationEngine.StartDefaultConfigurationEngine(DeclarationFileName, wait.Token, out _);

            SignIn();
            using (var acpServer = StartAcpServer(out var authorizationService))
            {
                var root = CreateRootServices(authorizationService, out var engine);
                ShellApplication.MainInEnvironment(root);
                engine.Run();
            }
        }

        /// <summary>
        /// Корневая коллекция сервисов, которую хост передает оболочке, и сервис хоста, который выполнит оболочку.
        /// </summary>
        internal static RootServiceCollection CreateRootServices(IAuthorizationService authorizationService, out HostEngineService engine)
        {
            var root = new RootServiceCollection();
            var instrumentation = new InstrumentationService();
            root.Add<IInstrumentationService>(instrumentation);
            var exceptionHandling = new HostExceptionHandlingService(instrumentation);
            root.Add<IExceptionHandlingService>(exceptionHandling);
            root.Add<IExceptionPolicy>(exceptionHandling);
            var host = new HostApplication(IniasApplication.HostInfoService);
            root.Add<IHostingService>(host);
            root.Add<IApplicationHost>(host);
            root.Add<IHostInfoService>(IniasApplication.HostInfoService);
            root.Add<IManagementService>(new HostManagementService());
            var strategyEvents = new HostStrategyEventService();
            root.Add<IStrategyEventService>(strategyEvents);
            root.Add<IGenericPlatformPackageService>(new HostPlatformPackageService(strategyEvents));
            root.Add<ICatalogService>(new AssemblyCatalogService(new[] { typeof(ShellApplication).Assembly, typeof(Program).Assembly }));
            root.Add<IAuthorizationService>(authorizationService);
            root.Add<IAboutInfoService>(new HostAboutInfoService());
            engine = new HostEngineService(IniasApplication.HostName, GenericHostHelpers.GetRootPublisher(root), ConfigurationManager.AppSettings["StartMode"]);
            root.Add(engine);
            return root;
        }

        /// <summary>
        /// Вход пользователя (вместо входа через сервер единого входа): пользователь из appSettings
        /// "LanneTra.Acp.UserName" и "LanneTra.Acp.UserSid", если они заданы.
        /// </summary>
        internal static void SignIn()
        {
            var sid = ConfigurationManager.AppSettings["LanneTra.Acp.UserSid"];
            if (string.IsNullOrEmpty(sid))
                return;
            var name = ConfigurationManager.AppSettings["LanneTra.Acp.UserName"] ?? Environment.UserName;
            AcpPrincipal.SetAppDomainAcpPrincipal(AcpPrincipal.Create(new AcpIdentity(new[]
            {
                new Claim(AcpUserClaims.EsaipUserName, name),
                new Claim(AcpUserClaims.EsaipUserSid, sid),
            }, AcpUserClaims.EsaipUserName)));
        }

        /// <summary>
        /// Сервис авторизации: по адресу сервиса контроля доступа из appSettings, а без него - на сервере-заменителе,
        /// который отвечает по данным файла Shell.acp.json рядом с программой.
        /// </summary>
        internal static IDisposable StartAcpServer(out IAuthorizationService authorizationService)
        {
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings[AuthorizationService.ServiceUrlSetting]))
            {
                authorizationService = AuthorizationService.CreateFromSettings();
                return null;
            }

            var server = new AcpServerStandIn(AcpData.FromJson(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Shell.acp.json"))));
            authorizationService = new AuthorizationService(server.BaseAddress);
            return server;
        }
    }
}
