/*
 * Wraps a System.Configuration.Configuration and exposes its sections as the original
 * ConfigurationSection objects and, when a convertor service is available, as converted
 * PlainConfigurationSection objects. Construction opens or receives the configuration and calls
 * Load once. Load fills the legacy list, the converted list and a combined list in which converted
 * sections come before legacy ones, and nothing is reloaded afterwards. Typed lookups over the
 * combined list either demand a single match or return all matches, and the interface lookups
 * match by exact or assignable type. GetEnvironmentItems publishes every section whose runtime
 * type occurs once, keyed by that type.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;

using LorreNor.CompositeEnvironment;

namespace LorreNor.Configuration
{
    [DebuggerDisplay("LegacyConfigurationWrapper: {configurationFilePath}")]
    internal sealed class LegacyConfigurationWrapper : IConfigurationWrapper, IEnviConfigurationSourceService
    {
        /// <summary>
        /// Load keeps an AppSettingsSection only when its section name is exactly this value; other
        /// sections of that type are dropped.
        /// </summary>
        const string KnownAppSettingsSectionName = "appSettings";

        readonly string configurationFilePath;
        readonly System.Configuration.Configuration configuration;
        /// <summary>
        /// Stays null when Load ran without a convertor service.
        /// </summary>
        PlainConfiguration? plainConfiguration;

        readonly List<ConfigurationSection> legacySections;
        readonly List<PlainConfigurationSection> plainSections;
        /// <summary>
        /// Holds plainSections followed by legacySections, so every lookup over it sees converted
        /// sections first.
        /// </summary>
        readonly List<object> allSections;

        LegacyConfigurationWrapper(System.Configuration.Configuration? configuration, IConfigurationConvertorsService? convertorsService)
        {
            // A null configuration falls back to the executable's own configuration file.
            if (configuration is null) configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            configurationFilePath = configuration.FilePath;
            this.configuration = configuration;

            legacySections = new List<ConfigurationSection>();
            plainSections = new List<PlainConfigurationSection>();
            allSections = new List<object>();

            Load(convertorsService);
        }

        /// <summary>
        /// An empty or null file name means the executable's configuration: a
        /// LegacyConfigurationWrapper already registered in the provider is returned as is,
        /// otherwise a new one is built from the exe file. A non-empty name is opened as a mapped
        /// exe configuration file.
        /// </summary>
        public static IConfigurationWrapper Create(IServiceProvider serviceProvider, string? configurationFileName)
        {
            System.Configuration.Configuration configuration;
            IConfigurationConvertorsService? convertors;

            if (string.IsNullOrEmpty(configurationFileName))
            {
                if (serviceProvider.GetService(typeof(LegacyConfigurationWrapper)) is LegacyConfigurationWrapper registeredWrapper) return registeredWrapper;

                configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            }
            else
            {
                var configurationFileMap = new ExeConfigurationFileMap { ExeConfigFilename = configurationFileName! };
                configuration = ConfigurationManager.OpenMappedExeConfiguration(configurationFileMap, ConfigurationUserLevel.None);
            }

            convertors = serviceProvider.GetService(typeof(IConfigurationConvertorsService)) as IConfigurationConvertorsService;
            if (convertors is null)
            {
                // Debug.Assert fires only in debug builds. In all builds the wrapper is still
                // created, just without converted sections or PlainConfiguration.
                Debug.Assert(false, "Сервисная коллекция не содержит необходимый сервис: ConfigurationConvertorsService");
                return new LegacyConfigurationWrapper(configuration, null);
            }

            return new LegacyConfigurationWrapper(configuration, convertors);
        }

        public System.Configuration.Configuration Configuration => configuration;

        public PlainConfiguration? PlainConfiguration => plainConfiguration;

        public bool HasFile => configuration.HasFile;

        public string FilePath => configurationFilePath;

        public TSection GetSection<TSection>()
            where TSection : ConfigurationSection
        {
            IEnumerable<TSection> allSectionsOfType = allSections.OfType<TSection>();
            using (IEnumerator<TSection> enumerator = allSectionsOfType.GetEnumerator())
            {
                // The enumerator stops after a second match, so the rest of the list is not
                // scanned. Zero matches and a second match each throw InvalidOperationException
                // naming the file.
                if (!enumerator.MoveNext()) throw new InvalidOperationException($"В конфигурационном файле {configurationFilePath} не найдена секция {typeof(TSection).FullName}");
                TSection result = enumerator.Current;
                if (enumerator.MoveNext()) throw new InvalidOperationException($"В конфигурационном файле {configurationFilePath} найдено более одной секции {typeof(TSection).FullName}");

                return result;
            }
        }

        public TSection GetSection<TSection>(Predicate<TSection> predicate)
            where TSection : ConfigurationSection
        {
            // The predicate runs lazily on each section of the type until a second passing section
            // is found.
            IEnumerable<TSection> allSectionsOfType = allSections.OfType<TSection>().Where(s => predicate(s));
            using (IEnumerator<TSection> enumerator = allSectionsOfType.GetEnumerator())
            {
                if (!enumerator.MoveNext()) throw new InvalidOperationException($"В конфигурационном файле {configurationFilePath} не найдена секция {typeof(TSection).FullName}");
                TSection result = enumerator.Current;
                if (enumerator.MoveNext()) throw new InvalidOperationException($"В конфигурационном файле {configurationFilePath} найдено более одной секции {typeof(TSection).FullName}");

                return result;
            }
        }

        public IList<TSection> GetSectionList<TSection>()
            where TSection : ConfigurationSection
        {
            // Builds a new list on every call; no match yields an empty list.
            return allSections.OfType<TSection>().ToList();
        }

        public IList<TSection> GetSectionList<TSection>(Predicate<TSection> predicate)
            where TSection : ConfigurationSection
        {
            return allSections.OfType<TSection>().Where(s => predicate(s)).ToList();
        }

        public bool TryGetSection<TSection>(out TSection section)
            where TSection : ConfigurationSection
        {
            IEnumerable<TSection> allSectionsOfType = allSections.OfType<TSection>();
            using (IEnumerator<TSection> enumerator = allSectionsOfType.GetEnumerator())
            {
                // No match and more than one match both give false with a default (null) section,
                // so callers cannot tell the two apart.
                if (!enumerator.MoveNext())
                {
                    section = default!;
                    return false;
                }
                TSection result = enumerator.Current;
                if (enumerator.MoveNext())
                {
                    section = default!;
                    return false;
                }
                section = result;
                return true;
            }
        }

        public bool TryGetSection<TSection>(Predicate<TSection> predicate, out TSection section)
           where TSection : ConfigurationSection
        {
            IEnumerable<TSection> allSectionsOfType = allSections.OfType<TSection>().Where(s => predicate(s));
            using (IEnumerator<TSection> enumerator = allSectionsOfType.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                {
                    section = default!;
                    return false;
                }
                TSection result = enumerator.Current;
                if (enumerator.MoveNext())
                {
                    section = default!;
                    return false;
                }
                section = result;
                return true;
            }
        }

        //IConfigurationWrapper
        bool IConfigurationWrapper.TryGetInvariantSection(Type sectionType, out object? section)
        {
            // Types are compared exactly, not by assignability. The checks run in this order: the
            // Configuration object, then PlainConfiguration, then the first section of that type.
            if (configuration.GetType() == sectionType)
            {
                section = configuration;
                return true;
            }

            // plainConfiguration is null when no convertor service was given; it is skipped then.
            if (!(plainConfiguration is null) && plainConfiguration.GetType() == sectionType)
            {
                section = plainConfiguration;
                return true;
            }

            // Duplicates are not an error here; the first one in the combined order wins, so a
            // converted section beats a legacy one.
            section = allSections.FirstOrDefault(s => s.GetType() == sectionType);
            return !(section is null);
        }

        //IConfigurationWrapper
        IEnumerable<TSection> IConfigurationWrapper.GetSections<TSection>()
        {
            // This lookup is deferred and matches by assignability, so sections of derived types
            // are included. The overload below matches only the exact runtime type.
            return allSections.OfType<TSection>();
        }

        //IConfigurationWrapper
        IEnumerable<object> IConfigurationWrapper.GetSections(Type sectionType)
        {
            return allSections.Where(s => s.GetType() == sectionType);
        }

        //IConfigurationWrapper
        object? IConfigurationWrapper.GetSection(Type sectionType, string? sectionName, bool throwNotFoundException)
        {
            // Converted sections are searched before legacy ones. Types match by assignability,
            // and a null or empty sectionName accepts any name. Plain sections are compared
            // against SectionInformation.Name and legacy ones against
            // SectionInformation.SectionName, both case-sensitively.
            foreach (PlainConfigurationSection plainSection in plainSections)
            {
                if (!sectionType.IsInstanceOfType(plainSection)) continue;
                if (!string.IsNullOrEmpty(sectionName) && !string.Equals(sectionName, plainSection.SectionInformation.Name)) continue;
                return plainSection;
            }
            foreach (ConfigurationSection legacySection in legacySections)
            {
                if (!sectionType.IsInstanceOfType(legacySection)) continue;
                if (!string.IsNullOrEmpty(sectionName) && !string.Equals(sectionName, legacySection.SectionInformation.SectionName)) continue;
                return legacySection;
            }
            // Without the flag, a miss returns null.
            if (throwNotFoundException)
            {
                throw new InvalidOperationException($"Конфигурационная секция запрошенного типа [{sectionType.AssemblyQualifiedName}] не обнаружена в конфигурационном файле по пути [{configurationFilePath}].");
            }

            return null;
        }

        //IEnviConfigurationSourceService
        System.Collections.Generic.IDictionary<Type, object> IEnviConfigurationSourceService.GetEnvironmentItems()
        {
            // Maps each runtime type to one object: the Configuration, this wrapper under its own
            // type, then every section. A type met a second time is recorded as ambiguous, and all
            // ambiguous types are removed at the end. For example, two sections of type A and one
            // of type B leave B mapped and A absent.
            var storageMap = new Dictionary<Type, object>();
            var ambigousTypeKeys = new HashSet<Type>();

            var cfg = configuration;
            Type cfgType = cfg.GetType();
            if (storageMap.ContainsKey(cfgType))
            {
                ambigousTypeKeys.Add(cfgType);
            }
            else
            {
                storageMap.Add(cfgType, cfg);
            }
            storageMap.Add(typeof(LegacyConfigurationWrapper), this);

            var sections = allSections;
            for (int i = 0; i < sections.Count; i++)
            {
                object section = sections[i];
                Type sectionType = section.GetType();
                //проверка на уникальность типа секции
                if (storageMap.ContainsKey(sectionType))
                {
                    ambigousTypeKeys.Add(sectionType);
                }
                else
                {
                    storageMap.Add(sectionType, section);
                }
            }

            //исключаем секции с неуникальными типами
            foreach (Type key in ambigousTypeKeys) storageMap.Remove(key);

            return storageMap;
        }

        [DebuggerStepThrough]
        void Load(IConfigurationConvertorsService? configurationConvertorsService)
        {
            // Sections are read by index so that a section which fails to load can be caught and
            // the loop can go on to the next one.
            for (int i = 0; i < configuration.Sections.Count; i++)
            {
                try
                {
                    ConfigurationSection section = configuration.Sections[i];

                    if (section is AppSettingsSection && section.SectionInformation.SectionName != KnownAppSettingsSectionName) continue;

                    legacySections.Add(section);
                }
                catch (ConfigurationErrorsException ex)
                {
                    bool needReThrow = true;
                    // The error is swallowed and the section skipped only when the first nested
                    // ConfigurationErrorsException wraps a FileNotFoundException. Anything else is
                    // rethrown with its stack intact.
                    if (ex.Errors.Count > 0)
                    {
                        ConfigurationErrorsException? realError = ex.Errors.OfType<ConfigurationErrorsException>().FirstOrDefault();
                        if (!(realError is null) && (realError.InnerException is System.IO.FileNotFoundException))
                        {
                            needReThrow = false;
                        }
                    }

                    if (needReThrow) throw;
                }
            }

            // Each legacy section with a registered convertor adds its converted form. The whole
            // configuration is then converted separately into plainConfiguration.
            if (!(configurationConvertorsService is null))
            {
                foreach (ConfigurationSection section in legacySections)
                {
                    PlainConfigurationSection? plain = configurationConvertorsService.Convert(section);
                    if (!(plain is null)) plainSections.Add(plain);
                }

                plainConfiguration = configurationConvertorsService.Convert(configuration);
            }

            // Done last, so allSections is filled even when no convertor service was given; it
            // then holds just the legacy sections.
            allSections.AddRange(plainSections);
            allSections.AddRange(legacySections);
        }
    }
}
