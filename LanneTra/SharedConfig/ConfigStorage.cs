/*
 * Finds configuration versions for an application in one of two ways: from a per-user storage
 * folder under LocalApplicationData, with one subfolder per application and per application
 * version, each holding *.info descriptors and profile folders; or, after InitializeIsolatedMode,
 * from in-memory data built from local folders and refreshed by a background poll. Static methods
 * pick a ConfigStorage for an application name and version. Instance methods then list VersionInfo
 * descriptors, choose the latest one and turn a VersionInfo into an ActiveConfiguration that maps
 * relative profile file names to full paths. Every static and instance entry point checks the
 * static IsolatedApplications table first, so once an application is registered in isolated mode,
 * all later lookups for that name use the in-memory data. TryGetActiveConfiguration keeps the last
 * release configuration in a volatile field and reuses it while the latest descriptor stays equal
 * to it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace LanneTra.SharedConfig
{
    /// <summary>
    /// Конфигурационное хранилище
    /// </summary>
    public sealed class ConfigStorage
    {
        #region Constants

        /// <summary>
        /// Версия формата
        /// </summary>
        const int FormatVersion = 2;

        /// <summary>
        /// Hotfix and changeset numbers given to the synthetic VersionInfo built for isolated mode;
        /// DebugChangesetId also feeds the StorageInfo that TryGetStorageInfo returns in that mode.
        /// </summary>
        const short DebugHotfixId = 0;
        const long DebugChangesetId = 1;

        /// <summary>
        /// Used when InitializeIsolatedMode gets an empty or unparsable version string; it already
        /// has four parts, so it needs no normalizing.
        /// </summary>
        static readonly Version DebugDefaultVersion = new Version(1, 0, 0, 0);

        #endregion Constants

        #region Fields

        /// <summary>
        /// Имя приложения
        /// </summary>
        readonly string applicationName;

        /// <summary>
        /// Версия приложения
        /// </summary>
        readonly string applicationVersion;

        /// <summary>
        /// Последняя активная конфигурация
        /// </summary>
        volatile ActiveConfiguration cachedActiveConfiguration;

        /// <summary>
        /// Запущенные в изолированном режиме приложения
        /// </summary>
        static readonly Dictionary<string, IsolatedInfo> IsolatedApplications = new Dictionary<string, IsolatedInfo>(StringComparer.OrdinalIgnoreCase);

        #endregion Fields

        #region Methods

        /// <summary>
        /// Private, so instances come only from the static TryGet methods; each of them passes the
        /// ToString of a normalized Version, and the instance methods use that string verbatim as
        /// the last folder name of the storage path.
        /// </summary>
        ConfigStorage(string applicationName, string applicationVersion)
        {
            this.applicationName = applicationName;
            this.applicationVersion = applicationVersion;
        }

        /// <summary>
        /// Инициализация конфигурационного хранилища для изолированного режима, когда не имеется доступа к конфигурационным контролам
        /// </summary>
        /// <param name="applicationName">
        /// Имя приложения. Не может быть пустым.
        /// </param>
        /// <param name="applicationVersion">
        /// Версия исполняемого приложения. Если пустое - то будет использоваться версия "1.0.0.0".
        /// Если непустое - то формат <see cref="Version"/>
        /// </param>
        /// <param name="isolatedDynamicConfigurationFolder">
        /// Директория концигурации, используемой для исходных профилей динамической конфигурации
        /// </param>
        /// <param name="isolatedDmCatalogFolders">
        /// Список каталогов, в которых хранятся источники конфигурации
        /// </param>
        /// <remarks>
        /// Если без вызова этого метода запросить <see cref="GetApplicationVersions"/>
        /// или <see cref="TryGetLastVersionStorage"/> для неизвестного приложения,
        /// - то будет возвращаться <c>false</c> или пустой список версий
        /// </remarks>
        public static void InitializeIsolatedMode(
            string applicationName,
            string applicationVersion,
            string isolatedDynamicConfigurationFolder,
            IList<string> isolatedDmCatalogFolders)
        {
            // Checked before anything else, so a blank name fails without creating the folder or
            // starting the polling task.
            if (string.IsNullOrWhiteSpace(applicationName))
                throw new ArgumentException("Имя приложения не может быть пустым", "applicationName");

            Version appVersion;
            if (
                !string.IsNullOrEmpty(applicationVersion) &&
                Version.TryParse(applicationVersion, out appVersion))
            {
                appVersion = NormalizeVersion(appVersion);
            }
            else
                appVersion = DebugDefaultVersion;

            // The folder is created so that the first ReadProfiles and the enumeration in the
            // polling loop have a directory to read; an empty folder yields no dynamic profiles.
            if (!Directory.Exists(isolatedDynamicConfigurationFolder))
                Directory.CreateDirectory(isolatedDynamicConfigurationFolder);

            // Runs synchronously, so the application is registered before this method returns, and
            // errors here, such as a null catalog list, reach the caller; later refreshes happen
            // only inside the background task.
            InitIsolatedApp(applicationName, appVersion, isolatedDynamicConfigurationFolder, isolatedDmCatalogFolders);

            // Автообновление - 1 раз в 10 сек
            Task.Run(async () =>
            {
                // Holds the last-write times of the previous scan in enumeration order. It starts
                // empty, so a non-empty folder triggers one extra rebuild on the first pass, while
                // an empty folder does not.
                var oldDynamicTimeStamps = new List<long>();
                var newDynamicTimeStamps = new List<long>();
                // The loop never exits, and each call to InitializeIsolatedMode starts another
                // such task for its application.
                while (true)
                {
                    // Any exception during a scan or rebuild, for example a folder removed while
                    // it is being enumerated, is dropped, and the loop waits for the next cycle.
                    try
                    {
                        newDynamicTimeStamps.Clear();
                        var i = 0;
                        var refresh = false;
                        foreach (var file in Directory.EnumerateFiles(isolatedDynamicConfigurationFolder, "*.*",
                            SearchOption.AllDirectories))
                        {
                            var fileInfo = new FileInfo(file);
                            // ToBinary packs ticks and kind into one long, so two UTC write times
                            // compare equal exactly when they are the same instant.
                            var timeStamp = fileInfo.LastWriteTimeUtc.ToBinary();
                            newDynamicTimeStamps.Add(timeStamp);
                            // The comparison is by position, not by file name: with old times [a,
                            // b] and new times [a, c], the mismatch at index 1 sets refresh.
                            if (oldDynamicTimeStamps.Count <= i
                                || oldDynamicTimeStamps[i] != timeStamp) refresh = true;
                            ++i;
                        }

                        // Catches deletions, which the loop above cannot see: old [a, b, c]
                        // against new [a, b] matches at every index the loop visits, and only the
                        // count differs.
                        if (oldDynamicTimeStamps.Count != newDynamicTimeStamps.Count)
                            refresh = true;

                        // Swapping reuses both lists: the scan just taken becomes the baseline,
                        // and the former baseline is cleared at the top of the next pass.
                        var swap = newDynamicTimeStamps;
                        newDynamicTimeStamps = oldDynamicTimeStamps;
                        oldDynamicTimeStamps = swap;

                        // Rebuilds the static catalog profiles too, because InitIsolatedApp
                        // recreates the whole entry; changes in the catalog folders alone do not
                        // set refresh.
                        if (refresh)
                            InitIsolatedApp(applicationName, appVersion, isolatedDynamicConfigurationFolder,
                                isolatedDmCatalogFolders);
                    }
                    catch
                    {
                        /* nevermind */
                    }

                    await Task.Delay(10000);
                }
            });
        }

        /// <summary>
        /// Builds a complete IsolatedInfo first and only then stores it under the application name,
        /// replacing any earlier entry for that name.
        /// </summary>
        static void InitIsolatedApp(
            string applicationName,
            Version applicationVersion,
            string isolatedDynamicConfigurationFolder,
            IList<string> isolatedDmCatalogFolders)
        {
            // The VersionInfo has no profile folder, uses the Debug constants for hotfix and
            // changeset, and takes the minimum DateTime marked UTC as its time;
            // TryGetConfiguration later requires callers to pass a version equal to it.
            var info = new IsolatedInfo
            {
                ApplicationName = applicationName,
                ApplicationVersion = applicationVersion,
                IsolatedVersionInfo = new VersionInfo(
                    FormatVersion,
                    null,
                    applicationName,
                    applicationVersion,
                    DebugHotfixId,
                    DebugChangesetId,
                    new DateTime(DateTime.MinValue.Ticks, DateTimeKind.Utc)),
                IsolatedDynamicProfiles = ReadProfiles(isolatedDynamicConfigurationFolder),
                IsolatedStaticProfiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            };

            // Folders are merged in list order, and the first file seen for a relative name wins:
            // if two catalogs both hold "a.xml", the one from the earlier folder is kept. A folder
            // that does not exist contributes nothing.
            foreach (var folder in isolatedDmCatalogFolders)
            {
                var profiles = ReadProfiles(folder);
                foreach (var kp in profiles)
                {
                    var profileName = kp.Key;
                    var profileFullFilename = kp.Value;
                    if (!info.IsolatedStaticProfiles.ContainsKey(profileName))
                        info.IsolatedStaticProfiles.Add(profileName, profileFullFilename);
                }
            }

            // The indexer adds or overwrites, so repeated calls for the same name replace the
            // entry; the key comparison ignores case.
            IsolatedApplications[applicationName] = info;
        }

        /// <summary>
        /// Получить информацию о формате хранилища
        /// </summary>
        /// <param name="storageInfo">
        /// Информация о формате хранилища
        /// </param>
        public static bool TryGetStorageInfo(out StorageInfo storageInfo)
        {
            // Any registered isolated application, whatever its name, makes this return a
            // StorageInfo built from constants instead of reading storage.info.
            if (IsolatedApplications.Count > 0)
            {
                storageInfo = new StorageInfo(FormatVersion,
                    DebugChangesetId + 98,
                    DebugChangesetId);
                return true;
            }

            return TryReadStorageInfo(out storageInfo);
        }

        /// <summary>
        /// Получить список версий приложения в порядке убывания
        /// </summary>
        /// <param name="applicationName">
        /// Имя приложения
        /// </param>
        /// <returns>
        /// Имена версий приложения (в порядке убывания)
        /// </returns>
        public static IList<string> GetApplicationVersions(string applicationName)
        {
            if (string.IsNullOrWhiteSpace(applicationName))
                throw new ArgumentException("Имя приложения не может быть пустым", "applicationName");

            // An isolated application reports exactly one version, its normalized version string,
            // and the disk is not consulted.
            if (IsolatedApplications.TryGetValue(applicationName, out var info))
                return new[] {info.ApplicationVersion.ToString()};

            // Release layout: the agent's ConfigStorage folder under LocalApplicationData holds
            // one folder per application, and each of those holds one subfolder per application
            // version.
            var path = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "ZeroAgent",
                "ConfigStorage",
                applicationName);
            // A missing application folder is not an error; the caller gets an empty list.
            if (!Directory.Exists(path))
                return Array.Empty<string>();

            var versions = new List<Version>();
            foreach (var dir in Directory.EnumerateDirectories(
                path,
                "*",
                SearchOption.TopDirectoryOnly))
            {
                var versionFolder = Path.GetFileName(dir);
                if (!string.IsNullOrEmpty(versionFolder) &&
                    Version.TryParse(versionFolder, out var version))
                {
                    version = NormalizeVersion(version);
                    versions.Add(version);
                }
            }

            versions.Sort((v1, v2) => CompareVersions(v1, v2));
            versions.Reverse();

            // The returned strings are the normalized four-part forms, which may differ from the
            // folder names they came from.
            return versions
                .Select(v => v.ToString())
                .ToList();
        }

        /// <summary>
        /// Попытаться получить хранилище последней версии приложения
        /// </summary>
        /// <param name="applicationName">
        /// Имя приложения
        /// </param>
        /// <param name="storage">
        /// Хранилище последней версии приложения
        /// </param>
        /// <returns>
        /// - <c>true</c>, если поиск был успешен
        /// - <c>false</c>, если версий приложения не найдено
        /// </returns>
        public static bool TryGetLastVersionStorage(
            string applicationName,
            out ConfigStorage storage)
        {
            if (string.IsNullOrWhiteSpace(applicationName))
                throw new ArgumentException("Имя приложения не может быть пустым", "applicationName");

            // In isolated mode this succeeds with the registered version, without touching the
            // disk.
            if (IsolatedApplications.TryGetValue(applicationName, out var info))
            {
                storage = new ConfigStorage(applicationName,
                    info.ApplicationVersion.ToString());
                return true;
            }

            var path = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "ZeroAgent",
                "ConfigStorage",
                applicationName);
            if (!Directory.Exists(path))
            {
                storage = null;
                return false;
            }

            // Starts as null; CompareVersions treats null as lower than any version, so the first
            // parsed folder always replaces it, and later ones replace it only when strictly
            // greater.
            Version version = null;
            foreach (var dir in Directory.EnumerateDirectories(
                path,
                "*",
                SearchOption.TopDirectoryOnly))
            {
                var versionFolder = Path.GetFileName(dir);
                Version v1;
                if (!string.IsNullOrEmpty(versionFolder) &&
                    Version.TryParse(versionFolder, out v1))
                {
                    v1 = NormalizeVersion(v1);
                    if (CompareVersions(v1, version) > 0)
                        version = v1;
                }
            }

            // Null here means the application folder held no subfolder with a parsable version
            // name.
            if (version == null)
            {
                storage = null;
                return false;
            }

            storage = new ConfigStorage(applicationName, version.ToString());
            return true;
        }

        /// <summary>
        /// Получить конфигурационное хранилище для заданного приложения и версии
        /// </summary>
        /// <param name="applicationName">
        /// Имя приложения
        /// </param>
        /// <param name="applicationVersion">
        /// Версия приложения в формате <see cref="Version"/>
        /// </param>
        /// <param name="storage">
        /// Конфигурационное хранилище заданной версии приложения
        /// </param>
        /// <returns>
        /// - <c>true</c>, если хранилище получено
        /// </returns>
        public static bool TryGetStorage(
            string applicationName,
            string applicationVersion,
            out ConfigStorage storage)
        {
            if (string.IsNullOrWhiteSpace(applicationName))
                throw new ArgumentException("Имя приложения не может быть пустым", "applicationName");


            Version version;
            // Unlike InitializeIsolatedMode, an empty or unparsable version throws here instead of
            // falling back to a default.
            if (
                string.IsNullOrEmpty(applicationVersion) ||
                !Version.TryParse(applicationVersion, out version))
            {
                throw new ArgumentException("Некорректный номер версии", "applicationVersion");
            }

            version = NormalizeVersion(version);

            // Nothing checks that the version folder exists, so this returns true whenever it does
            // not throw; a missing folder shows up later as an empty version list or a false
            // TryGetLastVersion.
            storage = new ConfigStorage(applicationName, version.ToString());
            return true;
        }

        /// <summary>
        /// Загрузить список версий конфигурации
        /// </summary>
        /// <returns>
        /// Список версий конфигурации
        /// </returns>
        public IList<VersionInfo> LoadConfigurationVersionList()
        {
            // In isolated mode the list holds only the synthetic VersionInfo.
            if (IsolatedApplications.TryGetValue(applicationName, out var info))
                return new[] {info.IsolatedVersionInfo};

            // Points at the folder for this application and version; its *.info files describe the
            // configuration versions.
            var agentConfigFolder = Path.Combine(new string[]
            {
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "ZeroAgent",
                "ConfigStorage",
                applicationName,
                applicationVersion
            });
            if (!Directory.Exists(agentConfigFolder))
                return Array.Empty<VersionInfo>();

            var versionFileNames = Directory.EnumerateFiles(
                agentConfigFolder,
                "*.info",
                SearchOption.TopDirectoryOnly);
            var list = new List<VersionInfo>();

            // Descriptors that fail to read, or whose profile folder is missing, are skipped
            // without error.
            foreach (var versionFileName in versionFileNames)
            {
                VersionInfo versionInfo;
                if (TryReadVersionInfo(agentConfigFolder, versionFileName, out versionInfo))
                    list.Add(versionInfo);
            }

            // Sorted ascending by BeginTime, so the oldest version comes first.
            return list.OrderBy(v => v.BeginTime).ToList();
        }

        /// <summary>
        /// Попытаться загрузить информацию о последней доступной версии конфигурации
        /// </summary>
        /// <param name="versionInfo">
        /// Информация о последней версии конфигурации
        /// </param>
        /// <returns>
        /// - <c>true</c>, если операция была успешной
        /// - <c>false</c>, если нет конфигурации
        /// </returns>
        public bool TryGetLastVersion(out VersionInfo versionInfo)
        {
            if (IsolatedApplications.TryGetValue(applicationName, out var info))
            {
                versionInfo = info.IsolatedVersionInfo;
                return true;
            }

            var agentConfigFolder = Path.Combine(new string[]
            {
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "ZeroAgent",
                "ConfigStorage",
                applicationName,
                applicationVersion
            });
            if (!Directory.Exists(agentConfigFolder))
            {
                versionInfo = null;
                return false;
            }

            var versionFileNames =
                Directory.EnumerateFiles(agentConfigFolder, "*.info", SearchOption.TopDirectoryOnly);
            VersionInfo result = null;
            // Selection keeps the highest HotfixId and breaks ties by the later BeginTime. With
            // descriptors (hotfix 0, time 5), (1, 3) and (1, 4), the result is (1, 4) whatever the
            // enumeration order.
            var lastHotfixId = short.MinValue;
            var lastBeginTime = DateTime.MinValue;

            foreach (var versionFileName in versionFileNames)
            {
                VersionInfo v;
                if (TryReadVersionInfo(agentConfigFolder, versionFileName, out v))
                {
                    if (v.HotfixId > lastHotfixId)
                    {
                        lastHotfixId = v.HotfixId;
                        lastBeginTime = v.BeginTime;
                        result = v;
                    }
                    else
                    {
                        if (v.HotfixId == lastHotfixId &&
                            v.BeginTime > lastBeginTime)
                        {
                            lastBeginTime = v.BeginTime;
                            result = v;
                        }
                    }
                }
            }

            // Null only when no descriptor in the folder could be read.
            versionInfo = result;
            return versionInfo != null;
        }

        /// <summary>
        /// Попытаться загрузить конкретную версию конфигурации
        /// </summary>
        /// <param name="versionInfo">
        /// Версия запрашиваемой конфигурации
        /// </param>
        /// <param name="configuration">
        /// Запрошенная конфигурация
        /// </param>
        /// <returns>
        /// - <c>true</c>, если операция была успешной
        /// - <c>false</c>, если нет информации
        /// </returns>
        public bool TryGetConfiguration(
            VersionInfo versionInfo,
            out ActiveConfiguration configuration)
        {
            // In isolated mode only the registered VersionInfo is accepted; any other throws
            // rather than returning false.
            if (IsolatedApplications.TryGetValue(applicationName, out var info))
            {
                if (!versionInfo.IsEqualTo(info.IsolatedVersionInfo))
                    throw new ArgumentException("Передана некорректная информация о версии для работы в Isolated-режиме", "versionInfo");

                // A new object is built on every call; unlike TryGetActiveConfiguration, nothing
                // is cached.
                configuration = new IsolatedActiveConfiguration(
                    info.IsolatedVersionInfo,
                    info.IsolatedDynamicProfiles,
                    info.IsolatedStaticProfiles);
                return true;
            }

            // The descriptor's profile folder is read as given, with no check that it belongs to
            // this storage; a missing folder gives a configuration with no profiles.
            var profileFiles = ReadProfiles(versionInfo.ProfileFolder);
            configuration = new ReleaseActiveConfiguration(versionInfo, profileFiles);
            return true;
        }
        /// <summary>
        /// Попытаться загрузить действующую конфигурацию. При успешном выполнении можно трактовать <paramref name="configuration"/> как "активную" конфигурацию.
        /// </summary>
        /// <param name="configuration">
        /// Версия конфигурации, которая считается активной
        /// </param>
        /// <returns>
        /// - <c>true</c>, если операция была успешной - конфигурация существует,
        /// - <c>false</c>, если активной конфигурации не существует.
        /// </returns>
        public bool TryGetActiveConfiguration(out ActiveConfiguration configuration)
        {
            // Isolated mode bypasses the cache and builds a new configuration from the current
            // table entry, so each call reflects the latest background refresh.
            if (IsolatedApplications.TryGetValue(applicationName, out var info))
            {
                configuration = new IsolatedActiveConfiguration(
                    info.IsolatedVersionInfo,
                    info.IsolatedDynamicProfiles,
                    info.IsolatedStaticProfiles);
                return true;
            }

            VersionInfo versionInfo;
            // The active configuration is always the one TryGetLastVersion picks: highest hotfix
            // first, then latest time.
            if (!TryGetLastVersion(out versionInfo))
            {
                configuration = null;
                return false;
            }

            // The volatile field is read once into a local, so the equality check and the returned
            // object are the same instance even if another thread replaces the field in between.
            var cached = cachedActiveConfiguration;
            if (cached != null &&
                cached.VersionInfo.IsEqualTo(versionInfo))
            {
                configuration = cached;
                return true;
            }

            var profileFiles = ReadProfiles(versionInfo.ProfileFolder);
            // Concurrent calls may each build and store a configuration; the last write wins, and
            // each caller still gets a complete object.
            cachedActiveConfiguration = configuration = new ReleaseActiveConfiguration(versionInfo, profileFiles);
            return true;
        }

        /// <summary>
        /// storage.info has three lines: the format version, which must equal FormatVersion exactly
        /// as text, then the minimum and maximum changeset as integers. Any mismatch, unparsable
        /// line or read error gives false, with storageInfo left null.
        /// </summary>
        static bool TryReadStorageInfo(out StorageInfo storageInfo)
        {
            storageInfo = null;

            var agentConfigFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "ZeroAgent",
                "ConfigStorage");

            var storageInfoFileName = Path.Combine(agentConfigFolder, "storage.info");
            if (!File.Exists(storageInfoFileName))
                return false;

            try
            {
                // UTF-8 with byte-order-mark detection, so a file saved with a BOM in another
                // Unicode encoding is still read correctly.
                using (var sr = new StreamReader(storageInfoFileName, Encoding.UTF8, true))
                {
                    var rFormatLine = sr.ReadLine();
                    if (rFormatLine != FormatVersion.ToString())
                        return false;

                    var minChangesetLine = sr.ReadLine();
                    if (!long.TryParse(minChangesetLine, NumberStyles.Integer, null, out long minChangeset))
                        return false;

                    var maxChangesetLine = sr.ReadLine();
                    if (!long.TryParse(maxChangesetLine, NumberStyles.Integer, null, out long maxChangeset))
                        return false;

                    storageInfo = new StorageInfo(FormatVersion, minChangeset, maxChangeset);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads a descriptor of at least seven lines; every failed check, read error or missing
        /// profile folder yields false rather than an exception.
        /// </summary>
        bool TryReadVersionInfo(string agentConfigFolder,
            string versionFileName, out VersionInfo versionInfo)
        {
            versionInfo = null;

            if (!File.Exists(versionFileName))
                return false;

            string profileFolderName;
            // These locals shadow the instance fields of the same names, so the VersionInfo
            // carries the application name and version written in the file, not those of this
            // storage.
            string applicationName;
            Version applicationVersion;
            short hotfixId;
            long changesetId;
            DateTime timestamp;

            try
            {
                using (var sr = new StreamReader(versionFileName, Encoding.UTF8, true))
                {
                    // The first line must be the format version as text, such as "2"; descriptors
                    // in other formats are ignored.
                    var cfgFormatLine = sr.ReadLine();
                    if (cfgFormatLine != FormatVersion.ToString())
                        return false;

                    // - 2 строка - имя папки профилей
                    profileFolderName = sr.ReadLine();
                    if (string.IsNullOrEmpty(profileFolderName))
                        return false;

                    // - 3 строка - имя приложения
                    applicationName = sr.ReadLine();
                    if (string.IsNullOrEmpty(applicationName))
                        return false;

                    // - 4 строка - версия приложения
                    var applicationVersionLine = sr.ReadLine();
                    if (string.IsNullOrEmpty(applicationVersionLine) ||
                        !Version.TryParse(applicationVersionLine, out applicationVersion))
                    {
                        return false;
                    }

                    // - 5 строка - идентификатор хотфикса
                    var hotfixIdLine = sr.ReadLine();
                    if (string.IsNullOrEmpty(hotfixIdLine) ||
                        !short.TryParse(hotfixIdLine, NumberStyles.Integer, null, out hotfixId))
                    {
                        return false;
                    }

                    // - 6 строка - идентификатор ченджсета
                    var changesetIdLine = sr.ReadLine();
                    if (string.IsNullOrEmpty(changesetIdLine) ||
                        !long.TryParse(changesetIdLine, NumberStyles.Integer, null, out changesetId))
                    {
                        return false;
                    }

                    // -  7 строка - временная метка
                    var timeStampLine = sr.ReadLine();
                    if (string.IsNullOrEmpty(timeStampLine))
                        return false;

                    // в ней будет несколько своей информации - но нам интересно только время
                    var tbIndex = timeStampLine.IndexOf('#');
                    // Only the text after the first '#' counts, and it must be a Unix time in
                    // milliseconds: "abc#1000" gives one second after the Unix epoch, while a line
                    // without '#' rejects the descriptor.
                    if (tbIndex < 0 || !long.TryParse(timeStampLine.Substring(tbIndex + 1).Trim(), out var time))
                        return false;

                    // FromUnixTimeMilliseconds yields a zero offset, so its Ticks are UTC ticks,
                    // and the kind is set to match.
                    timestamp = new DateTime(DateTimeOffset.FromUnixTimeMilliseconds(time).Ticks, DateTimeKind.Utc);

                    // 8 строка - должна отсутствовать
                    var selectorFilterLine = sr.ReadLine();
                    // An extra line after the timestamp rejects the descriptor only when it holds
                    // a '#' followed by a parsable integer; an empty line or any other text is
                    // accepted.
                    if (!string.IsNullOrEmpty(selectorFilterLine))
                    {
                        tbIndex = selectorFilterLine.IndexOf('#');
                        if (tbIndex >= 0 && long.TryParse(selectorFilterLine.Substring(tbIndex + 1).Trim(), out _))
                        {
                            // если её все-таки задали - то ничего не поделаешь
                            return false;
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            // The profile folder is resolved relative to the version folder and must exist, so a
            // descriptor whose profiles were removed is skipped.
            var profileFolder = Path.Combine(agentConfigFolder, profileFolderName);
            if (!Directory.Exists(profileFolder))
                return false;

            // The version read from the file is padded to four parts here as well.
            versionInfo = new VersionInfo(FormatVersion, profileFolder, applicationName, NormalizeVersion(applicationVersion), hotfixId, changesetId, timestamp);
            return true;
        }

        /// <summary>
        /// Maps each file under the folder, at any depth, to a key that is its path relative to the
        /// folder: for folder C:\p and file C:\p\sub\a.xml the key is "sub\a.xml". Keys ignore
        /// case, so names that differ only in case collapse to the last one enumerated.
        /// </summary>
        static Dictionary<string, string> ReadProfiles(string profileFolder)
        {
            // A null, empty or missing folder gives an empty map instead of an error.
            if (string.IsNullOrEmpty(profileFolder) || !Directory.Exists(profileFolder))
                return new Dictionary<string, string>();

            // Made absolute so that the prefix length cut off below matches the enumerated paths,
            // which start with this same folder text.
            profileFolder = Path.GetFullPath(profileFolder);
            var profileFiles = Directory.EnumerateFiles(
                profileFolder,
                "*",
                SearchOption.AllDirectories);
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var profileFile in profileFiles)
            {
                // TrimStart removes the separator left after the prefix, whether or not the folder
                // path ended with one.
                var name = profileFile.Substring(profileFolder.Length)
                    .TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                result[name] = profileFile;
            }

            return result;
        }

        /// <summary>
        /// Null sorts below every version, and two nulls are equal; otherwise the components are
        /// compared in order: major, minor, build, revision. Callers pass normalized versions, so
        /// build and revision are never the -1 that Version uses for missing parts.
        /// </summary>
        static int CompareVersions(Version v1, Version v2)
        {
            if (v1 == null && v2 == null)
                return 0;

            if (v1 == null)
                return -1;

            if (v2 == null)
                return 1;

            if (v1.Major < v2.Major)
                return -1;

            if (v1.Major > v2.Major)
                return 1;

            if (v1.Minor < v2.Minor)
                return -1;

            if (v1.Minor > v2.Minor)
                return 1;

            if (v1.Build < v2.Build)
                return -1;

            if (v1.Build > v2.Build)
                return 1;

            if (v1.Revision < v2.Revision)
                return -1;

            if (v1.Revision > v2.Revision)
                return 1;

            return 0;
        }

        static Version NormalizeVersion(Version version)
        {
            if (version.Build < 0)
                return new Version(version.Major, version.Minor, 0, 0);

            if (version.Revision < 0)
                return new Version(version.Major, version.Minor, version.Build, 0);

            return version;
        }

        #endregion Methods

        #region Nested Types

        /// <summary>
        /// A snapshot of one isolated application: its normalized version, the synthetic
        /// VersionInfo and the two profile maps. InitIsolatedApp replaces it whole rather than
        /// changing its fields.
        /// </summary>
        sealed class IsolatedInfo
        {
            public string ApplicationName;
            public Version ApplicationVersion;
            public VersionInfo IsolatedVersionInfo;
            public Dictionary<string, string> IsolatedDynamicProfiles;
            public Dictionary<string, string> IsolatedStaticProfiles;
        }

        /// <summary>
        /// Exposes static and dynamic profiles as one set of names; when both hold the same name,
        /// the static file is the one OpenProfile and MakeCache use.
        /// </summary>
        sealed class IsolatedActiveConfiguration : ActiveConfiguration
        {
            readonly IDictionary<string, string> staticProfiles;

            public IsolatedActiveConfiguration(VersionInfo versionInfo, IDictionary<string, string> dynamicProfiles,
                IDictionary<string, string> staticProfiles)
            {
                if (dynamicProfiles == null)
                    throw new ArgumentNullException("dynamicProfiles");

                VersionInfo = versionInfo ?? throw new ArgumentNullException("versionInfo");
                this.staticProfiles = staticProfiles ?? throw new ArgumentNullException("staticProfiles");

                var profileFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                // Static profiles go in first, so the ContainsKey checks give them priority over
                // dynamic profiles of the same name.
                foreach (var pair in staticProfiles)
                {
                    if (!profileFiles.ContainsKey(pair.Key))
                        profileFiles.Add(pair.Key, pair.Value);
                }

                foreach (var pair in dynamicProfiles)
                {
                    if (!profileFiles.ContainsKey(pair.Key))
                        profileFiles.Add(pair.Key, pair.Value);
                }

                SetProfileFiles(profileFiles);

                // The union goes into a case-insensitive set, so names that differ only in case
                // appear once in Profiles.
                var union = new HashSet<string>(this.staticProfiles.Keys.Union(dynamicProfiles.Keys),
                    StringComparer.OrdinalIgnoreCase);
                Profiles = new List<string>(union).AsReadOnly();
            }

            /// <summary>
            /// Returns every static profile regardless of roleProfiles; dynamic profiles are not
            /// part of the role, and the result is always true. An empty roleName still throws from
            /// RoleConfiguration.
            /// </summary>
            public override bool TryGetRole(string roleName, string[] roleProfiles,
                out RoleConfiguration roleConfiguration)
            {
                roleConfiguration = new RoleConfiguration(roleName, staticProfiles);
                return true;
            }
        }

        /// <summary>
        /// Built from one descriptor's profile folder; profile names are the relative paths that
        /// ReadProfiles produced.
        /// </summary>
        sealed class ReleaseActiveConfiguration : ActiveConfiguration
        {
            public ReleaseActiveConfiguration(VersionInfo versionInfo, Dictionary<string, string> profileFiles)
            {
                if (profileFiles == null)
                    throw new ArgumentNullException("profileFiles");

                VersionInfo = versionInfo ?? throw new ArgumentNullException("versionInfo");
                // Profiles lists the keys as read, before SetProfileFiles makes its own
                // case-insensitive copy.
                Profiles = new List<string>(profileFiles.Keys).AsReadOnly();
                SetProfileFiles(profileFiles);
            }

            /// <summary>
            /// Keeps only the requested names that exist in this configuration and drops unknown
            /// ones without error, so the result is always true; a null roleProfiles throws when it
            /// is enumerated.
            /// </summary>
            public override bool TryGetRole(string roleName, string[] roleProfiles,
                out RoleConfiguration roleConfiguration)
            {
                roleConfiguration = null;

                var profiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var profileName in roleProfiles)
                {
                    // The stored key is the caller's spelling, which may differ in case from the
                    // file's relative name; a name repeated in roleProfiles is stored once.
                    if (ProfileFiles.TryGetValue(profileName, out var profileFile))
                        profiles[profileName] = profileFile;
                }

                roleConfiguration = new RoleConfiguration(roleName, profiles);

                return true;
            }
        }

        #endregion Nested Types
    }
}
