/*
 * Holds one immutable snapshot of loaded configuration, keyed by ConfigurationArea, which combines
 * an application, an optional block and an optional extension. Create either returns the existing
 * snapshot when its inputs are unchanged, or asks DataCollection to build one collection per area
 * and wraps each in StoreData. The Get*Configuration methods then look up an area built from the
 * snapshot's own application scope and fall back to a fresh empty StoreData, so callers never get
 * null. GetApplications, GetBlocks and GetExtensions list the distinct scopes found among the
 * loaded areas.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Configuration
{
    internal sealed partial class ConfigurationData
    {
        /// <summary>
        /// A snapshot with every source null and no areas, so each lookup on it falls through to an
        /// empty StoreData.
        /// </summary>
        public static readonly ConfigurationData Empty = new ConfigurationData(0, null, null, null, null, Array.Empty<ConfigurationVariableAppointment>(), new Dictionary<ConfigurationArea, IConfigurationData>());

        private readonly long iteration;
        private readonly ApplicationScope applicationScope;
        private readonly ConfigurationStoreItem storeItem;
        private readonly System.IO.DirectoryInfo dataDirectoryInfo;
        private readonly ConfigurationExtendedStore extendedStore;
        private readonly IReadOnlyList<ConfigurationVariableAppointment> appointments;
        private readonly Dictionary<ConfigurationArea, IConfigurationData> configurations;
        
        private ConfigurationData(long iteration, ApplicationScope applicationScope, ConfigurationStoreItem storeItem, System.IO.DirectoryInfo dataDirectoryInfo, ConfigurationExtendedStore extendedStore, IReadOnlyList<ConfigurationVariableAppointment> appointments, Dictionary<ConfigurationArea, IConfigurationData> configurations)
        {
            this.iteration = iteration;
            this.configurations = configurations;
            this.applicationScope = applicationScope;
            this.storeItem = storeItem;
            this.dataDirectoryInfo = dataDirectoryInfo;
            this.extendedStore = extendedStore;
            this.appointments = appointments;
        }

        /// <summary>
        /// Builds a new snapshot, or reuses currentData when nothing relevant has changed.
        /// storeItem, extendedStore and appointments must be non-null; applicationScope,
        /// dataDirectoryInfo and currentData may be null.
        /// </summary>
        public static ConfigurationData Create(long iteration, ApplicationScope applicationScope, ConfigurationData currentData, ConfigurationStoreItem storeItem, System.IO.DirectoryInfo dataDirectoryInfo, ConfigurationExtendedStore extendedStore, IReadOnlyList<ConfigurationVariableAppointment> appointments, ConfigurationVariablePreprocessorRegistry variablePreprocessorRegistry)
        {
            if (storeItem == null) throw new ArgumentNullException(nameof(storeItem));
            if (extendedStore == null) throw new ArgumentNullException(nameof(extendedStore));
            if (appointments == null) throw new ArgumentNullException(nameof(appointments));

            // The scope is compared with Equals, and the directories are compared by full path,
            // where two nulls count as equal. The item, the extended store and the appointments
            // are compared by reference, so a new appointments list with identical contents still
            // forces a rebuild. Neither iteration nor the preprocessor registry is compared, so a
            // reused snapshot keeps its old Iteration value.
            if (currentData != null)
            {
                bool equalApplicationScope = Equals(applicationScope, currentData.applicationScope);
                bool equalDataDirectoryInfo = string.Equals(dataDirectoryInfo?.FullName, currentData.dataDirectoryInfo?.FullName, StringComparison.Ordinal);
                bool equalItems = ReferenceEquals(storeItem, currentData.storeItem);
                bool equalExtendedStores = ReferenceEquals(extendedStore, currentData.extendedStore);
                bool equalAppointments = ReferenceEquals(appointments, currentData.appointments);

                if (equalApplicationScope && equalDataDirectoryInfo && equalItems && equalExtendedStores && equalAppointments)
                {
                    // nothing has been changed
                    return currentData;
                }
            }

            Dictionary<ConfigurationArea, IConfigurationData> configurations = new Dictionary<ConfigurationArea, IConfigurationData>();

            Dictionary<ConfigurationArea, ConfigurationArea> areas = new Dictionary<ConfigurationArea, ConfigurationArea>();
            // Missing extended definitions become empty lists, so DataCollection.Create always
            // receives non-null lists.
            IReadOnlyList<ConfigurationVariableDefinition> definedVariables = extendedStore.ExtendedVariables ?? Array.Empty<ConfigurationVariableDefinition>();
            IReadOnlyList<ConfigurationFileDefinition> definedFiles = extendedStore.ExtendedFiles ?? Array.Empty<ConfigurationFileDefinition>();
            List<DataCollection> dataCollections = DataCollection.Create(areas, dataDirectoryInfo, definedVariables, definedFiles, appointments, variablePreprocessorRegistry);
            foreach (DataCollection collection in dataCollections)
            {
                StoreData data = new StoreData(collection);
                // Dictionary.Add throws if two collections report the same Area, so the map holds
                // at most one entry per area.
                configurations.Add(collection.Area, data);
            }

            return new ConfigurationData(iteration, applicationScope, storeItem, dataDirectoryInfo, extendedStore, appointments, configurations);
        }

        public long Iteration => iteration;

        public ApplicationScope ApplicationScope => applicationScope;

        public ConfigurationExtendedStore ExtendedStore => extendedStore;

        public ConfigurationStoreItem StoreItem => storeItem;

        public IReadOnlyList<ConfigurationVariableAppointment> Appointments => appointments;

        /// <summary>
        /// Keeps areas that pass Suit(filters) and collects each non-null Application into a set.
        /// For example, the areas (A, none, none) and (A, B1, none) both yield A, giving {A}. The
        /// set is created only when the first match is found.
        /// </summary>
        public IReadOnlyCollection<ApplicationScope> GetApplications(params ConfigurationScopeFilter[] filters)
        {
            HashSet<ApplicationScope> applications = null;
            foreach (ConfigurationArea area in configurations.Keys)
            {
                bool suit = area.Suit(filters);
                if (!suit)
                {
                    continue;
                }

                ApplicationScope application = area.Application;
                if (application == null)
                {
                    continue;
                }

                if (applications == null) applications = new HashSet<ApplicationScope>();
                applications.Add(application);
            }

            // When nothing matches, a shared empty array is returned rather than null.
            return applications ?? (IReadOnlyCollection<ApplicationScope>)Array.Empty<ApplicationScope>();
        }

        /// <summary>
        /// Follows the same pattern as GetApplications, but collects the non-null Block of each
        /// matching area.
        /// </summary>
        public IReadOnlyCollection<BlockScope> GetBlocks(params ConfigurationScopeFilter[] filters)
        {
            HashSet<BlockScope> blocks = null;
            foreach (ConfigurationArea area in configurations.Keys)
            {
                bool suit = area.Suit(filters);
                if (!suit)
                {
                    continue;
                }

                BlockScope block = area.Block;
                if (block == null)
                {
                    continue;
                }

                if (blocks == null) blocks = new HashSet<BlockScope>();
                blocks.Add(block);
            }

            return blocks ?? (IReadOnlyCollection<BlockScope>)Array.Empty<BlockScope>();
        }

        /// <summary>
        /// Follows the same pattern as GetApplications, but collects the non-null Extension of each
        /// matching area.
        /// </summary>
        public IReadOnlyCollection<ExtensionScope> GetExtensions(params ConfigurationScopeFilter[] filters)
        {
            HashSet<ExtensionScope> extensions = null;
            foreach (ConfigurationArea area in configurations.Keys)
            {
                bool suit = area.Suit(filters);
                if (!suit)
                {
                    continue;
                }

                ExtensionScope extension = area.Extension;
                if (extension == null)
                {
                    continue;
                }

                if (extensions == null) extensions = new HashSet<ExtensionScope>();
                extensions.Add(extension);
            }

            return extensions ?? (IReadOnlyCollection<ExtensionScope>)Array.Empty<ExtensionScope>();
        }

        public IConfigurationData GetApplicationConfiguration()
        {
            // The lookup depends on ConfigurationArea equality, so only an area with this
            // application and no block or extension matches.
            ConfigurationArea configurationArea = new ConfigurationArea(applicationScope, null, null);

            if (configurations.TryGetValue(configurationArea, out IConfigurationData data))
                return data;

            // On a miss, a new empty collection is created for the requested area on every call;
            // it is not cached or added to the map.
            return new StoreData(DataCollection.CreateEmpty(configurationArea));
        }

        public IConfigurationData GetBlockConfiguration(BlockScope blockScope)
        {
            if (blockScope == null) throw new ArgumentNullException(nameof(blockScope));

            // The key uses the snapshot's application scope with the given block and no extension.
            ConfigurationArea configurationArea = new ConfigurationArea(applicationScope, blockScope, null);

            if (configurations.TryGetValue(configurationArea, out IConfigurationData data))
                return data;

            return new StoreData(DataCollection.CreateEmpty(configurationArea));
        }

        /// <summary>
        /// Scans the areas linearly, because the lookup here is by name and version rather than by
        /// scope key. Areas that carry an extension or have no block are skipped. The first block
        /// whose Suit(name, version) is true wins, so the outcome follows dictionary enumeration
        /// order when several blocks match.
        /// </summary>
        public IConfigurationData GetBlockConfiguration(string name, string version)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (version == null) throw new ArgumentNullException(nameof(version));

            foreach (KeyValuePair<ConfigurationArea, IConfigurationData> pair in configurations)
            {
                ConfigurationArea area = pair.Key;
                if (area.Extension != null)
                {
                    continue;
                }

                BlockScope allAttributes = area.Block;
                if (allAttributes == null)
                {
                    continue;
                }

                if (allAttributes.Suit(name, version))
                    return pair.Value;
            }

            // The parse result is ignored; on failure, semanticVersion keeps whatever TryParse
            // leaves for a failed parse, and the raw version string still goes into the key.
            SemanticVersion.TryParse(version, out var semanticVersion);

            ConfigurationScope.IKey configurationKey = BlockScope.CreateKey(name, version, semanticVersion);
            BlockScope blockScope = BlockScope.CreateScope(configurationKey);

            // The synthesized block scope means the returned empty data still reports the
            // requested name and version.
            ConfigurationArea configurationArea = new ConfigurationArea(applicationScope, blockScope, null);
            return new StoreData(DataCollection.CreateEmpty(configurationArea));
        }

        public IConfigurationData GetExtensionConfiguration(ExtensionScope extensionScope)
        {
            if (extensionScope == null) throw new ArgumentNullException(nameof(extensionScope));

            // The key uses the snapshot's application scope with no block and the given extension.
            ConfigurationArea configurationArea = new ConfigurationArea(applicationScope, null, extensionScope);

            if (configurations.TryGetValue(configurationArea, out IConfigurationData data))
                return data;

            return new StoreData(DataCollection.CreateEmpty(configurationArea));
        }

        public IConfigurationData GetBlockExtensionConfiguration(BlockScope blockScope, ExtensionScope extensionScope)
        {
            if (blockScope == null) throw new ArgumentNullException(nameof(blockScope));
            if (extensionScope == null) throw new ArgumentNullException(nameof(extensionScope));

            // Both block and extension are required here, because this key targets their combined
            // area.
            ConfigurationArea configurationArea = new ConfigurationArea(applicationScope, blockScope, extensionScope);

            if (configurations.TryGetValue(configurationArea, out IConfigurationData data))
                return data;

            return new StoreData(DataCollection.CreateEmpty(configurationArea));
        }

        /// <summary>
        /// Returns a copied list of the keys, so callers cannot change the map through it. With no
        /// areas, a shared empty array is returned.
        /// </summary>
        internal IReadOnlyList<ConfigurationArea> GetAreas()
        {
            if (configurations.Count > 0)
            {
                return new List<ConfigurationArea>(configurations.Keys);
            }

            return Array.Empty<ConfigurationArea>();
        }

        /// <summary>
        /// An exact-key lookup that returns false on a miss, with no empty fallback, unlike the
        /// Get*Configuration methods.
        /// </summary>
        internal bool TryGetAreaConfiguration(ConfigurationArea area, out IConfigurationData configuration)
        {
            return configurations.TryGetValue(area, out configuration);
        }
    }
}
