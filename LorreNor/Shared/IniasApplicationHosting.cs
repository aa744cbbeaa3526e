/*
 * Supplies the process-wide hosting object and default implementations built from the running
 * process, its entry assembly and appSettings. Current creates LocalIniasApplicationHosting lazily
 * on first read unless SetCurrent ran earlier; after either, the value stays fixed. The local
 * hosting queries appSettings on each property access rather than caching values.
 * LocalIniasApplicationClientHosting derives its paths from a version folder and rescans that
 * folder's Hotfix subfolder every time hotfix data is asked for.
 */
namespace LorreNor.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Текущий хостинг приложения. Пока хост не назначил свой (<see cref="SetCurrent"/>), используется локальный хостинг
    /// текущего процесса (<see cref="LocalIniasApplicationHosting"/>).
    /// </summary>
    public static class IniasApplicationHosting
    {
        private static readonly object SyncObject = new object();
        /// <summary>
        /// Volatile so the unlocked null check in Current sees a fully published object. Together
        /// with the second check under the lock, at most one local hosting is created even when
        /// threads race.
        /// </summary>
        private static volatile IIniasApplicationHosting current;

        public static IIniasApplicationHosting Current
        {
            get
            {
                if (current == null)
                {
                    lock (SyncObject)
                    {
                        if (current == null)
                            current = new LocalIniasApplicationHosting();
                    }
                }

                return current;
            }
        }

        /// <summary>
        /// Назначает хостинг (один раз, до первого обращения к <see cref="Current"/>).
        /// </summary>
        public static void SetCurrent(IIniasApplicationHosting hosting)
        {
            if (hosting == null) throw new ArgumentNullException(nameof(hosting));
            lock (SyncObject)
            {
                // This also throws when Current was merely read before, because that read already
                // created the local hosting, so SetCurrent must run before any code touches
                // Current.
                if (current != null)
                    throw new InvalidOperationException("Current уже назначен.");
                current = hosting;
            }
        }
    }

    /// <summary>
    /// Хостинг текущего процесса: данные в локальном каталоге приложений пользователя, настройки - из appSettings
    /// (ключи <c>SystemName</c>, <c>RoleName</c>, <c>ConfigServiceUrl</c>, <c>SystemIndex</c>, <c>RoleIndex</c>).
    /// </summary>
    public class LocalIniasApplicationHosting : IIniasApplicationHosting
    {
        private readonly Process process = Process.GetCurrentProcess();
        /// <summary>
        /// Falls back to this library's own assembly when GetEntryAssembly returns null, so
        /// AppName, AppVersion and ProcessPath then describe that assembly.
        /// </summary>
        private readonly Assembly entryAssembly = Assembly.GetEntryAssembly() ?? typeof(LocalIniasApplicationHosting).Assembly;

        public LocalIniasApplicationHosting()
        {
            this.HostId = Guid.NewGuid();
        }

        private static string Setting(string name, string defaultValue)
        {
            var value = ConfigurationManager.AppSettings[name];
            // A missing key and an empty value both give the default.
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        private static int Setting(string name, int defaultValue)
        {
            // Missing or non-numeric values give the default, so RoleIndex set to "x" yields 0.
            return int.TryParse(ConfigurationManager.AppSettings[name], out var value) ? value : defaultValue;
        }

        public virtual string DefaultSystemName => Setting("SystemName", "LorreNor");

        public virtual string AppDataRootFolder(string systemName)
        {
            if (string.IsNullOrEmpty(systemName)) throw new ArgumentNullException(nameof(systemName));
            // DoNotVerify returns the path without checking or creating the folder, so it may not
            // exist yet.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), systemName);
        }

        public virtual string AppDataRootFolder(string systemName, string exeFullFileName)
        {
            if (string.IsNullOrEmpty(exeFullFileName))
                return this.AppDataRootFolder(systemName);
            // Appends the executable name without its extension: systemName "LorreNor" and
            // "C:\app\Client.exe" give <LocalApplicationData>\LorreNor\Client.
            return Path.Combine(this.AppDataRootFolder(systemName), Path.GetFileNameWithoutExtension(exeFullFileName));
        }

        public Guid HostId { get; }

        public virtual string ConfigServiceUrl => Setting("ConfigServiceUrl", "http://127.0.0.1/");

        public virtual string RtmDirectoryPath => Path.Combine(this.AppDataRootFolder(this.DefaultSystemName), "RTM");

        public virtual string MrcDirectoryPath => Path.Combine(this.AppDataRootFolder(this.DefaultSystemName), "MRC");

        /// <summary>
        /// An iterator, so the values are read on each enumeration rather than when the property is
        /// read.
        /// </summary>
        public virtual IEnumerable<KeyValuePair<string, string>> ApplicationInfo
        {
            get
            {
                yield return new KeyValuePair<string, string>("AppName", this.AppName);
                yield return new KeyValuePair<string, string>("AppVersion", this.AppVersion);
                yield return new KeyValuePair<string, string>("RoleName", this.RoleName);
                yield return new KeyValuePair<string, string>("HostName", this.HostName);
                yield return new KeyValuePair<string, string>("ProcessId", this.ProcessId.ToString());
            }
        }

        public string ProcessName => this.process.ProcessName;

        public long ProcessId => this.process.Id;

        public string ProcessPath => this.entryAssembly.Location;

        /// <summary>
        /// GetDirectoryName returns null for a root path, in which case the application base
        /// directory is used instead.
        /// </summary>
        public string ProcessDirectoryName => Path.GetDirectoryName(this.ProcessPath) ?? AppContext.BaseDirectory;

        public DateTime ProcessStartTime => this.process.StartTime;

        /// <summary>
        /// A process "Client" with id 1234 gives "Client [1234]".
        /// </summary>
        public string ProcessFullName => this.ProcessName + " [" + this.ProcessId + "]";

        public virtual string RoleName => Setting("RoleName", "Client");

        public virtual string DeploymentRoleName => this.RoleName;

        public virtual string RoleVersion => this.AppVersion;

        public string AppName => this.entryAssembly.GetName().Name;

        public string AppVersion => this.entryAssembly.GetName().Version?.ToString() ?? "0.0.0.0";

        public string HostName => Environment.MachineName;

        public virtual int SystemIndex => Setting("SystemIndex", 0);

        public virtual int RoleIndex => Setting("RoleIndex", 0);

        /// <summary>
        /// With no appSettings entries, SystemKey gives "LorreNor-0" and RoleKey gives "Client-0".
        /// </summary>
        public string SystemKey => this.DefaultSystemName + "-" + this.SystemIndex;

        public string RoleKey => this.RoleName + "-" + this.RoleIndex;
    }

    /// <summary>
    /// Агент пользователя клиентского приложения (процесс-спутник клиента), запускаемый хостингом.
    /// </summary>
    public sealed class IniasApplicationUserAgent
    {
    }

    /// <summary>
    /// Клиентский хостинг, работающий с каталогом версий приложения: хотфиксы лежат в подкаталоге <c>Hotfix</c> каталога версии
    /// как папки с числовыми именами (номер хотфикса).
    /// </summary>
    public class LocalIniasApplicationClientHosting : IIniasApplicationClientHosting
    {
        private const string HotfixDirectoryName = "Hotfix";
        private readonly string versionDirectory;

        public LocalIniasApplicationClientHosting(string versionDirectory)
        {
            this.versionDirectory = versionDirectory ?? throw new ArgumentNullException(nameof(versionDirectory));
            this.UserAgentService = new IniasApplicationUserAgent();
        }

        public bool TryGetLastHotfix(out DirectoryInfo versionDirectoryInfo, out string actualHotfixPath, out int maxHotfixIndex, out Exception exception)
        {
            versionDirectoryInfo = null;
            actualHotfixPath = null;
            // Starts at -1 so any folder named 0 or higher qualifies, while negative names never
            // do.
            maxHotfixIndex = -1;
            exception = null;
            try
            {
                versionDirectoryInfo = new DirectoryInfo(this.versionDirectory);
                var hotfixRoot = new DirectoryInfo(this.HotFixPackDirectoryFullName);
                if (!hotfixRoot.Exists)
                    return false;

                // Names are compared as numbers, not text: folders "3", "10" and "tmp" give 10 and
                // the path of "10", and "tmp" is ignored.
                foreach (var dir in hotfixRoot.GetDirectories())
                {
                    if (int.TryParse(dir.Name, out var index) && index > maxHotfixIndex)
                    {
                        maxHotfixIndex = index;
                        actualHotfixPath = dir.FullName;
                    }
                }

                // False when the Hotfix folder exists but holds no folder with a numeric name.
                return maxHotfixIndex >= 0;
            }
            catch (Exception ex)
            {
                // Any exception, such as an invalid path or denied access, is returned instead of
                // thrown; versionDirectoryInfo may already be set at that point.
                exception = ex;
                return false;
            }
        }

        public bool IsClientHotfixExists(int version)
        {
            return Directory.Exists(Path.Combine(this.HotFixPackDirectoryFullName, version.ToString()));
        }

        public void SafeStartUserAgent()
        {
            // Агент пользователя отдельным процессом не поставляется: запускать нечего.
        }

        public string HotFixPackDirectoryFullName => Path.Combine(this.versionDirectory, HotfixDirectoryName);

        /// <summary>
        /// Each read rescans the disk; a failed or empty scan gives null here and 0 in
        /// CurrentHotfixVersion.
        /// </summary>
        public string CurrentHotfixDirectoryPath => this.TryGetLastHotfix(out _, out var path, out _, out _) ? path : null;

        public int CurrentHotfixVersion => this.TryGetLastHotfix(out _, out _, out var index, out _) ? index : 0;

        /// <summary>
        /// Returns the parent of the version folder, so "D:\srv\7.1" gives "D:\srv". A relative
        /// path is first resolved against the current working directory.
        /// </summary>
        public string ServerDirectoryFullName => Path.GetDirectoryName(Path.GetFullPath(this.versionDirectory)) ?? this.versionDirectory;

        public string VersionDirectoryName => new DirectoryInfo(this.versionDirectory).Name;

        public string VersionDirectoryFullName => Path.GetFullPath(this.versionDirectory);

        public bool NeedCheckAccess { get; set; }

        public IniasApplicationUserAgent UserAgentService { get; }

        /// <summary>
        /// Settable here, although the interface exposes only a getter.
        /// </summary>
        public bool SsoTokenLost { get; set; }
    }
}
