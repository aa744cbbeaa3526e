/*
 * Builds an in-memory model of one application's configuration from an inventory XML document,
 * then tracks prepared configuration changesets across repeated refreshes. LoadIfNeed checks the
 * document's root, its application element and the application's name and version against the
 * given scope. It then constructs the instance and fills blocks, variables, templates and
 * extensions through the static Load helpers, which all add to the instance's lists and scope set.
 * Refresh asks the data loader for current register data, feeds extension data into the extended
 * store and groups changeset version numbers by status per source. It always finishes by
 * refreshing and pruning the known stores. The change iteration only ever moves upward, taking the
 * highest value reported by the extended store or by any store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using LanneTra; 

namespace LanneTra.Configuration
{
    /// <summary>
    /// Each instance is tied to one storage directory path and is built only through LoadIfNeed.
    /// Its lists are filled during loading and then exposed as read-only views, while knownStores,
    /// changeIteration and lastExtendedStore keep changing across Refresh calls.
    /// </summary>
    internal sealed class ApplicationInventoryData
    {
        static readonly Version defaultVersion = new Version(0, 0);

        static readonly Version supportedVersion = new Version(1, 0);

        readonly ApplicationScope applicationScope;
        readonly ApplicationContext applicationContext; 
        readonly ConfigurationApplication application;
        readonly NameVersionDictionary<ConfigurationBlock> blocks;
        /// <summary>
        /// Collects every scope found while loading. It is seeded with the application scope in the
        /// constructor and grows with each block scope created in LoadBlocksElement; as a hash set
        /// it drops duplicate scopes.
        /// </summary>
        readonly HashSet<ConfigurationScope> scopeHashSet;
        /// <summary>
        /// Filled from scopeHashSet only at the end of LoadIfNeed, so it is empty while the Load
        /// helpers run; its order follows hash set enumeration.
        /// </summary>
        readonly List<ConfigurationScope> scopes;
        readonly List<ConfigurationFileDefinition> files;
        readonly List<ConfigurationVariableDefinition> variables;
        readonly List<ConfigurationExtensionElement> extensions;
        readonly long createIteration;
        readonly string storageDirectoryPath;
        readonly List<ConfigurationAlert> alerts;
        readonly string basePath; 


        /// <summary>
        /// Stores keyed by changeset id, matched without regard to case, so ids "Abc" and "abc"
        /// share one store. Entries persist across Refresh calls until RefreshStores finds them
        /// removable.
        /// </summary>
        readonly Dictionary<string, ConfigurationStoreItem> knownStores;
        /// <summary>
        /// Highest iteration at which anything changed. It starts at createIteration and is only
        /// ever raised, by Refresh and by RefreshStores.
        /// </summary>
        long changeIteration;
        /// <summary>
        /// Replaced by the result of Update on each refresh that yields register data; a store
        /// created later receives whichever instance is current at that moment.
        /// </summary>
        ConfigurationExtendedStore lastExtendedStore;
        ConfigurationDataLoader configurationLoader;
        readonly ConfigurationVariablePreprocessorRegistry variablePreprocessorRegistry;

        /// <summary>
        /// Private, so instances come only from LoadIfNeed. applicationScope, storageDirectoryPath
        /// and alerts must be non-null, while the context, base path and registry are stored as
        /// given.
        /// </summary>
        ApplicationInventoryData(
            ApplicationScope applicationScope, 
            ApplicationContext applicationContext, 
            ConfigurationVariablePreprocessorRegistry variablePreprocessorRegistry,
            long createIteration, 
            string storageDirectoryPath,
            ConfigurationAllAttributes applicationAttributes, 
            List<ConfigurationAlert> alerts, string basePath)
        {
            this.applicationScope = applicationScope ?? throw new ArgumentNullException(nameof(applicationScope));
            this.applicationContext = applicationContext; 
            this.changeIteration = createIteration;
            this.createIteration = createIteration; 
            this.storageDirectoryPath = storageDirectoryPath ?? throw new ArgumentNullException(nameof(storageDirectoryPath));
            this.alerts = alerts ?? throw new ArgumentNullException(nameof(alerts));
            this.basePath = basePath;
            blocks = new NameVersionDictionary<ConfigurationBlock>();
            scopeHashSet = new HashSet<ConfigurationScope>(); 
            scopes = new List<ConfigurationScope>();
            files = new List<ConfigurationFileDefinition>();
            variables = new List<ConfigurationVariableDefinition>();
            extensions = new List<ConfigurationExtensionElement>();
            knownStores = new Dictionary<string, ConfigurationStoreItem>(StringComparer.OrdinalIgnoreCase);
            // Seeded first so the application scope is part of Scopes even when the inventory
            // declares no blocks.
            scopeHashSet.Add(applicationScope);
            application = new ConfigurationApplication(applicationScope, applicationAttributes);
            // The extended store receives this half-built instance; the scope, block and
            // definition collections are still empty at this point.
            lastExtendedStore = new ConfigurationExtendedStore(this, createIteration); 
            configurationLoader = new ConfigurationDataLoader(applicationScope); 
            this.variablePreprocessorRegistry = variablePreprocessorRegistry;
        }

        /// <summary>
        /// Returns true only when a new instance was built. A false result has two meanings: a null
        /// exception with data set to currentInventoryData means the existing instance still
        /// matches the storage directory, while a non-null exception with null data means the
        /// inventory could not be used.
        /// </summary>
        public static bool LoadIfNeed(
            ApplicationScope applicationScope, 
            ApplicationContext applicationContext, 
            ConfigurationVariablePreprocessorRegistry variablePreprocessorRegistry,
            ApplicationInventoryData currentInventoryData, 
            long iteration,
            out ApplicationInventoryData data,
            out Exception exception)
        {
            if (applicationContext == null) throw new ArgumentNullException(nameof(applicationContext));
            // The reuse check compares full directory paths with ordinal, case-sensitive equality,
            // so a path that differs only in letter case forces a full reload.
            if (currentInventoryData != null && object.Equals(currentInventoryData.storageDirectoryPath, applicationContext.StorageDirectoryInfo.FullName))
            {
                data = currentInventoryData; exception = null; return false;
            }
            if (!applicationContext.StorageDirectoryInfo.Exists)
            {
                exception = new DirectoryNotFoundException("Директория: [" + applicationContext.StorageDirectoryInfo.FullName + "] для взаимодействия с агентом не существует");
                data = null;
                return false;
            } 

            var inventoryContext = applicationContext.InventoryContext;
            string filePath = inventoryContext.InventoryFilePath;
            XDocument rootDocument = inventoryContext.InventoryDocument; 
            // A missing document means no inventory was taken, and it is reported separately from
            // a document that lacks a root element.
            if (rootDocument == null)
            {
                exception = new ApplicationException("Инвентаризация приложения не была проведена");
                data = null;
                return false;
            }
            XElement xRoot = rootDocument.Root;
            if (xRoot == null)
            {
                exception = new ApplicationException("Файл инвентаризации: [" + filePath + "] не содержит корневого элемента");
                data = null;
                return false;
            }
            // Only the first application element is read; any further ones are ignored.
            XElement xApplication = xRoot.Elements("application").FirstOrDefault();
            if (xApplication == null)
            {
                exception = new ApplicationException("Файл инвентаризации: [" + filePath + "] не содержит обязательного элемента приложения");
                data = null;
                return false;
            }

            // Alerts from the root element are collected before those of the application element,
            // which fixes their order in Alerts.
            List<ConfigurationAlert> alerts = new List<ConfigurationAlert>();
            ConfigurationLoaderTool.LoadAlertsElement(xRoot.Elements("alerts").FirstOrDefault(), alerts);
            ConfigurationLoaderTool.LoadAlertsElement(xApplication.Elements("alerts").FirstOrDefault(), alerts);

            ConfigurationAllAttributes applicationAttributes = ConfigurationLoaderTool.LoadAttributes(xApplication);
            string name, version;
            if (!applicationAttributes.TryGetNameVersionAttribute(out name, out version))
            {
                exception = new ApplicationException("Файл инвентаризации: [" + filePath + "] не содержит обязательных атрибутов имени и версии в элементе приложения");
                data = null;
                return false;
            }

            // Name and version must match the configured scope exactly under ordinal,
            // case-sensitive comparison; for example, version "1.0" in the file against "1.00" in
            // the settings fails.
            if (!string.Equals(applicationScope.Name, name))
            {
                exception = new ApplicationException("Файл инвентаризации: [" + filePath + "] содержит имя приложения [" + name + "]  отличное от имени приложения в настройках [" + applicationScope.Name + "]");
                data = null;
                return false;
            }
            if (!string.Equals(applicationScope.Version, version))
            {
                exception = new ApplicationException("Файл инвентаризации: [" + filePath + "] содержит версию приложения [" + version + "]  отличное от версии приложения в настройках [" + applicationScope.Version + "]");
                data = null;
                return false;
            }

            // Template file definitions are resolved against the folder that holds the declaration
            // file, not the storage directory.
            string basePath = new FileInfo(applicationContext.DeclarationFileFullPath).DirectoryName; 
            // The iteration passed in becomes both the create iteration and the starting change
            // iteration of the new instance.
            data = new ApplicationInventoryData(applicationScope, applicationContext, variablePreprocessorRegistry, iteration, 
                applicationContext.StorageDirectoryInfo.FullName, applicationAttributes, alerts, basePath); 
            // Blocks load first so their scopes are in scopeHashSet before it is copied into
            // scopes. The application-level variables and templates that follow carry a null block
            // scope.
            LoadBlocksElement(data, xApplication, data.application);
            LoadVariablesElement(data, xApplication.Elements("variables").FirstOrDefault(), data.application.Scope, null); 
            LoadTemplatesElement(data, xApplication.Elements("templates").FirstOrDefault(), data.application.Scope, null); 
            LoadExtensionsElement(data, xApplication.Elements("extensions").FirstOrDefault()); 
            // This is the only place scopes is filled.
            data.scopes.AddRange(data.scopeHashSet);
            exception = null;
            return true;
        }

        /// <summary>
        /// A block element that lacks either the name or the version attribute is skipped without a
        /// message. For the rest, the block is obtained from blocks through TryAddOrGet, and the
        /// block's own variables, templates and extensions are loaded under the block's scope.
        /// </summary>
        static void LoadBlocksElement(ApplicationInventoryData data, XElement xElement, ConfigurationApplication application)
        {
            if (xElement == null) return;
            foreach (XElement xBlock in xElement.Elements("block"))
            {
                var attributes = ConfigurationLoaderTool.LoadAttributes(xBlock);
                string name, version;
                if (!attributes.TryGetNameVersionAttribute(out name, out version)) continue;
                ConfigurationBlock block;
                // The factory both creates the block scope and registers it in scopeHashSet, which
                // is how block scopes reach Scopes.
                data.blocks.TryAddOrGet(ref name, ref version, (string n, string v) =>
                {
                    var scope = BlockScope.CreateScope(n, v);
                    data.scopeHashSet.Add(scope); 
                    return new ConfigurationBlock(scope, attributes);
                }, out block);
                LoadVariablesElement(data, xBlock.Elements("variables").FirstOrDefault(), application.Scope, block.Scope); 
                LoadTemplatesElement(data, xBlock.Elements("templates").FirstOrDefault(), application.Scope, block.Scope); 
                // Extensions inside a block go into the same flat list as application extensions,
                // with no block scope attached.
                LoadExtensionsElement(data, xBlock.Elements("extensions").FirstOrDefault()); 
            }
        }


        /// <summary>
        /// Turns each template element into a file definition. A template whose file key cannot be
        /// formed is logged and skipped, not recorded as a failed template.
        /// </summary>
        private static void LoadTemplatesElement(ApplicationInventoryData data, XElement xElement, ApplicationScope application, BlockScope block)
        {
            if (xElement == null) return;
            // The builders and the area are created once and passed to every template in the loop,
            // so LoadFileAttributes receives the same instances each time.
            ConfigurationFileAttributes.Builder fileBuilder = new ConfigurationFileAttributes.Builder();
            ConfigurationVariableAttributes.Builder variableBuilder = new ConfigurationVariableAttributes.Builder();

            ConfigurationArea area = new ConfigurationArea(application, block, null);
            foreach (XElement xTemplate in xElement.Elements("template"))
            {
                var fileAttributes = ConfigurationLoaderTool.LoadFileAttributes(area, xTemplate, fileBuilder, variableBuilder);

                if (!ConfigurationContext.Global.TryGetFileKey(area, fileAttributes, out IConfigurationFileKey fileKey) )
                {
                    LogService.LogError("Не удалось сформировать ключ файла.");
                    continue;
                }
                
                // A template counts as failed when it has at least one error child element,
                // whatever that element contains.
                bool error = xTemplate.Elements("error").Any(); 

                var fileDefinition = new ConfigurationFileDefinition(
                    data.basePath,
                    fileKey, 
                    fileAttributes, 
                    error);
                data.files.Add(fileDefinition);
            }
        }

        /// <summary>
        /// Reads each var element into a variable definition for the given application scope and
        /// optional block scope, logging and skipping any whose key cannot be formed.
        /// </summary>
        private static void LoadVariablesElement(ApplicationInventoryData data, XContainer xElement, ApplicationScope application, BlockScope block)
        {
            if (xElement == null) return;
            ConfigurationVariableAttributes.Builder builder = new ConfigurationVariableAttributes.Builder();
           
            ConfigurationArea area = new ConfigurationArea(application, block, null);
            foreach (XElement xVariable in xElement.Elements("var"))
            {
                var variableAttributes = ConfigurationLoaderTool.LoadVariableAttributes(xVariable, builder);
                // Whether a variable is required depends on the element's form. A self-closing
                // <var .../> gives required false and a null default. <var ...></var> is not
                // IsEmpty, so it gives required true and an empty-string default, and <var
                // ...>5</var> gives required true with default "5".
                bool required = !xVariable.IsEmpty;
                string defaultValue = xVariable.IsEmpty ? null : xVariable.Value;

                if (!ConfigurationContext.Global.TryGetVariableKey(area, variableAttributes, out IConfigurationVariableKey variableKey))
                {
                    LogService.LogError("Не удалось сформировать ключ переменной.");
                    continue;
                }
                // Every variable read here gets the same fixed source file name, whichever element
                // it came from.
                var variableDefinition = new ConfigurationVariableDefinition(
                    variableKey, 
                    variableAttributes, 
                    defaultValue, 
                    required, 
                    "variables.defs.xml");
                data.variables.Add(variableDefinition);
            }
        }

        /// <summary>
        /// Only attributes whose local name is exactly type, version or name are read; the first
        /// match wins and the comparison is case-sensitive. An element is skipped only when both
        /// type and name are missing, so either one alone is enough, and version may be null.
        /// </summary>
        private static void LoadExtensionsElement(ApplicationInventoryData data, XContainer xElement)
        {
            if (xElement == null) return;
            foreach (XElement xExtension in xElement.Elements("ext"))
            {
                ConfigurationAllAttributes attributes = ConfigurationLoaderTool.LoadAttributes(xExtension);
                string type = attributes.FirstOrDefault(a => a.LocalName.Equals("type"))?.Value;
                string version = attributes.FirstOrDefault(a => a.LocalName.Equals("version"))?.Value;
                string name = attributes.FirstOrDefault(a => a.LocalName.Equals("name"))?.Value; 

                if (type == null && name == null)
                {
                    continue;
                }

                var scopeExtension = ExtensionScope.CreateScope(type, name, version); 
                var extension = new ConfigurationExtensionElement(scopeExtension, attributes);
                data.extensions.Add(extension);
            }
        }

        public long CreateIteration => createIteration;
        public long ChangeIteration => changeIteration;

        public ConfigurationApplication Application => application;
        public IReadOnlyList<ConfigurationScope> Scopes => scopes;
        public IReadOnlyList<ConfigurationVariableDefinition> Variables => variables;
        public IReadOnlyList<ConfigurationFileDefinition> Files => files;
        public IReadOnlyList<ConfigurationExtensionElement> Extensions => extensions;
        /// <summary>
        /// Unlike the list properties, this hands out the dictionary itself.
        /// </summary>
        public NameVersionDictionary<ConfigurationBlock> Blocks => blocks;
        public IReadOnlyList<ConfigurationAlert> Alerts => alerts; 

        public ConfigurationExtendedStore LastExtendedStore => lastExtendedStore;

        /// <summary>
        /// Returns true with a snapshot only when the loader reports register data. It returns
        /// false with both outputs null when the loader reports nothing, and false with the caught
        /// exception when any step throws. In all three cases the finally block runs RefreshStores
        /// for the same iteration, so stores are refreshed and pruned even after a failure.
        /// </summary>
        public bool Refresh(long iteration, out ConfigurationSnapshot configurationSnapshot, out Exception exception)
        {
            try
            {
                var controlExtensions = new List<ConfigurationStoreItemExtensionsBlend>();
                var errors = new List<string>(); 
                // Spans all changesets of this one refresh, so a version number that appears in
                // two changesets is reported as an error.
                var knownVersions = new HashSet<long>(); 
                // Groups changesets by source type, id and current extended store id; each group
                // becomes one blend, listed in controlExtensions in first-seen order.
                var knownVersionSources = new Dictionary<ConfigurationVersionKey, ConfigurationStoreItemExtensionsBlend>(); 
                if (configurationLoader.Refresh(applicationContext, scopes, out ConfigurationRegisterData preparedConfigData))
                {
                    errors.AddRange(preparedConfigData.Errors); 
                    // Extension data is registered on the current extended store before Update
                    // produces its successor, and the successor's change iteration may then raise
                    // this instance's changeIteration.
                    foreach (var extensionData in preparedConfigData.Extensions)
                    {
                        lastExtendedStore.RegisterData(applicationScope, iteration, extensionData);
                    }
                    lastExtendedStore = lastExtendedStore.Update(this);
                    long lastExtendedStoreChangeIteration = lastExtendedStore.ChangeIteration;
                    if (changeIteration < lastExtendedStoreChangeIteration) changeIteration = lastExtendedStoreChangeIteration; 
                    
                    foreach (var rep in preparedConfigData.Changesets)
                    {
                        string status = rep.Status;
                        long version = rep.Version;
                        string id = rep.Id;
                        long[] cNumbers = rep.CNumbers;
                        ConfigurationSourceType sourceType = rep.SourceType;
                        long timestamp = rep.Timestamp;
                        string prepareDirectory = rep.PrepareDirectory;
                        string templateDirectory = rep.TemplateDirectory;
                        string source = rep.Source;
                        // A non-global changeset without change numbers falls back to its own
                        // version: version 7 with empty cNumbers is treated as cNumbers {7}.
                        if (sourceType != ConfigurationSourceType.Global && (cNumbers == null || cNumbers.Length == 0))
                        {
                            cNumbers = new long[] { version };
                        }
                        // A store is created once per id and reused on later refreshes; its
                        // constructor receives the extended store that is current at creation
                        // time.
                        if (!knownStores.TryGetValue(id, out ConfigurationStoreItem store))
                        {
                            store = new ConfigurationStoreItem(this.Application.Scope, LastExtendedStore, id,
                                rep.PreparedVarsXmlFile, new DirectoryInfo(rep.TemplateDirectory), rep, variablePreprocessorRegistry);
                            knownStores.Add(id, store);
                        }

                        store.SetRefreshIteration(iteration);
                        // lastExtendedStore no longer changes within this refresh, so inside one
                        // call the key in effect groups changesets by source type and id.
                        var versionKey = new ConfigurationVersionKey(
                            sourceType,
                            id,
                            lastExtendedStore.Id);

                        if (!knownVersionSources.TryGetValue(versionKey, out ConfigurationStoreItemExtensionsBlend storeItemWithExtensions))
                        {
                            storeItemWithExtensions = new ConfigurationStoreItemExtensionsBlend(
                                    versionKey,
                                    store, 
                                    versionKey.SourceType);
                            knownVersionSources.Add(versionKey, storeItemWithExtensions);
                            controlExtensions.Add(storeItemWithExtensions);
                        }
                        foreach (var cNumber in cNumbers)
                        {
                            // If changesets A and B both list number 12, the second Add fails and
                            // an error naming 12, the source type and the folder of the store's
                            // vital file is recorded. Number 12 is still sorted by status and
                            // passed to the store.
                            if (!knownVersions.Add(cNumber))
                            {
                                var configDir = new FileInfo(store.VitalFilePath);
                                errors.Add("Встречаются строки описания конфигураций с одинаковыми версиями " + string.Format("Version:[{0}]  Source:[{1}]  Directory:[{2}]", cNumber, versionKey.SourceType, configDir.DirectoryName));
                            }
                            // Status matching ignores case, so "success" and "SUCCESS" both count
                            // as success; any other text, including null, goes to UnknownVersions.
                            if (string.Equals(status, "Success", StringComparison.OrdinalIgnoreCase))
                            {
                                storeItemWithExtensions.SuccessVersions.Add(cNumber);
                            }
                            else if (string.Equals(status, "Error", StringComparison.OrdinalIgnoreCase))
                            {
                                storeItemWithExtensions.ErrorVersions.Add(cNumber);
                            }
                            else if (string.Equals(status, "Removed", StringComparison.OrdinalIgnoreCase))
                            {
                                storeItemWithExtensions.RemoveVersions.Add(cNumber);
                            }
                            else
                            {
                                storeItemWithExtensions.UnknownVersions.Add(cNumber);
                            }
                            // Every number, whatever its status, is also passed to the store
                            // together with this iteration.
                            store.AddItemInfo(iteration, cNumber, versionKey.SourceType, versionKey, status);
                        }
                    }

                    // The snapshot carries the loader's values, the blends, and all errors, both
                    // those from the loader and the duplicate-number errors found above.
                    configurationSnapshot = new ConfigurationSnapshot(preparedConfigData.Zit, preparedConfigData.Zv, preparedConfigData.Lv, 
                        preparedConfigData.UpdateTime, preparedConfigData.UpdateHash, controlExtensions, errors); 
                    exception = null;
                    return true;
                }
                else
                {
                    configurationSnapshot = null;
                    exception = null;
                    return false;
                }
            }
            catch (Exception e)
            {
                exception = e;
            }
            finally
            {
                // Runs after either try branch has set its return value, or after the catch. If
                // RefreshStores itself throws, that exception leaves Refresh instead.
                RefreshStores(iteration);
            }
            // Reached only through the catch path, since both try branches return.
            configurationSnapshot = null;
            return false;
        }

        /// <summary>
        /// Refreshes every known store against the current application scope, scope list and
        /// extended store. It raises changeIteration to the highest value any store reports and
        /// then drops the stores that report they can be removed.
        /// </summary>
        void RefreshStores(long iteration)
        {
            // Keys are gathered first and removed after the loop, because removing from a
            // Dictionary while enumerating its Values throws InvalidOperationException. The list
            // is allocated only when the first removable store appears.
            List<string> canRemove = null;
            foreach (var item in knownStores.Values)
            {
                long changeIteration = item.Refresh(iteration, this.Application.Scope, this.Scopes, this.LastExtendedStore);
                if (this.changeIteration < changeIteration) this.changeIteration = changeIteration;
                if (item.CanRemove)
                {
                    if (canRemove == null) canRemove = new List<string>(knownStores.Count);
                    canRemove.Add(item.Key);
                }
            }
            if (canRemove != null)
            {
                foreach (string key in canRemove)
                {
                    knownStores.Remove(key);
                }
            }
        }
    }
}
