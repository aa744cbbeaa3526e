/*
 * Tracks one prepared configuration directory and rebuilds its ConfigurationData each time Refresh
 * is called. Before a round, the caller calls SetRefreshIteration, which clears the per-round
 * status list when the iteration changes, and then reports statuses through AddItemInfo. Refresh
 * uses those statuses, the prepared variables XML file and a snapshot of that file's metadata.
 * From them it decides whether the item is held, excluded or removed, and whether to keep its
 * data, rebuild it from known appointments or reparse the XML into variable appointments. Equality
 * and hashing depend only on the key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace LanneTra.Configuration
{
    internal sealed class ConfigurationStoreItem : IEquatable<ConfigurationStoreItem>
    {
        /// <summary>
        /// Sentinel item with an empty key and no prepared file. Refresh returns early for it once
        /// extendedStore is non-null. It is never excluded, so CanRemove stays false.
        /// </summary>
        public static readonly ConfigurationStoreItem Empty = new ConfigurationStoreItem();
        /// <summary>
        /// Status records for the current refresh iteration. SetRefreshIteration clears them and
        /// AddItemInfo appends to them. Refresh counts them to decide exclusion.
        /// </summary>
        private readonly List<ItemInfo> infos = new List<ItemInfo>();
        private readonly string key;
        /// <summary>
        /// Cached once because key is readonly, so GetHashCode stays stable while the item sits in
        /// a hash set or dictionary.
        /// </summary>
        private readonly int hashKey;
        private readonly string vitalFilePath;
        private readonly FileInfo preparedVarsXmlFileInfo;
        private readonly DirectoryInfo dataDirectoryInfo;
        private readonly long createTime;
        private readonly PreparedConfigurationData preparedConfigurationData;
        private readonly long timestamp;
        private readonly string prepareDirectory;
        private readonly string templateDirectory;
        private readonly string source;
        private readonly string status;
        private readonly long version;
        /// <summary>
        /// Time of the last refresh in which refreshIteration matched the caller's iteration.
        /// Exclusion is measured from it.
        /// </summary>
        private long confirmTime;
        private long refreshTime;
        private long lastUsageTime;
        private PreparedVarsXmlInfo preparedVarsXmlInfo;
        private ConfigurationData data;
        private bool removed;
        private bool hold;
        private bool excluded;
        /// <summary>
        /// Equal to refreshIteration when the current round has already been fully processed. It is
        /// reset to 0 to force the next Refresh to do the work again.
        /// </summary>
        private long processedIteration;
        private long refreshIteration;
        private long lastVitalTime;
        private readonly ConfigurationVariablePreprocessorRegistry
            variablePreprocessorRegistry;
        private ConfigurationStoreItem()
        {
            key = string.Empty;
            hashKey = key.GetHashCode();
            data = ConfigurationData.Empty;
            hold = true;
            refreshTime = lastUsageTime = createTime = ConfigurationContext.Global.GetCurrentTime();
            preparedVarsXmlInfo = new PreparedVarsXmlInfo();
        }

        /// <summary>
        /// Keys the item by the prepared file's directory path, matching GetKey. Timestamp,
        /// directories, source, status and version keep their defaults in this form.
        /// </summary>
        public ConfigurationStoreItem(ApplicationScope applicationScope, ConfigurationExtendedStore extendedStore,
            FileInfo preparedVarsXmlFileInfo, DirectoryInfo templateDirectoryInfo,
            PreparedConfigurationData preparedConfigurationData, ConfigurationVariablePreprocessorRegistry
                variablePreprocessorRegistry)
        {
            this.preparedVarsXmlFileInfo = preparedVarsXmlFileInfo ??
                                           throw new ArgumentNullException(nameof(preparedVarsXmlFileInfo));
            dataDirectoryInfo = templateDirectoryInfo ??
                                throw new ArgumentNullException(nameof(templateDirectoryInfo));
            key = preparedVarsXmlFileInfo.DirectoryName ?? string.Empty;
            hashKey = key.GetHashCode();
            Debug.Assert(preparedVarsXmlFileInfo.DirectoryName != null, "preparedFileInfo.DirectoryName != null");
            // vital.info lives in the same directory as the prepared variables file.
            vitalFilePath = Path.Combine(preparedVarsXmlFileInfo.DirectoryName, "vital.info");
            // Starts with iteration 0, no previous data and no appointments, so the item has
            // usable but empty data before the first Refresh.
            data = ConfigurationData.Create(0L, applicationScope, null, this, dataDirectoryInfo, extendedStore,
                Array.Empty<ConfigurationVariableAppointment>(), variablePreprocessorRegistry);
            Debug.Assert(data != null);
            // Refresh, usage and creation times all start from the same reading, so hold is true
            // on an early Refresh.
            refreshTime = lastUsageTime = createTime = ConfigurationContext.Global.GetCurrentTime();
            preparedVarsXmlInfo = new PreparedVarsXmlInfo();
            this.preparedConfigurationData = preparedConfigurationData;
            this.variablePreprocessorRegistry = variablePreprocessorRegistry;
        }

        /// <summary>
        /// Keys the item by the given id (an empty string when null) and takes its template
        /// directory and descriptive metadata from preparedConfigurationData. It throws when that
        /// data has no template directory.
        /// </summary>
        public ConfigurationStoreItem(ApplicationScope applicationScope, ConfigurationExtendedStore extendedStore,
            string id, FileInfo preparedVarsXmlFileInfo, DirectoryInfo templateDirectoryInfo,
            PreparedConfigurationData preparedConfigurationData, ConfigurationVariablePreprocessorRegistry
                variablePreprocessorRegistry)
        {
            this.preparedVarsXmlFileInfo = preparedVarsXmlFileInfo ??
                                           throw new ArgumentNullException(nameof(preparedVarsXmlFileInfo));
            if (preparedConfigurationData.TemplateDirectory == null)
            {
                throw new ArgumentNullException(nameof(preparedConfigurationData.TemplateDirectory));
            }

            dataDirectoryInfo = new DirectoryInfo(preparedConfigurationData.TemplateDirectory);
            key = id ?? string.Empty;
            hashKey = key.GetHashCode();
            Debug.Assert(preparedVarsXmlFileInfo.DirectoryName != null, "preparedFileInfo.DirectoryName != null");
            vitalFilePath = Path.Combine(preparedVarsXmlFileInfo.DirectoryName, "vital.info");
            data = ConfigurationData.Create(0L, applicationScope, null, this, dataDirectoryInfo, extendedStore,
                Array.Empty<ConfigurationVariableAppointment>(), variablePreprocessorRegistry);
            Debug.Assert(data != null);
            refreshTime = lastUsageTime = createTime = ConfigurationContext.Global.GetCurrentTime();
            preparedVarsXmlInfo = new PreparedVarsXmlInfo();
            this.preparedConfigurationData = preparedConfigurationData;
            timestamp = preparedConfigurationData.Timestamp;
            prepareDirectory = preparedConfigurationData.PrepareDirectory;
            templateDirectory = preparedConfigurationData.TemplateDirectory;
            source = preparedConfigurationData.Source;
            status = preparedConfigurationData.Status;
            version = preparedConfigurationData.Version;
            this.variablePreprocessorRegistry = variablePreprocessorRegistry;
        }

        public string Key => key;
        public ApplicationScope ApplicationScope => data.ApplicationScope;
        /// <summary>
        /// hold is recomputed by each Refresh. An excluded item still cannot be removed while it
        /// was used within the last ten minutes.
        /// </summary>
        public bool CanRemove => excluded && !hold;
        public bool Excluded => excluded;
        public bool Removed => removed;
        public bool Inapplicable => excluded || removed;
        public long RefreshIteration => refreshIteration;
        /// <summary>
        /// True only after a successful XML parse. Every error path stores a snapshot with loaded
        /// false or with an error message.
        /// </summary>
        public bool Loaded => preparedVarsXmlInfo.Loaded;
        public ConfigurationData Data
        {
            get
            {
                Debug.Assert(data != null);
                return data;
            }
        }

        public long LastUsageTime => lastUsageTime;
        public long LastVitalTime => lastVitalTime;
        public long CreateTime => createTime;
        public string VitalFilePath => vitalFilePath;
        /// <summary>
        /// Null for the Empty sentinel, which has no prepared file.
        /// </summary>
        public string PreparedVarsXmlFileInfoDirectoryName => preparedVarsXmlFileInfo?.DirectoryName;
        public long Timestamp => timestamp;
        public string PrepareDirectory => prepareDirectory;
        public string TemplateDirectory => templateDirectory;
        public string Source => source;
        public string Status => status;
        public long Version => version;

        public void MarkUsage()
        {
            lastUsageTime = ConfigurationContext.Global.GetCurrentTime();
        }

        /// <summary>
        /// Only records the time. The vital.info file itself is not touched here.
        /// </summary>
        public void MarkVitalConfirmed()
        {
            lastVitalTime = ConfigurationContext.Global.GetCurrentTime();
        }

        /// <summary>
        /// Every path returns data.Iteration, which is either the caller's iteration after a
        /// rebuild or the previous data's iteration when nothing was rebuilt. The order matters:
        /// hold first, then file existence, then the processed-iteration shortcut, then exclusion,
        /// then the data rebuild.
        /// </summary>
        public long Refresh(long iteration, ApplicationScope applicationScope, IReadOnlyList<ConfigurationScope> scopes,
            ConfigurationExtendedStore extendedStore)
        {
            if (extendedStore == null) throw new ArgumentNullException(nameof(extendedStore));
            refreshTime = ConfigurationContext.Global.GetCurrentTime();
            // Выставляем признак - чтобы конфигурации не выбрасывались слишком быстро после их последнего использования.
            TimeSpan delayTimeSpan = TimeSpan.FromMilliseconds(Math.Abs(refreshTime - lastUsageTime));
            hold = delayTimeSpan < TimeSpan.FromMinutes(10);
            var preparedVarsXmlFileInfo = this.preparedVarsXmlFileInfo;
            if (preparedVarsXmlFileInfo == null) return data.Iteration;
            bool preparedVarsXmlFileInfoExists;
            // FileInfo caches its state, so Refresh re-reads the disk. If that fails,
            // processedIteration is cleared so the next call tries again.
            try
            {
                preparedVarsXmlFileInfo.Refresh();
                preparedVarsXmlFileInfoExists = preparedVarsXmlFileInfo.Exists;
            }
            catch
            {
                processedIteration = 0L;
                return data.Iteration;
            }

            // When the file appears or disappears since the last call, the processed marker is
            // cleared so the change is handled even within the same refresh iteration.
            if (preparedVarsXmlFileInfoExists && removed || !preparedVarsXmlFileInfoExists && !removed)
            {
                processedIteration = 0L;
            }

            removed = !preparedVarsXmlFileInfoExists;
            // Выполняем проверку необходимости обновления.
            if (processedIteration == refreshIteration) return data.Iteration;
            // The snapshot is stored as stable but not loaded, with an error text. Marking the
            // round processed stops the empty rebuild from repeating until the iteration changes
            // or the file returns.
            if (removed)
            {
                // Если не найден файл, то пересоздаём состояние конфигурации.
                data = ConfigurationData.Create(iteration, applicationScope, data, this, dataDirectoryInfo,
                    extendedStore, Array.Empty<ConfigurationVariableAppointment>(), variablePreprocessorRegistry);
                preparedVarsXmlInfo = new PreparedVarsXmlInfo(preparedVarsXmlFileInfo, true, false,
                    $"Не найден файл: [{preparedVarsXmlFileInfo.FullName}] с описанием версии конфигурации.");
                processedIteration = refreshIteration;
                return data.Iteration;
            }
            else
            {
                // Файл существует.
                // Выполняем проверку статуса элементов.
                int countIfRemoved = 0, countIfError = 0, countIfSuccess = 0;
                for (int i = 0; i < infos.Count; i++)
                {
                    var info = infos[i];
                    switch (info.Status)
                    {
                        case ItemStatus.Success:
                            countIfSuccess++;
                            break;
                        case ItemStatus.Error:
                            countIfError++;
                            break;
                        case ItemStatus.Removed:
                            countIfRemoved++;
                            break;
                    }
                }

                // The item was reported in the caller's current round. It becomes excluded only
                // when every reported status is Removed. With no reports at all, 0 equals 0, so it
                // is excluded as well.
                if (refreshIteration == iteration)
                {
                    // Если была доступность сразу, то фиксируем время последней доступности.
                    confirmTime = refreshTime;
                    excluded = infos.Count == countIfRemoved;
                }
                else
                {
                    // Not reported this round, so it is excluded only after 900000 ms without
                    // confirmation. Example: confirmTime 1000000 and refreshTime 1950000 differ by
                    // 950000, so the item is excluded.
                    excluded = Math.Abs(refreshTime - confirmTime) > 900000L; // 15 минут.
                }

                try
                {
                    // If the file matches a stable snapshot, the data is kept as is when the
                    // extended store has not changed at or after this iteration. Otherwise it is
                    // rebuilt from the existing appointments. These shortcuts leave
                    // processedIteration unchanged, so they are evaluated again on the next call.
                    bool extendedChangeIterationChanged = extendedStore.ChangeIteration < iteration;
                    // Compares the file's current name, existence, write time, creation time and
                    // length with the snapshot taken at the last load.
                    bool isOriginal = preparedVarsXmlInfo.IsOriginal(preparedVarsXmlFileInfo);
                    bool preparedVarsXmlInfoIsStable = preparedVarsXmlInfo.Stable && isOriginal;
                    if (extendedChangeIterationChanged && preparedVarsXmlInfoIsStable)
                        return data.Iteration;
                    if (preparedVarsXmlInfoIsStable)
                    {
                        data = ConfigurationData.Create(iteration, applicationScope, data, this, dataDirectoryInfo,
                            extendedStore, data.Appointments, variablePreprocessorRegistry);
                        return data.Iteration;
                    }
                    else if (preparedConfigurationData != null)
                    {
                        data = ConfigurationData.Create(iteration, applicationScope, data, this, dataDirectoryInfo,
                            extendedStore, preparedConfigurationData.Appointments, variablePreprocessorRegistry);
                        return data.Iteration;
                    }

                    // Производим загрузку файла.
                    XDocument document;
                    // DTDs are ignored and no XmlResolver is set, so the reader does not fetch
                    // external resources.
                    using (XmlReader reader = XmlReader.Create(preparedVarsXmlFileInfo.FullName,
                               new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                    {
                        document = XDocument.Load(reader);
                    }

                    // Each format failure below rebuilds empty data and stores a stable,
                    // not-loaded snapshot with a message. The unchanged file then keeps empty data
                    // without reparsing until it changes.
                    XElement root = document.Root;
                    if (root == null)
                    {
                        // Нет корневого элемента, то данная конфигурация признаётся недоступной для использования.
                        data = ConfigurationData.Create(iteration, applicationScope, data, this, dataDirectoryInfo,
                            extendedStore, Array.Empty<ConfigurationVariableAppointment>(),
                            variablePreprocessorRegistry);
                        preparedVarsXmlInfo = new PreparedVarsXmlInfo(preparedVarsXmlFileInfo, true, false,
                            $"Некорректный формат файла: [{preparedVarsXmlFileInfo.FullName}] не найден корневой элемент.");
                        return data.Iteration;
                    }

                    // Accepts either a root named variables (any letter case) or a child element
                    // named exactly variables under another root.
                    XElement variables =
                        string.Equals(root.Name.LocalName, "variables", StringComparison.OrdinalIgnoreCase)
                            ? root
                            : root.Element("variables");
                    if (variables == null)
                    {
                        // Нет корневого элемента, то данная конфигурация признаётся недоступной для использования.
                        data = ConfigurationData.Create(iteration, applicationScope, data, this, dataDirectoryInfo,
                            extendedStore, Array.Empty<ConfigurationVariableAppointment>(),
                            variablePreprocessorRegistry);
                        preparedVarsXmlInfo = new PreparedVarsXmlInfo(preparedVarsXmlFileInfo, true, false,
                            $"Некорректный формат файла: [{preparedVarsXmlFileInfo.FullName}] не найден корневой элемент <prepared> или <variables>.");
                        return data.Iteration;
                    }

                    // A missing format attribute counts as 1.0. Example: "1.0.3" parses to major
                    // 1, minor 0 and is accepted, "2.0" is rejected, and a non-numeric value fails
                    // TryParse.
                    var versionFormat = root.Attribute("format")?.Value ?? "1.0";
                    if (!System.Version.TryParse(versionFormat, out var supportedVersion))
                    {
                        data = ConfigurationData.Create(iteration, applicationScope, data, this, dataDirectoryInfo,
                            extendedStore, Array.Empty<ConfigurationVariableAppointment>(),
                            variablePreprocessorRegistry);
                        preparedVarsXmlInfo = new PreparedVarsXmlInfo(preparedVarsXmlFileInfo, true, false,
                            $"Некорректный формат файла: [{preparedVarsXmlFileInfo.FullName}]. Версия формата файла: [{versionFormat}] не поддерживается.");
                        return data.Iteration;
                    }

                    if (supportedVersion.Major != 1 || supportedVersion.Minor != 0)
                    {
                        // Пока - поддерживаем только 1.0.
                        data = ConfigurationData.Create(iteration, applicationScope, data, this, dataDirectoryInfo,
                            extendedStore, Array.Empty<ConfigurationVariableAppointment>(),
                            variablePreprocessorRegistry);
                        preparedVarsXmlInfo = new PreparedVarsXmlInfo(preparedVarsXmlFileInfo, true, false,
                            $"Некорректный формат файла: [{preparedVarsXmlFileInfo.FullName}]. Версия формата файла: [{versionFormat}] не поддерживается.");
                        return data.Iteration;
                    }

                    // Список сущностей переменных.
                    List<ConfigurationVariableAppointment> appointments = new List<ConfigurationVariableAppointment>();
                    // Парсим элементы из массива variables:
                    ConfigurationVariableAttributes.Builder attributesBuilder =
                        new ConfigurationVariableAttributes.Builder();
                    foreach (XElement element in variables.Elements())
                    {
                        if (string.Equals(element.Name.LocalName, "alert", StringComparison.Ordinal))
                        {
                        }
                        else
                        {
                            // Only elements named exactly var produce appointments. Any other name
                            // is skipped.
                            if (!string.Equals(element.Name.LocalName, "var", StringComparison.Ordinal))
                            {
                                continue;
                            }

                            // Разбираем XML вида - <var n="##name##" [a.n="##namespace-name##"] [a.v="##namespace-version##"] [b.n="##namespace-name##"] [t="##type-code##"] [x.n="##namespace-name##"] [x.v="##namespace-version##"]
                            ConfigurationVariableAttributes varAttrs =
                                ConfigurationLoaderTool.LoadVariableAttributes(element, attributesBuilder);
                            // A var without a name attribute yields nothing.
                            if (string.IsNullOrEmpty(varAttrs.Name))
                            {
                                // Не определено имя переменной.
                                continue;
                            }

                            // An empty element such as a self-closing var gives a null value and
                            // isString false. An element written with a start and end tag but no
                            // content gives an empty string and isString true.
                            bool varIsString = !element.IsEmpty;
                            string varValue = element.IsEmpty ? null : element.Value;
                            string varApplicationName =
                                varAttrs.GetValueOrDefault(ConfigurationNamespace.Application,
                                    "n");
                            string varApplicationVersion =
                                varAttrs.GetValueOrDefault(ConfigurationNamespace.Application,
                                    "v");
                            string varBlockName =
                                varAttrs.GetValueOrDefault(ConfigurationNamespace.Block, "n");
                            string varBlockVersion =
                                varAttrs.GetValueOrDefault(ConfigurationNamespace.Block, "v");
                            string varExtensionTag =
                                varAttrs.GetValueOrDefault(ConfigurationNamespace.Extension, "t");
                            string varExtensionTypeCode = varAttrs.GetValueOrDefault(ConfigurationNamespace.Extension,
                                "n");
                            string varExtensionTypeVersion = varAttrs.GetValueOrDefault(ConfigurationNamespace.Extension,
                                "v");
                            string appName = applicationScope.Name;
                            string appVersion = applicationScope.Version;
                            // A missing application name or version inherits the current scope's
                            // value. A different value skips the variable, so only variables for
                            // this application and version survive.
                            if (string.IsNullOrEmpty(varApplicationName))
                            {
                                varApplicationName = appName;
                            }
                            else if (!string.Equals(appName, varApplicationName, StringComparison.Ordinal))
                            {
                                continue;
                            }

                            if (string.IsNullOrEmpty(varApplicationVersion))
                            {
                                varApplicationVersion = appVersion;
                            }
                            else if (!string.Equals(appVersion, varApplicationVersion, StringComparison.Ordinal))
                            {
                                continue;
                            }

                            ApplicationScope varApplication =
                                ApplicationScope.Create(varApplicationName, varApplicationVersion);
                            ExtensionScope varExtension = null;
                            // The extension tag and type code must appear together. Either one
                            // alone skips the variable, and a missing extension version becomes
                            // "0.0.0".
                            if (string.IsNullOrEmpty(varExtensionTag) && !string.IsNullOrEmpty(varExtensionTypeCode) ||
                                !string.IsNullOrEmpty(varExtensionTag) && string.IsNullOrEmpty(varExtensionTypeCode))
                            {
                                continue;
                            }

                            if (!string.IsNullOrEmpty(varExtensionTag) && !string.IsNullOrEmpty(varExtensionTypeCode))
                            {
                                if (string.IsNullOrEmpty(varExtensionTypeVersion)) varExtensionTypeVersion = "0.0.0";
                                varExtension = ExtensionScope.CreateScope(varExtensionTag, varExtensionTypeCode,
                                    varExtensionTypeVersion);
                            }

                            // With no block name, the variable belongs to the application area
                            // without a block. A block version given without a block name makes
                            // the variable invalid.
                            if (string.IsNullOrEmpty(varBlockName))
                            {
                                // конфигурация относится только к базе.
                                if (!string.IsNullOrEmpty(varBlockVersion)) continue;
                                ConfigurationArea areaKey = new ConfigurationArea(varApplication, null, varExtension);
                                // Variables for which the global context finds no key are skipped.
                                if (!ConfigurationContext.Global.TryGetVariableKey(areaKey, varAttrs, out var variableKey))
                                    continue;
                                ConfigurationVariableAppointment appointment =
                                    new ConfigurationVariableAppointment(variableKey, varAttrs, varValue, varIsString,
                                        "");
                                appointments.Add(appointment);
                            }
                            else
                            {
                                // One appointment is added for each BlockScope in scopes whose
                                // name matches exactly. No match adds nothing, and repeated
                                // matching scopes add repeated appointments.
                                foreach (ConfigurationScope testScope in scopes)
                                {
                                    if (!(testScope is BlockScope blockScope)) continue;
                                    if (!string.Equals(blockScope.Name, varBlockName, StringComparison.Ordinal)) continue;
                                    ConfigurationArea areaKey =
                                        new ConfigurationArea(varApplication, blockScope, varExtension);
                                    if (!ConfigurationContext.Global.TryGetVariableKey(areaKey, varAttrs,
                                            out var variableKey))
                                        continue;
                                    ConfigurationVariableAppointment appointment =
                                        new ConfigurationVariableAppointment(variableKey, varAttrs, varValue,
                                            varIsString,
                                            "");
                                    appointments.Add(appointment);
                                }
                            }
                        }
                    }

                    // The new snapshot is stable and loaded, so later calls with an unchanged file
                    // take the stable shortcut instead of reparsing. Marking the round processed
                    // skips work until the iteration or the file's existence changes.
                    data = ConfigurationData.Create(iteration, applicationScope, data, this, dataDirectoryInfo,
                        extendedStore, appointments, variablePreprocessorRegistry);
                    preparedVarsXmlInfo = new PreparedVarsXmlInfo(preparedVarsXmlFileInfo, true, true);
                    processedIteration = refreshIteration;
                }
                catch (Exception exception)
                {
                    // Файл не найден или возникли какие то другие условия нестабильности, то данная конфигурация признаётся недоступной для использования.
                    data = ConfigurationData.Create(iteration, applicationScope, data, this, dataDirectoryInfo,
                        extendedStore, Array.Empty<ConfigurationVariableAppointment>(), variablePreprocessorRegistry);
                    // The snapshot is stored as not stable and processedIteration as 0, so the
                    // next Refresh skips the stable shortcut and attempts the load again.
                    preparedVarsXmlInfo = new PreparedVarsXmlInfo(preparedVarsXmlFileInfo, false, false,
                        $"Возникло исключение при разборе и анализе файла: [{preparedVarsXmlFileInfo.FullName}].",
                        exception);
                    processedIteration = 0L;
                }

                return data.Iteration;
            }
        }

        /// <summary>
        /// Returns the same value the file-based constructor uses as its key, so a caller can look
        /// up an item before creating one.
        /// </summary>
        public static string GetKey(FileInfo preparedFileInfo)
        {
            return preparedFileInfo.DirectoryName;
        }

        public bool Equals(ConfigurationStoreItem other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Ordinal string comparison of the keys, consistent with GetHashCode using the cached
            // key hash.
            return this.key == other.key;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type before comparing keys.
            return obj.GetType() == GetType() && Equals((ConfigurationStoreItem)obj);
        }

        public override int GetHashCode()
        {
            return hashKey;
        }

        public static bool operator ==(ConfigurationStoreItem left, ConfigurationStoreItem right)
        {
            // Resolves to the static object.Equals, which returns true for the same reference or
            // two nulls, false when only one side is null, and otherwise calls the override.
            return Equals(left, right);
        }

        public static bool operator !=(ConfigurationStoreItem left, ConfigurationStoreItem right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Calling this again with the same iteration keeps the statuses already collected. A new
        /// iteration starts an empty list, so this must precede the AddItemInfo calls of a round.
        /// </summary>
        public void SetRefreshIteration(long iteration)
        {
            if (this.refreshIteration == iteration) return;
            this.refreshIteration = iteration;
            this.infos.Clear();
        }


        /// <summary>
        /// Status text is matched ignoring letter case. Any other text, including null, is recorded
        /// as Unknown, and repeated calls add repeated records.
        /// </summary>
        public void AddItemInfo(long iteration, long id, ConfigurationSourceType sourceType,
            ConfigurationVersionKey versionKey, string status)
        {
            var itemStatus = ItemStatus.Unknown;
            if (string.Equals(status, "Success", StringComparison.OrdinalIgnoreCase))
            {
                itemStatus = ItemStatus.Success;
            }
            else if (string.Equals(status, "Error", StringComparison.OrdinalIgnoreCase))
            {
                itemStatus = ItemStatus.Error;
            }
            else if (string.Equals(status, "Removed", StringComparison.OrdinalIgnoreCase))
            {
                itemStatus = ItemStatus.Removed;
            }

            this.infos.Add(new ItemInfo(iteration, id, sourceType, versionKey, itemStatus));
        }

        /// <summary>
        /// One status report for the current round. Refresh reads only its Status.
        /// </summary>
        private readonly struct ItemInfo
        {
            public readonly long UpdateIteration;
            public readonly long Id;
            public readonly ConfigurationSourceType SourceType;
            public readonly ConfigurationVersionKey VersionKey;
            public readonly ItemStatus Status;

            public ItemInfo(long updateIteration, long id, ConfigurationSourceType sourceType,
                ConfigurationVersionKey versionKey,
                ItemStatus status)
            {
                this.UpdateIteration = updateIteration;
                this.Id = id;
                this.SourceType = sourceType;
                this.VersionKey = versionKey;
                this.Status = status;
            }
        }

        private enum ItemStatus : int
        {
            Unknown = 0,
            Success = 1,
            Error = 2,
            Removed = 3
        }

        /// <summary>
        /// Snapshot of the prepared file's metadata at the time an outcome was stored. The default
        /// instance has Stable and Loaded false and no file name, so it never matches a file in
        /// IsOriginal.
        /// </summary>
        private readonly struct PreparedVarsXmlInfo
        {
            private readonly bool exists;
            private readonly long modifyTime;
            private readonly long createTime;
            private readonly long length;
            private readonly string fileName;
            private readonly string errorMessage;
            private readonly Exception exception;

            public readonly bool Stable;
            public readonly bool Loaded;

            /// <summary>
            /// The metadata comes from the FileInfo state as last refreshed, and Refresh refreshes
            /// that state before building a snapshot.
            /// </summary>
            public PreparedVarsXmlInfo(FileInfo preparedVarsXmlFileInfo, bool stable, bool loaded,
                string errorMessage = null,
                Exception exception = null)
            {
                fileName = null;
                exists = false;
                modifyTime = 0L;
                createTime = 0L;
                length = 0L;
                if (preparedVarsXmlFileInfo != null)
                {
                    try
                    {
                        fileName = preparedVarsXmlFileInfo.FullName;
                        exists = preparedVarsXmlFileInfo.Exists;
                        if (exists)
                        {
                            // Both times are stored as UTC file-time ticks, so IsOriginal compares
                            // exact values.
                            modifyTime = preparedVarsXmlFileInfo.LastWriteTimeUtc.ToFileTimeUtc();
                            createTime = preparedVarsXmlFileInfo.CreationTimeUtc.ToFileTimeUtc();
                            length = preparedVarsXmlFileInfo.Length;
                        }
                    }
                    catch (Exception handlerException)
                    {
                        // A failure while reading metadata is kept only when no exception was
                        // passed in. Either way, it makes Loaded false.
                        if (exception == null) exception = handlerException;
                    }
                }

                // Example: the successful parse passes loaded true with no message, so Loaded is
                // true. Every error path passes a message or loaded false, so Loaded is false.
                this.Loaded = loaded && exception == null && errorMessage == null;
                this.Stable = stable;
                this.errorMessage = errorMessage;
                this.exception = exception;
            }

            /// <summary>
            /// Names are compared ignoring letter case. For a file that exists, write time,
            /// creation time and length must also match. For a missing file, only the name and the
            /// shared non-existence count.
            /// </summary>
            public bool IsOriginal(FileInfo fileInfo)
            {
                if (fileInfo == null) return false;
                string infoFullName = fileInfo.FullName;
                bool infoExists = fileInfo.Exists;
                bool isEquals = infoExists == exists;
                if (infoExists)
                {
                    var infoModifyTime = fileInfo.LastWriteTimeUtc.ToFileTimeUtc();
                    var infoCreateTime = fileInfo.CreationTimeUtc.ToFileTimeUtc();
                    var infoLength = fileInfo.Length;
                    bool isFileNameEquals = string.Equals(infoFullName, fileName, StringComparison.OrdinalIgnoreCase);
                    bool isModifyTimeEquals = infoModifyTime == modifyTime;
                    bool isCreateTimeEquals = infoCreateTime == createTime;
                    bool isLengthEquals = infoLength == length;
                    return isFileNameEquals && isEquals && isModifyTimeEquals && isCreateTimeEquals && isLengthEquals;
                }
                else
                {
                    bool isFileNameEquals = string.Equals(infoFullName, fileName, StringComparison.OrdinalIgnoreCase);
                    return isFileNameEquals && isEquals;
                }
            }
        }
    }
}
