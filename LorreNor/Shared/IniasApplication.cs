namespace LorreNor.Shared
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using LorreNor.GenericHost;
    using LorreNor.Hosting;

    /// <summary>
    /// Класс, содержащий данные о текущем процессе  и методы для их сбора.
    /// </summary>
    internal static class IniasApplication
    {
        /// <summary>
        /// Presence of this file in a folder marks that folder as the application root for
        /// GetRootApplicationPath.
        /// </summary>
        private static readonly string ApplicationRootMarkerFile = "SystemVersionMetadata.xml";
        private static readonly object SyncObject = new object();
        /// <summary>
        /// Volatile so a client hosting assigned on one thread is seen by readers on others without
        /// locking.
        /// </summary>
        private static volatile IIniasApplicationClientHosting clientCurrent;
        private static HostInfoContainer hostInfoContainer;

        /// <summary>
        /// Получение имен папок, определяющих процесс в логической файловой системе.
        /// </summary>
        /// <param name="hostInfoService">Информация о хосте, в котором запущен процесс.</param>
        /// <param name="rootFolder"> Полное имя корневой папки директории приложения.</param>
        /// <param name="storageFolderDir">Полное имя папки процесса.</param>
        public static void GetLogicalHostFolderNames(IHostInfoService hostInfoService, out string rootFolder, out string storageFolderDir)
        {
            // The system name comes from the hosting's default, not from any argument.
            rootFolder = AppDataRootFolder(IniasApplicationHosting.Current.DefaultSystemName);
            var hostInfo = hostInfoService.GetInfo();
            // The inter-process id is built from role name and role index, e.g. role "Web" with
            // index 2 gives "Web-2"; this mutates the shared HostInfo, so each call overwrites the
            // previous value.
            hostInfo.SetInterProcessInfo(string.Format("{0}-{1}", RoleName, RoleIndex), RoleIndex);
            // The folder name is "H" plus the inter-process id, e.g. "HWeb-2", placed under the
            // data root folder.
            var hostFolderName = HostDirectoryNamePrefix + hostInfo.InterProcessId;
            var relativeState = Path.Combine(rootFolder, hostFolderName);
            storageFolderDir = Path.GetFullPath(relativeState);
        }

        /// <summary>
        /// Назначить клиентский хостинг.
        /// </summary>
        /// <param name="newClientCurrent">Клиентский хостинг.</param>
        public static void SetCurrent(IIniasApplicationClientHosting newClientCurrent)
        {
            // The client hosting can be assigned only once; a second call throws. The check and
            // the assignment are not under a lock, so concurrent callers are not excluded from
            // each other.
            if (clientCurrent != null)
            {
                throw new InvalidOperationException("ClientCurrent уже назначен.");
            }

            clientCurrent = newClientCurrent;
        }

        /// <summary>
        /// Возвращает корневую папку хранилища данных приложения для системы по умолчанию.
        /// </summary>
        /// <returns>Папка хранилища данных приложения.</returns>
        public static string AppDataRootFolder()
        {
            return GetCurrent().AppDataRootFolder(DefaultSystemName);
        }

        /// <summary>
        /// Вычислить корневую папку хранилища данных приложения.
        /// </summary>
        /// <param name="systemName">Имя системы в которой работает процесс.</param>
        /// <returns>Путь.</returns>
        public static string AppDataRootFolder(string systemName)
        {
            return GetCurrent().AppDataRootFolder(systemName);
        }

        /// <summary>
        /// Вычислить корневую папку хранилища данных приложения.
        /// </summary>
        /// <param name="systemName">Имя системы в которой работает процесс.</param>
        /// <param name="exeFullFileName">Полный путь до исполняемого файла приложения.</param>
        /// <returns>Путь.</returns>
        public static string AppDataRootFolder(string systemName,string exeFullFileName)
        {
            return GetCurrent().AppDataRootFolder(systemName, exeFullFileName);
        }

        /// <summary>
        /// Получить информацию о последних исправлениях (Hotfix).
        /// </summary>
        /// <param name="versionDirectoryInfo">Информация о папке с последней версии хотфикса.</param>
        /// <param name="actualHotfixPath">Путь до папки последнего хотфикса.</param>
        /// <param name="maxHotfixIndex">Последний хотфикс.</param>
        /// <param name="exception">Исключение, если есть, которое произошло во время получения данных.</param>
        /// <returns>True, данные получены успешно, иначе - False.</returns>
        public static bool TryGetLastHotfix(out DirectoryInfo versionDirectoryInfo, out string actualHotfixPath, out int maxHotfixIndex, out Exception exception)
        {
            // Every member that goes through GetClientCurrent requires SetCurrent to have been
            // called first; otherwise the assertion fails in debug builds and a null reference
            // results in release builds.
            return GetClientCurrent().TryGetLastHotfix(out versionDirectoryInfo, out actualHotfixPath, out maxHotfixIndex, out exception);
        }

        /// <summary>
        /// Проверить существует ли хотфикс с указанным номером версии.
        /// </summary>
        /// <param name="version">Номер проверяемой версии.</param>
        /// <returns>True, если проверка прошла успешно, иначе - False.</returns>
        public static bool IsClientHotfixExists(int version)
        {
            return GetClientCurrent().IsClientHotfixExists(version);
        }

        /// <summary>
        /// Возвращает путь к корневой папке. Корневой папкой является папка в которой лежит файл SystemVersionMetadata.xml
        /// </summary>
        /// <returns>Путь к корневой папке. Если файл не найден возвращается папка в котором лежит текущий EXE-файл.</returns>
        public static string GetRootApplicationPath()
        {
            var currentPath = AppContext.BaseDirectory;
            var path = currentPath;
            // Walks upward from the base directory one parent at a time until a folder containing
            // the marker file is found.
            while (!File.Exists(Path.Combine(path, ApplicationRootMarkerFile)))
            {
                path = Path.GetDirectoryName(path);
                // Reaching the filesystem root, where the parent is null, ends the search and
                // falls back to the starting base directory.
                if (string.IsNullOrWhiteSpace(path))
                {
                    return currentPath;
                }
            }

            return path;
        }

        /// <summary>
        /// Возвращает объект управляющий текущим хостингом.
        /// </summary>
        /// <returns>Возвращает объект хостинг.</returns>
        private static IIniasApplicationHosting GetCurrent()
        {
            return IniasApplicationHosting.Current;
        }

        /// <summary>
        /// Возвращает запущеный клиент.
        /// </summary>
        /// <returns>Возвращает запущеный клиент.</returns>
        private static IIniasApplicationClientHosting GetClientCurrent()
        {
            Debug.Assert(clientCurrent != null);
            return clientCurrent;
        }

        /// <summary>
        /// Запускает UserAgent.
        /// </summary>
        public static void SafeStartUserAgent()
        {
            GetClientCurrent().SafeStartUserAgent();
        }

        /// <summary>
        /// Gets идентификатор хоста.
        /// </summary>
        /// <value>Идентификатор хоста.</value>
        public static Guid HostId
        {
            get { return GetCurrent().HostId; }
        }

        private static string HostDirectoryNamePrefix
        {
            get { return "H"; }
        }

        /// <summary>
        /// Гets имя системы.
        /// </summary>
        /// <value>Имя системы.</value>
        public static string DefaultSystemName
        {
            get { return GetCurrent().DefaultSystemName; }
        }

        /// <summary>
        /// Получить имя папки с соответствующим именем папки.
        /// </summary>
        /// <value>Имя папки.</value>
        public static string DynamicCatalogDirectoryName
        {
            get { return "DMC"; }
        }

        private static string LogDirectoryName
        {
            get { return "LOG"; }
        }

        /// <summary>
        /// Получить путь к папке логов.
        /// </summary>
        /// <value>Путь к папке логов.</value>
        public static string LogDirectoryPath
        {
            // The log folder is the fixed "LOG" subfolder of the default system's data root
            // folder.
            get { return Path.Combine(AppDataRootFolder(), LogDirectoryName); }
        }

        /// <summary>
        /// Gets путь к папке с исправлениями (Hotfix) клиента.
        /// </summary>
        /// <value>Путь к папке с исправлениями (Hotfix) клиента.</value>
        public static string HotFixPackDirectoryPath
        {
            get { return GetClientCurrent().HotFixPackDirectoryFullName; }
        }

        /// <summary>
        /// Gets путь по которому приложение может получить доступ к сервису конфигурации.
        /// </summary>
        /// <value>Путь по которому приложение может получить доступ к сервису конфигурации.</value>
        public static string ConfigServiceUrl
        {
            get { return GetCurrent().ConfigServiceUrl; }
        }

        /// <summary>
        /// Gets путь к папке клиента.
        /// </summary>
        /// <value>Путь к папке клиента.</value>
        public static string RtmDirectoryPath
        {
            get { return GetCurrent().RtmDirectoryPath; }
        }

        /// <summary>
        /// Gets путь к папки выполнения клиента.  Путь совпадает с Rtm, если нет Hotfix.
        /// </summary>
        /// <value>Путь к папки выполнения клиента.</value>
        public static string MrcDirectoryPath
        {
            get { return GetCurrent().MrcDirectoryPath; }
        }

        /// <summary>
        /// Gets путь к папке с последней версией исправлений (Hotfix).
        /// </summary>
        /// <value>Путь к папке с последней версией исправлений (Hotfix).</value>
        public static string CurrentHotfixDirectoryPath
        {
            get { return GetClientCurrent().CurrentHotfixDirectoryPath; }
        }

        /// <summary>
        /// Gets версия исправления (Hotfix).
        /// </summary>
        /// <value>Версия исправления (Hotfix).</value>
        public static int CurrentHotfixVersion
        {
            get { return GetClientCurrent().CurrentHotfixVersion; }
        }

        /// <summary>
        /// Gets полный путь к директории, в которой располагаются текущие настройки коммуникации.
        /// </summary>
        /// <value>Директория, которая звершается слэшом.</value>
        public static string ServerDirectoryFullName
        {
            get { return GetClientCurrent().ServerDirectoryFullName; }
        }
        
        /// <summary>
        /// Gets название папки с RTM.
        /// </summary>
        /// <value>Название папки с RTM.</value>
        public static string VersionDirectoryName
        {
            get { return GetClientCurrent().VersionDirectoryName; }
        }

        /// <summary>
        /// Gets полное название папки с RTM.
        /// </summary>
        /// <value>Полное название папки с RTM.</value>
        public static string VersionDirectoryFullName
        {
            get { return GetClientCurrent().VersionDirectoryFullName; }
        }

        /// <summary>
        /// Gets информация о данном приложении, установленном в системе.
        /// </summary>
        /// <value>Возвращает информацию о приложении.</value>
        public static ApplicationInfo ApplicationInfo
        {
            // Builds a new ApplicationInfo from the hosting's properties on each access, so
            // changes made to one returned instance are not seen by another.
            get { return LorreNor.Shared.ApplicationInfo.Create(GetCurrent().ApplicationInfo); }
        }

        /// <summary>
        /// Gets имя текущего процесса.
        /// </summary>
        /// <value>Возвращает имя текущего процесса.</value>
        public static string ProcessName
        {
            get { return GetCurrent().ProcessName; }
        }

        /// <summary>
        /// Gets идентификатор для процесса.
        /// </summary>
        /// <value>Процесс Id.</value>
        public static long ProcessId
        {
            get { return GetCurrent().ProcessId; }
        }

        /// <summary>
        /// Gets или определяет должен ли запускаемый процесс проверять права крнкретного пользователя на запуск.
        /// </summary>
        /// <value>True - если необходимо делать проверку.</value>
        public static bool NeedCheckAccess
        {
            get
            {
                return GetClientCurrent().NeedCheckAccess;
            }

            set
            {
                GetClientCurrent().NeedCheckAccess = value;
            }
        }

        /// <summary>
        /// Gets полный путь до запущенного процесса и включает в себя имя  исполняемого файла.
        /// </summary>
        /// <value>Путь до процесса.</value>
        public static string ProcessPath
        {
            get { return GetCurrent().ProcessPath; }
        }

        /// <summary>
        /// Gets путь к папке с процессом, где имя папки совпадает с названием главного модуля процесса.
        /// </summary>
        /// <value>Путь к папке с процессом.</value>
        public static string ProcessDirectoryName
        {
            get { return GetCurrent().ProcessDirectoryName; }
        }

        /// <summary>
        /// Gets дата и время начала выполнения процесса.
        /// </summary>
        /// <value>Дата и время процесса.</value>
        public static DateTime ProcessStartTime
        {
            get { return GetCurrent().ProcessStartTime; }
        }

        /// <summary>
        /// Gets объект управляющий UserAgent.
        /// </summary>
        /// <value>Возвращает объект UserAgent запущенного клиента.</value>
        public static IniasApplicationUserAgent UserAgentService
        {
            get { return GetClientCurrent().UserAgentService; }
        }

        /// <summary>
        /// Gets acquires полное имя основного модуля процесса.
        /// </summary>
        /// <value>Полное имя основного модуля процесса.</value>
        public static string ProcessFullName
        {
            get { return GetCurrent().ProcessFullName; }
        }

        /// <summary>
        /// Gets была ли потеряна связь с UserAgent.
        /// </summary>
        /// <value>True - если связь потеряна.</value>
        public static bool SsoTokenLost
        {
            get
            {
                return GetClientCurrent().SsoTokenLost;
            }
        }

        /// <summary>
        /// Gets имя роли хоста.
        /// </summary>
        public static string RoleName
        {
            get
            {
                return GetCurrent().RoleName;
            }
        }

        /// <summary>
        /// Gets имя роли для DeploymentManager.
        /// </summary>
        public static string DeploymentRoleName
        {
            get
            {
                return GetCurrent().DeploymentRoleName;
            }
        }

        /// <summary>
        /// Gets версия роли.
        /// </summary>
        public static string RoleVersion
        {
            get
            {
                return GetCurrent().RoleVersion;
            }
        }

        /// <summary>
        /// Gets имя приложения.
        /// </summary>
        public static string AppName
        {
            get
            {
                return GetCurrent().AppName;
            }
        }

        /// <summary>
        /// Gets версия приложения.
        /// </summary>
        public static string AppVersion
        {
            get
            {
                return GetCurrent().AppVersion;
            }
        }

        /// <summary>
        /// Gets имя хоста.
        /// </summary>
        public static string HostName
        {
            get
            {
                return GetCurrent().HostName;
            }
        }

        /// <summary>
        /// Gets индекс системы (cистемы запущенный в серверном агенте сервера).
        /// </summary>
        public static int SystemIndex
        {
            get
            {
                return GetCurrent().SystemIndex;
            }
        }

        /// <summary>
        /// Gets индекс роли хоста.
        /// </summary>
        public static int RoleIndex
        {
            get
            {
                return GetCurrent().RoleIndex;
            }
        }

        /// <summary>
        /// Gets ключ системы.
        /// </summary>
        public static string SystemKey
        {
            get
            {
                return GetCurrent().SystemKey;
            }
        }

        /// <summary>
        /// Gets ключ роли.
        /// </summary>
        public static string RoleKey
        {
            get
            {
                return GetCurrent().RoleKey;
            }
        }

        /// <summary>
        /// Gets объект отвечающий за работу с словарем свойств хоста.
        /// </summary>
        public static IHostInfoService HostInfoService
        {
            get
            {
                // The hosting is resolved outside the lock; the container is then created lazily
                // once and the same instance is returned on every later call.
                var current = GetCurrent();
                lock (SyncObject)
                {
                    if (hostInfoContainer != null)
                    {
                        return hostInfoContainer;
                    }

                    // The HostInfo is fixed from the hosting's id and role name at the first
                    // access; later changes to those values are not reflected.
                    var hostInfo = new HostInfo(current.HostId, current.RoleName, null);
                    hostInfoContainer = new HostInfoContainer(hostInfo);

                    return hostInfoContainer;
                }
            }
        }

        private sealed class HostInfoContainer : IHostInfoService
        {
            private readonly HostInfo hostInfo;

            public HostInfoContainer(HostInfo hostInfo)
            {
                this.hostInfo = hostInfo;
            }

            public HostInfo GetInfo()
            {
                return this.hostInfo;
            }

            public void InitiatePerformCapacity(string performCapacity)
            {
                if (performCapacity == null) throw new ArgumentNullException("performCapacity");
                // The perform capacity may be set only once; a second call throws even with the
                // same value.
                if (hostInfo.PerformCapacity != null) throw new InvalidOperationException("Хосту уже назначена исполняемая роль. Сменить данную роль нельзя.");

                hostInfo.PerformCapacity = performCapacity;
            }
        }
    }
}
