/*
 * Builds one lookup snapshot per configuration area from appointments, variable definitions and
 * file definitions, and answers variable, template and cache-folder requests against that area.
 * Create first sorts every input into per-area buckets by the area its key names. For each area it
 * then picks one value per variable key, wraps that value in its preprocessings, and binds
 * template variables to the variables it resolved. The finished dictionaries go to the private
 * constructor, and nothing in this class writes to them again. Lookups by name or builder turn the
 * input into attributes under a per-instance lock, pair them with this collection's area and query
 * the dictionaries, so a lookup can only ever reach this area's entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Diagnostics;

namespace LanneTra.Configuration
{
    partial class ConfigurationData
    {
        /// <summary>
        /// Resolved variables and file templates for one configuration area, together with the
        /// directory used for cache folders. The two attribute builders are shared across callers
        /// and are locked around each use.
        /// </summary>
        internal sealed class DataCollection
        {
            /// <summary>
            /// Every key built by the lookup methods is bound to this area, and ConfigurationData
            /// stores the collection under it.
            /// </summary>
            private readonly ConfigurationArea area;
            /// <summary>
            /// Null for collections made by CreateEmpty; GetCachingFolder checks for null before
            /// touching the file system.
            /// </summary>
            private readonly DirectoryInfo dataDirectoryInfo;
            /// <summary>
            /// Filled by Create before the constructor runs and only read afterwards, so concurrent
            /// lookups need no lock around it.
            /// </summary>
            private readonly Dictionary<IConfigurationFileKey, ConfigurationFile> files;
            private readonly Dictionary<IConfigurationVariableKey, IConfigurationVariable<string>> variables;
            /// <summary>
            /// Each instance creates its own pair of builders, so lookups on different collections
            /// never wait on the same lock.
            /// </summary>
            private readonly ConfigurationVariableAttributes.Builder variablesBuilder;
            private readonly ConfigurationFileAttributes.Builder filesBuilder;

            /// <summary>
            /// Used only by CreateEmpty: there is no data directory, and both dictionaries are new
            /// and stay empty.
            /// </summary>
            private DataCollection(ConfigurationArea area)
                : this(area, null, new Dictionary<IConfigurationVariableKey, IConfigurationVariable<string>>(), new Dictionary<IConfigurationFileKey, ConfigurationFile>())
            {
            }

            private DataCollection(ConfigurationArea area, DirectoryInfo dataDirectoryInfo, Dictionary<IConfigurationVariableKey, IConfigurationVariable<string>> variables, Dictionary<IConfigurationFileKey, ConfigurationFile> files)
            {
                this.area = area;
                this.dataDirectoryInfo = dataDirectoryInfo;
                // Both dictionaries must be non-null because every lookup and
                // SelectVariables/SelectTemplates read them without a check.
                this.variables = variables ?? throw new ArgumentNullException(nameof(variables));
                this.files = files ?? throw new ArgumentNullException(nameof(files));

                variablesBuilder = new ConfigurationVariableAttributes.Builder();
                filesBuilder = new ConfigurationFileAttributes.Builder();
            }

            /// <summary>
            /// Each call returns a new instance. ConfigurationData calls this on every area miss,
            /// so empty collections are never shared or cached.
            /// </summary>
            public static DataCollection CreateEmpty(ConfigurationArea area)
            {
                return new DataCollection(area);
            }

            /// <summary>
            /// Groups appointments, variable definitions and file definitions by area, then
            /// resolves each variable and template. Within a key, later entries win because Last()
            /// is taken. Entries whose key has a null or empty name are dropped. The areas map is
            /// filled as a side effect.
            /// </summary>
            public static List<DataCollection> Create
            (
                Dictionary<ConfigurationArea, ConfigurationArea> areas,
                DirectoryInfo dataDirectoryInfo,
                IReadOnlyCollection<ConfigurationVariableDefinition> variableDefinitions,
                IReadOnlyList<ConfigurationFileDefinition> fileDefinitions,
                IReadOnlyCollection<ConfigurationVariableAppointment> variableAppointments,
                ConfigurationVariablePreprocessorRegistry variablePreprocessorRegistry
            )
            {
                // Working buckets that exist only for this call. They are keyed by the interned
                // area, and the fallback search below reads them too, so fallback only ever sees
                // areas that received at least one named entry.
                Dictionary<ConfigurationArea, AreaComposition> compositions = new Dictionary<ConfigurationArea, AreaComposition>();

                // Appointments and definitions go into separate lists, so the loop order does not
                // decide which kind wins. Within each list, input order is kept, and the Last()
                // calls later depend on that order.
                foreach (ConfigurationVariableAppointment variableValue in variableAppointments)
                {
                    IConfigurationVariableKey variableKey = variableValue.VariableKey;
                    if (string.IsNullOrEmpty(variableKey.Name))
                    {
                        continue;
                    }

                    // The area comes from the key's three scopes. For example, a key with
                    // application A, no block and extension E is filed under the area (A, null,
                    // E).
                    ConfigurationArea foundArea = new ConfigurationArea(variableKey.Application, variableKey.Block, variableKey.Extension);
                    // Reuses the instance already stored in areas, so every equal area refers to
                    // one object and the same object becomes the key in compositions.
                    if (!areas.TryGetValue(foundArea, out ConfigurationArea area))
                    {
                        area = foundArea;
                        areas.Add(area, area);
                    }

                    // Buckets are created on demand, so an area appears in the result only when at
                    // least one valid entry names it.
                    if (!compositions.TryGetValue(area, out AreaComposition areaComposition))
                        compositions.Add(area, areaComposition = new AreaComposition());

                    Dictionary<IConfigurationVariableKey, ConfigurationVariableComposition> v = areaComposition.Variables;
                    // Entries with equal keys share one composition, and their values pile up in
                    // input order.
                    if (!v.TryGetValue(variableKey, out ConfigurationVariableComposition variableComposition))
                        v.Add(variableKey, variableComposition = new ConfigurationVariableComposition(variableKey));

                    // Adding through this copy of the struct works because the list field is a
                    // reference shared by every copy, including the one stored in the dictionary.
                    variableComposition.AppointmentValues.Add(variableValue);
                }

                foreach (ConfigurationVariableDefinition variableValue in variableDefinitions)
                {
                    IConfigurationVariableKey variableKey = variableValue.VariableKey;
                    if (string.IsNullOrEmpty(variableKey.Name))
                    {
                        continue;
                    }

                    ConfigurationArea foundArea = new ConfigurationArea(variableKey.Application, variableKey.Block, variableKey.Extension);
                    if (!areas.TryGetValue(foundArea, out ConfigurationArea area))
                    {
                        area = foundArea;
                        areas.Add(area, area);
                    }

                    if (!compositions.TryGetValue(area, out AreaComposition areaComposition))
                        compositions.Add(area, areaComposition = new AreaComposition());

                    Dictionary<IConfigurationVariableKey, ConfigurationVariableComposition> v = areaComposition.Variables;
                    if (!v.TryGetValue(variableKey, out ConfigurationVariableComposition variableComposition))
                        v.Add(variableKey, variableComposition = new ConfigurationVariableComposition(variableKey));

                    variableComposition.DefinitionValues.Add(variableValue);
                }

                // File definitions follow the same bucketing, but they have no appointments and so
                // have only one list per key.
                foreach (ConfigurationFileDefinition fileValue in fileDefinitions)
                {
                    var fileKey = fileValue.FileKey;
                    if (string.IsNullOrEmpty(fileKey.Name))
                    {
                        continue;
                    }

                    ConfigurationArea foundArea = new ConfigurationArea(fileKey.Application, fileKey.Block, fileKey.Extension);
                    if (!areas.TryGetValue(foundArea, out ConfigurationArea area))
                    {
                        area = foundArea;
                        areas.Add(area, area);
                    }

                    if (!compositions.TryGetValue(area, out AreaComposition areaComposition))
                        compositions.Add(area, areaComposition = new AreaComposition());

                    Dictionary<IConfigurationFileKey, ConfigurationFileComposition> v = areaComposition.Files;
                    if (!v.TryGetValue(fileKey, out ConfigurationFileComposition fileComposition))
                        v.Add(fileKey, fileComposition = new ConfigurationFileComposition(fileKey));

                    fileComposition.DefinitionFiles.Add(fileValue);
                }

                // Second phase: each area bucket becomes one DataCollection, so the result holds
                // exactly one collection per distinct area.
                List<DataCollection> collections = new List<DataCollection>();
                foreach (KeyValuePair<ConfigurationArea, AreaComposition> areaPair in compositions)
                {
                    ConfigurationArea area = areaPair.Key;
                    Dictionary<IConfigurationVariableKey, ConfigurationVariableComposition> compositeVariables = areaPair.Value.Variables;
                    Dictionary<IConfigurationFileKey, ConfigurationFileComposition> compositeFiles = areaPair.Value.Files;

                    // These dictionaries are new for each area and are handed to the constructor
                    // as they are; no other collection holds them.
                    Dictionary<IConfigurationVariableKey, IConfigurationVariable<string>> variables = new Dictionary<IConfigurationVariableKey, IConfigurationVariable<string>>();
                    Dictionary<IConfigurationFileKey, ConfigurationFile> files = new Dictionary<IConfigurationFileKey, ConfigurationFile>();

                    foreach (KeyValuePair<IConfigurationVariableKey, ConfigurationVariableComposition> variableValuesPair in compositeVariables)
                    {
                        // ReadOnlyCollection wraps the lists without copying them. This is sound
                        // here because the compositions are not changed after the first phase.
                        ReadOnlyCollection<IConfigurationVariableValue<string>> definitionValueAttributes = new ReadOnlyCollection<IConfigurationVariableValue<string>>(variableValuesPair.Value.DefinitionValues);
                        ReadOnlyCollection<IConfigurationVariableValue<string>> appointmentValueAttributes = new ReadOnlyCollection<IConfigurationVariableValue<string>>(variableValuesPair.Value.AppointmentValues);

                        IConfigurationVariableValue<string> foundVariableAttributes = null;

                        IConfigurationVariableKey foundVariableKey = variableValuesPair.Key;
                        // An appointment in the area itself always takes priority over fallback
                        // areas and definitions.
                        if (appointmentValueAttributes.Count > 0)
                        {
                            foundVariableAttributes = appointmentValueAttributes.Last();
                        }

                        // Fallback runs only in extension areas and only for keys of the concrete
                        // VariableKey type. The order is: same block and extension, then extension
                        // only, then block only, then application only. The first area that has an
                        // appointment wins, and definitions are never taken from fallback areas.
                        // The first entry repeats the area itself, so it is checked again here.
                        if (foundVariableAttributes == null && 
                            foundVariableKey is VariableKey originalVariableKey && 
                            area.Extension != null)
                        {
                            // For area (A, B, E) the checks run in this order: (A, B, E), (A,
                            // null, E), (A, B, null), (A, null, null). A missing area or key is
                            // skipped with continue.
                            ConfigurationArea[] fallbackAreas = new ConfigurationArea[]
                            {
                                new ConfigurationArea(area.Application, area.Block, area.Extension),
                                new ConfigurationArea(area.Application, null, area.Extension),
                                new ConfigurationArea(area.Application, area.Block, null),
                                new ConfigurationArea(area.Application, null, null)
                            };

                            foreach (ConfigurationArea fallbackArea in fallbackAreas)
                            {
                                if (!compositions.TryGetValue(fallbackArea, out AreaComposition fallbackComposition))
                                {
                                    continue;
                                }

                                // The key is rebuilt in the fallback area with the same
                                // attributes, so only a variable whose attributes match exactly in
                                // that area is found.
                                IConfigurationVariableKey configurationVariableKey = new VariableKey(fallbackArea, originalVariableKey.AllAttributes);
                                if (!fallbackComposition.Variables.TryGetValue(configurationVariableKey, out ConfigurationVariableComposition fallbackComposite))
                                {
                                    continue;
                                }

                                // A fallback area that holds only definitions for the key is
                                // passed over, and the search moves on to the next area.
                                if (fallbackComposite.AppointmentValues.Count > 0)
                                {
                                    foundVariableAttributes = fallbackComposite.AppointmentValues.Last();
                                    // The origin records the fallback key the value came from.
                                    foundVariableKey = foundVariableAttributes.VariableKey;
                                    break;
                                }
                            }
                        }

                        // Definitions from this area are used only when no appointment was found
                        // here or in any fallback area.
                        if (foundVariableAttributes == null)
                        {
                            if (definitionValueAttributes.Count > 0)
                                foundVariableAttributes = definitionValueAttributes.Last();
                        }

                        // The origin keeps both full lists of this area plus the chosen value, so
                        // the choice can be traced later. It is built before wrapping, so it
                        // records the unwrapped value.
                        ConfigurationValueOrigin origin = new ConfigurationValueOrigin(foundVariableKey, definitionValueAttributes, appointmentValueAttributes, foundVariableAttributes);
                        // foundVariableAttributes is never null here, because a composition always
                        // holds at least one appointment or definition for its key.
                        if (foundVariableAttributes.Preprocessings.Count > 0)
                        {
                            // previousValue stays the unwrapped chosen value. Each wrapper gets it
                            // together with its own preprocessing attribute and the wrapper built
                            // so far.
                            IConfigurationVariableValue<string> previousValue = foundVariableAttributes;
                            // The loop runs backwards so the first preprocessing listed ends up as
                            // the outermost wrapper. For example, with [A, B] the result is
                            // A(B(value)).
                            for (int i = previousValue.Preprocessings.Count - 1; i >= 0; i--)
                            {
                                IConfigurationAttribute preprocessing = previousValue.Preprocessings[i];
                                foundVariableAttributes = new PreprocessingConfigurationVariableValue<string>(variablePreprocessorRegistry, preprocessing.LocalName, previousValue, preprocessing, foundVariableAttributes);
                            }
                        }

                        // The variable carries the final, possibly wrapped, value, so reading it
                        // runs every preprocessing.
                        ConfigurationVariable<string> variable = new ConfigurationVariable<string>(origin, foundVariableAttributes);
                        // Stored under this area's key, which lookups and templates ask for.
                        variables.Add(variableValuesPair.Key, variable);
                    }

                    foreach (KeyValuePair<IConfigurationFileKey, ConfigurationFileComposition> fileValuesPair in compositeFiles)
                    {
                        // Holds every definition for this file key in input order.
                        ReadOnlyCollection<IConfigurationFileDefinition> definitionFiles = new ReadOnlyCollection<IConfigurationFileDefinition>(fileValuesPair.Value.DefinitionFiles);
                        IConfigurationFileDefinition foundFileDefinition = null;

                        // Every definition is bound, not only the one chosen below, so the
                        // template variables of each definition kept in the origin also carry
                        // values.
                        foreach (IConfigurationFileDefinition definition in definitionFiles)
                        {
                            // Binds each template variable to the resolved variable of this area.
                            // Variables are built before templates, so this lookup sees them all.
                            // Names that do not resolve are left unbound.
                            foreach (IConfigurationFileVariable variable in definition.DefinitionAttributes.Variables)
                            {
                                if (string.IsNullOrEmpty(variable.VariableName) == false)
                                {
                                    // Only template variables that implement the internal
                                    // interface can be bound; other implementations are skipped.
                                    IConfigurationFileVariableInternal variableInternal = variable as IConfigurationFileVariableInternal;
                                    if (variableInternal == null)
                                    {
                                        continue;
                                    }

                                    // The key pairs this area with the template variable's
                                    // attributes. A template therefore reaches only variables
                                    // stored under its own area, although those may hold values
                                    // found through fallback.
                                    IConfigurationVariableKey variableKey = new VariableKey(area, variableInternal.VariableAttributes);
                                    if (!variables.TryGetValue(variableKey, out IConfigurationVariable<string> configurationVariable))
                                    {
                                        continue;
                                    }

                                    // The variable is bound before its value is read, so it stays
                                    // bound even when evaluation throws.
                                    variableInternal.SetVariable(configurationVariable);

                                    // Evaluating a value can run preprocessors; a failure is
                                    // recorded on the template variable so that it does not stop
                                    // the snapshot build.
                                    try
                                    {
                                        // GetValue is called here, during Create, once for each
                                        // bound template variable of each definition.
                                        ConfigurationValue<string> value = configurationVariable.GetValue();
                                        // When there is no value, the template variable keeps its
                                        // binding but gets no value and no error.
                                        if (value.HasValue)
                                        {
                                            variableInternal.SetVariableValue(value.Value);
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        variableInternal.SetError(exception);
                                    }
                                }
                            }
                        }

                        if (definitionFiles.Count > 0)
                        {
                            // The last definition wins, the same rule that applies to variables.
                            foundFileDefinition = definitionFiles.Last();
                        }
                        else
                        {
                            // Unreachable in practice: a file composition is created only when a
                            // definition is added, so the list is never empty.
                            Debug.Assert(definitionFiles.Count > 0);
                        }

                        IConfigurationFileKey fileKey = fileValuesPair.Key;
                        ConfigurationFileOrigin origin = new ConfigurationFileOrigin(fileKey, definitionFiles, foundFileDefinition);
                        ConfigurationFile file = new ConfigurationFile(origin, foundFileDefinition);

                        files.Add(fileKey, file);
                    }

                    // Every collection from one Create call shares the same data directory.
                    DataCollection dataCollection = new DataCollection(area, dataDirectoryInfo, variables, files);
                    collections.Add(dataCollection);
                }

                return collections;
            }

            public ConfigurationArea Area => area;

            /// <summary>
            /// Variable and template lookups never return null. A miss yields a placeholder object
            /// built from the key.
            /// </summary>
            public IConfigurationVariable<string> GetVariable(string variableName)
            {
                // Null, empty or whitespace-only names throw instead of falling through to a
                // placeholder.
                if (string.IsNullOrWhiteSpace(variableName)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(variableName));

                ConfigurationVariableAttributes attributes;
                // The builder is not thread-safe and is shared by every caller of this collection.
                lock (variablesBuilder)
                {
                    // A key builder that sets only the name, so the lookup matches stored keys
                    // whose attributes reduce to that name alone.
                    attributes = VariableKeyBuilder.Name(variableName).ToVariableAttributes(variablesBuilder);
                }

                // The key is always bound to this collection's area, so a name never resolves to a
                // variable of another area.
                VariableKey variableKey = new VariableKey(area, attributes);
                return GetVariable(variableKey);
            }

            public IConfigurationVariable<string> GetVariable(VariableKeyBuilder variableKeyBuilder)
            {
                ConfigurationVariableAttributes attributes;
                lock (variablesBuilder)
                {
                    // The caller's builder is read under the same lock as the name overload,
                    // because both write through the shared variablesBuilder.
                    attributes = variableKeyBuilder.ToVariableAttributes(variablesBuilder);
                }

                VariableKey variableKey = new VariableKey(area, attributes);
                return GetVariable(variableKey);
            }

            public IConfigurationVariable<string> GetVariable(IConfigurationVariableKey variableKey)
            {
                if (variableKey == null) throw new ArgumentNullException(nameof(variableKey));

                // A key from a different area misses here even when its other attributes match.
                if (variables.TryGetValue(variableKey, out IConfigurationVariable<string> attribute))
                    return attribute;

                // A new placeholder is built on every miss and never stored, so repeated misses
                // return different instances.
                return new ConfigurationVariable<string>(variableKey);
            }

            /// <summary>
            /// Lazy iterator; it is safe only because the dictionary is never changed after
            /// construction.
            /// </summary>
            public IEnumerable<IConfigurationVariable<string>> SelectVariables(Filter filter)
            {
                foreach (var pair in variables)
                {
                    if (filter.CheckVariableKey(pair.Key))
                    {
                        yield return pair.Value;
                    }
                }
            }

            public IConfigurationFile GetTemplate(string filename)
            {
                // Same argument rule as the variable-name overload.
                if (string.IsNullOrWhiteSpace(filename)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(filename));

                ConfigurationFileAttributes attributes;
                lock (filesBuilder)
                {
                    // A file key builder that sets only the name, paired below with this area.
                    attributes = FileKeyBuilder.Name(filename).ToFileAttributes(filesBuilder);
                }

                FileKey fileKey = new FileKey(area, attributes);
                return GetTemplate(fileKey);
            }

            public IConfigurationFile GetTemplate(FileKeyBuilder keyBuilder)
            {
                ConfigurationFileAttributes attributes;
                lock (filesBuilder)
                {
                    attributes = keyBuilder.ToFileAttributes(filesBuilder);
                }

                FileKey fileKey = new FileKey(area, attributes);
                return GetTemplate(fileKey);
            }

            public IConfigurationFile GetTemplate(IConfigurationFileKey fileKey)
            {
                if (fileKey == null) throw new ArgumentNullException(nameof(fileKey));

                // Exact key match, as with variables. There is no fallback across areas for
                // templates.
                if (files.TryGetValue(fileKey, out ConfigurationFile file))
                    return file;

                // A new placeholder is built on every miss, and nothing is stored.
                return new ConfigurationFile(fileKey);
            }

            /// <summary>
            /// Lazy in the same way as SelectVariables, and it depends on the files dictionary
            /// never changing.
            /// </summary>
            public IEnumerable<IConfigurationFile> SelectTemplates(Filter filter)
            {
                foreach (var pair in files)
                {
                    if (filter.CheckFileKey(pair.Key))
                    {
                        yield return pair.Value;
                    }
                }
            }

            /// <summary>
            /// CreateSubdirectory creates the folder on disk if it is missing, so this call has a
            /// side effect. Without a data directory the shared Undefined instance is returned.
            /// </summary>
            public IConfigurationDirectory GetCachingFolder(string directoryName)
            {
                // directoryName goes straight to CreateSubdirectory, which resolves it relative to
                // the data directory.
                return dataDirectoryInfo == null
                    ? ConfigurationDirectory.Undefined
                    : new ConfigurationDirectory(dataDirectoryInfo.CreateSubdirectory(directoryName));
            }

            /// <summary>
            /// A class, so the dictionaries stored in compositions can be filled through the
            /// reference that TryGetValue returns.
            /// </summary>
            private sealed class AreaComposition
            {
                public readonly Dictionary<IConfigurationVariableKey, ConfigurationVariableComposition> Variables;
                public readonly Dictionary<IConfigurationFileKey, ConfigurationFileComposition> Files;

                public AreaComposition()
                {
                    Variables = new Dictionary<IConfigurationVariableKey, ConfigurationVariableComposition>();
                    Files = new Dictionary<IConfigurationFileKey, ConfigurationFileComposition>();
                }
            }

            /// <summary>
            /// A readonly struct whose fields are lists held by reference. Every copy shares the
            /// same lists, which is why appending after TryGetValue reaches the stored entry.
            /// </summary>
            private readonly struct ConfigurationVariableComposition
            {
                public readonly IList<IConfigurationVariableValue<string>> AppointmentValues;
                public readonly IList<IConfigurationVariableValue<string>> DefinitionValues;

                public ConfigurationVariableComposition(IConfigurationVariableKey variableKey)
                {
                    AppointmentValues = new List<IConfigurationVariableValue<string>>();
                    DefinitionValues = new List<IConfigurationVariableValue<string>>();
                }
            }

            /// <summary>
            /// Same layout as the variable composition, with a single list because files have only
            /// definitions.
            /// </summary>
            private readonly struct ConfigurationFileComposition
            {
                public readonly IList<IConfigurationFileDefinition> DefinitionFiles;

                public ConfigurationFileComposition(IConfigurationFileKey fileKey)
                {
                    DefinitionFiles = new List<IConfigurationFileDefinition>();
                }
            }
        }
    }
}
