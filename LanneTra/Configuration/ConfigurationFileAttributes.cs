/*
 * Collects the attributes of one configuration file entry and freezes them into an immutable,
 * categorized view. The nested Builder receives attributes one at a time through AddAttribute and
 * sorts each into category lists by namespace and local name. It also records the name, relative
 * path and processor values. Create then sorts the lists, hashes the key attributes, takes a
 * snapshot of every list and resets the builder for reuse. The result exposes the full sorted
 * list, a lookup by namespace and local name, the per-category lists, and the variable references
 * added through AddVariableReference, whose variable and value are filled in later through
 * setters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using LanneTra.Configuration.Inventory;
namespace LanneTra.Configuration
{

    /// <summary>
    /// Immutable once created. Count, the indexer and enumeration all read the full sorted list,
    /// while the category properties expose separate snapshots.
    /// </summary>
    internal sealed class ConfigurationFileAttributes : IReadOnlyList<ConfigurationAttribute>
    {

        /// <summary>
        /// Shared instance that Builder.Create returns whenever no attribute was added, so all
        /// empty results are this one object.
        /// </summary>
        public static readonly ConfigurationFileAttributes Empty = new ConfigurationFileAttributes();
        private readonly string nameAttribute;
        private readonly string relativeAttribute;
        private readonly string processorAttribute;
        /// <summary>
        /// Combined hash of the key attributes only, computed in Builder.Create; attributes outside
        /// the base, metadata and dimension groups do not change it.
        /// </summary>
        private readonly int keyHashCode;
        /// <summary>
        /// Every attribute in sorted order; backs Count, the indexer and enumeration.
        /// </summary>
        private readonly IReadOnlyList<ConfigurationAttribute> allAttributes;
        /// <summary>
        /// The category lists are independent snapshots, and one attribute can sit in more than one
        /// of them; for example, every base attribute is also a key attribute.
        /// </summary>
        private readonly IReadOnlyList<ConfigurationAttribute> keyAttributes;
        private readonly IReadOnlyList<ConfigurationAttribute> fileAttributes;
        private readonly IReadOnlyList<ConfigurationAttribute> baseAttributes;
        private readonly IReadOnlyList<ConfigurationAttribute> metadataAttributes;
        private readonly IReadOnlyList<ConfigurationAttribute> dimensionAttributes;
        private readonly IReadOnlyList<ConfigurationAttribute> otherAttributes;
        private readonly IReadOnlyList<ConfigurationAttribute> infoAttributes;
        private readonly IReadOnlyList<IConfigurationFileVariable> variables;
        /// <summary>
        /// Lookup by namespace and local name for GetValueOrDefault and ContainsAttribute; a copy
        /// of the builder's dictionary taken at Create.
        /// </summary>
        private readonly IReadOnlyDictionary<ConfigurationAttributeName, ConfigurationAttribute> attributes;

        /// <summary>
        /// Called from Builder.Create. Every list and the lookup must be non-null, while the name,
        /// relative path and processor strings may be null when no such attribute was added.
        /// </summary>
        private ConfigurationFileAttributes(
            string nameAttribute,
            string relativeAttribute,
            string processorAttribute,
            int keyHashCode,
            IReadOnlyDictionary<ConfigurationAttributeName, ConfigurationAttribute> attributes,
            IReadOnlyList<ConfigurationAttribute> allAttributes,
            IReadOnlyList<ConfigurationAttribute> keyAttributes,
            IReadOnlyList<ConfigurationAttribute> fileAttributes,
            IReadOnlyList<ConfigurationAttribute> baseAttributes,
            IReadOnlyList<ConfigurationAttribute> metadataAttributes,
            IReadOnlyList<ConfigurationAttribute> dimensionAttributes,
            IReadOnlyList<ConfigurationAttribute> otherAttributes,
            IReadOnlyList<ConfigurationAttribute> infoAttributes,
            IReadOnlyList<IConfigurationFileVariable> variableReferences)
        {
            this.nameAttribute = nameAttribute;
            this.relativeAttribute = relativeAttribute;
            this.processorAttribute = processorAttribute;
            this.keyHashCode = keyHashCode;
            this.attributes = attributes ?? throw new ArgumentNullException(nameof(attributes));
            this.allAttributes = allAttributes ?? throw new ArgumentNullException(nameof(allAttributes));
            this.keyAttributes = keyAttributes ?? throw new ArgumentNullException(nameof(keyAttributes));
            this.fileAttributes = fileAttributes ?? throw new ArgumentNullException(nameof(fileAttributes));
            this.baseAttributes = baseAttributes ?? throw new ArgumentNullException(nameof(baseAttributes));
            this.metadataAttributes = metadataAttributes ?? throw new ArgumentNullException(nameof(metadataAttributes));
            this.dimensionAttributes = dimensionAttributes ?? throw new ArgumentNullException(nameof(dimensionAttributes));
            this.otherAttributes = otherAttributes ?? throw new ArgumentNullException(nameof(otherAttributes));
            this.infoAttributes = infoAttributes ?? throw new ArgumentNullException(nameof(infoAttributes));
            this.variables = variableReferences ?? throw new ArgumentNullException(nameof(variableReferences));
        }

        /// <summary>
        /// Backs Empty. Only the full list and the lookup are set, to empty collections, so Count
        /// is 0 and lookups miss; the name strings, category lists and variables keep their default
        /// null.
        /// </summary>
        private ConfigurationFileAttributes()
        {
            this.allAttributes = Array.Empty<ConfigurationAttribute>();
            this.attributes = new ReadOnlyDictionary<ConfigurationAttributeName, ConfigurationAttribute>(new Dictionary<ConfigurationAttributeName, ConfigurationAttribute>());
        }

        /// <inheritdoc cref="IConfigurationFile.Name" />
        public string Name { get { return this.nameAttribute; } }
        /// <inheritdoc cref="IConfigurationFile.RelativePath" />
        public string RelativePath { get { return this.relativeAttribute; } }
        /// <inheritdoc cref="IConfigurationFile.Processor" />
        public string Processor { get { return this.processorAttribute; } }
        /// <summary>
        /// Gets the base attributes.
        /// </summary>
        public IReadOnlyList<ConfigurationAttribute> BaseAttributes { get { return this.baseAttributes; } }
        /// <summary>
        /// Gets the key attributes.
        /// </summary>
        public IReadOnlyList<ConfigurationAttribute> KeyAttributes { get { return this.keyAttributes; } }
        /// <summary>
        /// Gets the file attributes.
        /// </summary>
        public IReadOnlyList<ConfigurationAttribute> FileAttributes { get { return this.fileAttributes; } }
        /// <summary>
        /// Gets the metadata attributes.
        /// </summary>
        public IReadOnlyList<ConfigurationAttribute> MetadataAttributes { get { return this.metadataAttributes; } }
        /// <summary>
        /// Gets the dimension attributes.
        /// </summary>
        public IReadOnlyList<ConfigurationAttribute> DimensionAttributes { get { return this.dimensionAttributes; } }
        /// <summary>
        /// Gets the other attributes.
        /// </summary>
        public IReadOnlyList<ConfigurationAttribute> OtherAttributes { get { return this.otherAttributes; } }
        /// <summary>
        /// Gets the info attributes.
        /// </summary>
        public IReadOnlyList<ConfigurationAttribute> InfoAttributes { get { return this.infoAttributes; } }
        /// <summary>
        /// Gets the variables.
        /// </summary>
        public IReadOnlyList<IConfigurationFileVariable> Variables { get { return this.variables; } }
        /// <inheritdoc cref="IReadOnlyCollection{T}"/>
        public int Count { get { return this.allAttributes.Count; } }
        /// <summary>
        /// Because the key attributes are sorted before hashing, two sets with the same key
        /// attributes added in any order get the same value, provided each attribute's own hash is
        /// the same.
        /// </summary>
        public int KeyHashCode { get { return this.keyHashCode; } }
        /// <inheritdoc cref="IEnumerable{T}"/>
        public IEnumerator<ConfigurationAttribute> GetEnumerator() { return this.allAttributes.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
        /// <inheritdoc cref="IReadOnlyList{T}"/>
        public ConfigurationAttribute this[int index] { get { return this.allAttributes[index]; } }
        /// <summary>
        /// Looks up one attribute by namespace and local name and returns its value, or null when
        /// the attribute is absent. An attribute present with a null value also yields null, so use
        /// ContainsAttribute to tell the two cases apart.
        /// </summary>
        public string GetValueOrDefault(string namespaceName, string localName)
        {
            var key = new ConfigurationAttributeName(namespaceName, localName);
            ConfigurationAttribute attribute;
            if (this.attributes.TryGetValue(key, out attribute))
                return attribute.Value;
            return null;
        }
        /// <summary>
        /// Tests presence only, whatever the value.
        /// </summary>
        public bool ContainsAttribute(string namespaceName, string localName)
        {
            var key = new ConfigurationAttributeName(namespaceName, localName);
            ConfigurationAttribute attribute;
            return this.attributes.TryGetValue(key, out attribute);
        }
        /// <summary>
        /// True only when the attribute exists and its value equals the given one under the given
        /// comparison; for example, with OrdinalIgnoreCase a stored Release matches release, while
        /// with Ordinal it does not.
        /// </summary>
        public bool ContainsAttribute(string namespaceName, string localName, string value, StringComparison comparison)
        {
            var key = new ConfigurationAttributeName(namespaceName, localName);
            ConfigurationAttribute attribute;
            return this.attributes.TryGetValue(key, out attribute) && String.Equals(attribute.Value, value, comparison);
        }

        /// <summary>
        /// Mutable accumulator for one attribute set: add attributes and variable references, then
        /// call Create, which clears the builder for the next set.
        /// </summary>
        internal sealed class Builder
        {
            /// <summary>
            /// Keyed by namespace and local name; Dictionary.Add throws ArgumentException on a
            /// repeated pair, so each attribute name can be added once per set.
            /// </summary>
            private readonly Dictionary<ConfigurationAttributeName, ConfigurationAttribute> buildAttributes;
            private readonly List<ConfigurationAttribute> allBuildAttributes;
            private readonly List<ConfigurationAttribute> fileBuildAttributes;
            private readonly List<ConfigurationAttribute> keyBuildAttributes;
            private readonly List<ConfigurationAttribute> infoBuildAttributes;
            private readonly List<ConfigurationAttribute> metadataBuildAttributes;
            private readonly List<ConfigurationAttribute> dimensionBuildAttributes;
            private readonly List<ConfigurationAttribute> baseBuildAttributes;
            private readonly List<ConfigurationAttribute> otherBuildAttributes;
            private readonly List<IConfigurationFileVariable> buildVariableReferences;

            /// <summary>
            /// Values pulled out during AddAttribute; Clear resets them to null.
            /// </summary>
            private string nameAttribute;
            private string relativeAttribute;
            private string processorAttribute;

            public Builder()
            {
                this.buildAttributes = new Dictionary<ConfigurationAttributeName, ConfigurationAttribute>();
                this.allBuildAttributes = new List<ConfigurationAttribute>();
                this.fileBuildAttributes = new List<ConfigurationAttribute>();
                this.keyBuildAttributes = new List<ConfigurationAttribute>();
                this.infoBuildAttributes = new List<ConfigurationAttribute>();
                this.metadataBuildAttributes = new List<ConfigurationAttribute>();
                this.dimensionBuildAttributes = new List<ConfigurationAttribute>();
                this.baseBuildAttributes = new List<ConfigurationAttribute>();
                this.otherBuildAttributes = new List<ConfigurationAttribute>();

                this.buildVariableReferences = new List<IConfigurationFileVariable>();
            }

            /// <summary>
            /// Add new attribute.
            /// </summary>
            /// <param name="knowAttribute">The new attribute.</param>
            public void AddAttribute(ConfigurationAttribute knowAttribute)
            {
                if (knowAttribute == null) throw new ArgumentNullException(nameof(knowAttribute));

                // The lookup and the full list receive the attribute as passed, before any path
                // normalization below. A duplicate name throws here, before any list is touched.
                var key = new ConfigurationAttributeName(knowAttribute.Namespace, knowAttribute.LocalName);
                this.buildAttributes.Add(key, knowAttribute);
                this.allBuildAttributes.Add(knowAttribute);

                var ns = knowAttribute.Namespace;
                var local = knowAttribute.LocalName;
                var value = knowAttribute.Value;
                // The information namespace goes to info only. An empty namespace is split by
                // local name. Metadata and dimension go to their own list plus key. Any other
                // namespace goes to other. Info and other never reach the key list.
                if (String.Equals(ConfigurationNamespace.Information, ns, StringComparison.Ordinal))
                {
                    this.infoBuildAttributes.Add(knowAttribute);
                }
                else if (String.IsNullOrEmpty(ns))
                {
                    // Sets Name from the unprefixed name attribute. This check does not end the
                    // branch, so name also falls through the chain below into the base and key
                    // lists.
                    if (this.nameAttribute == null && String.Equals("name", local, StringComparison.Ordinal))
                    {
                        this.nameAttribute = value;
                    }
                    if (String.Equals("relative", local, StringComparison.Ordinal))
                    {
                        // The relative path is normalized only where the directory separator is a
                        // forward slash; on other platforms the value is kept as written.
                        if (System.IO.Path.DirectorySeparatorChar == '/')
                        {
                            var normalized = PathUtility.NormalizeUnixPath(value);
                            // A new attribute is made only when normalization changed the text. It
                            // replaces the original in the file list and in RelativePath, while
                            // the lookup and the full list keep the original attribute added
                            // above.
                            if (value != normalized)
                            {
                                knowAttribute = new ConfigurationAttribute(new ConfigurationAttributeData(knowAttribute.Namespace, knowAttribute.LocalName, normalized));
                                value = normalized;
                            }
                        }
                        this.relativeAttribute = value;
                        this.fileBuildAttributes.Add(knowAttribute);
                    }
                    else if (String.Equals("id", local, StringComparison.Ordinal))
                    {
                        // id, like hk below, is kept as a file attribute only, so it counts toward
                        // neither base nor key.
                        this.fileBuildAttributes.Add(knowAttribute);
                    }
                    else if (String.Equals("processor", local, StringComparison.Ordinal))
                    {
                        // Processor is stored both as a string for the Processor property and in
                        // the file list.
                        this.processorAttribute = value;
                        this.fileBuildAttributes.Add(knowAttribute);
                    }
                    else if (String.Equals("hk", local, StringComparison.Ordinal))
                    {
                        this.fileBuildAttributes.Add(knowAttribute);
                    }
                    else
                    {
                        // Any other unprefixed local name, name included, is both a base and a key
                        // attribute.
                        this.baseBuildAttributes.Add(knowAttribute);
                        this.keyBuildAttributes.Add(knowAttribute);
                    }
                }
                else if (String.Equals(ConfigurationNamespace.Metadata, ns, StringComparison.Ordinal))
                {
                    this.metadataBuildAttributes.Add(knowAttribute);
                    this.keyBuildAttributes.Add(knowAttribute);
                }
                else if (String.Equals(ConfigurationNamespace.Dimension, ns, StringComparison.Ordinal))
                {
                    this.dimensionBuildAttributes.Add(knowAttribute);
                    this.keyBuildAttributes.Add(knowAttribute);
                }
                else
                {
                    // Attributes from unrecognized namespaces are kept in other and in the full
                    // list but are left out of the key hash.
                    this.otherBuildAttributes.Add(knowAttribute);
                }
            }
            /// <summary>
            /// Create attribute list.
            /// </summary>
            /// <returns>Returns an list of attributes.</returns>
            public ConfigurationFileAttributes Create()
            {
                // With no attributes, returns the shared Empty without calling Clear, so variable
                // references added without any attribute stay in the builder.
                if (this.allBuildAttributes.Count == 0) return ConfigurationFileAttributes.Empty;

                var keyHashCode = 1;
                // Sorting the full list makes the indexer and enumeration follow the attributes'
                // default ordering rather than add order. Only the full and key lists are sorted;
                // the other category lists keep add order.
                this.allBuildAttributes.Sort();
                this.keyBuildAttributes.Sort();
                // Each step computes h = h * 397 ^ hash, starting from 1. For two key attributes
                // hashing to 5 and 7: 397 ^ 5 = 392, then 392 * 397 = 155624, and 155624 ^ 7 =
                // 155631. Overflow wraps in the default unchecked context.
                foreach (var a in this.keyBuildAttributes)
                {
                    keyHashCode = (keyHashCode * 397) ^ a.GetHashCode();
                }
                // Copies the dictionary so that Clear below does not empty the lookup held by the
                // result.
                var binaryIndices = new ReadOnlyDictionary<ConfigurationAttributeName, ConfigurationAttribute>(new Dictionary<ConfigurationAttributeName, ConfigurationAttribute>(this.buildAttributes));
                // Each list is also copied into its own array, so clearing the builder leaves the
                // result intact.
                var allAttributes = PrepareAttributes(this.allBuildAttributes);
                var fileAttributes = PrepareAttributes(this.fileBuildAttributes);
                var keyAttributes = PrepareAttributes(this.keyBuildAttributes);
                var infoAttributes = PrepareAttributes(this.infoBuildAttributes);
                var metadataAttributes = PrepareAttributes(this.metadataBuildAttributes);
                var dimensionAttributes = PrepareAttributes(this.dimensionBuildAttributes);
                var baseAttributes = PrepareAttributes(this.baseBuildAttributes);
                var otherAttributes = PrepareAttributes(this.otherBuildAttributes);
                var variables = PrepareVariables(this.buildVariableReferences);

                var result = new ConfigurationFileAttributes(
                    this.nameAttribute, this.relativeAttribute,
                    this.processorAttribute,
                    keyHashCode,
                    binaryIndices, allAttributes, keyAttributes, fileAttributes, baseAttributes, metadataAttributes, dimensionAttributes, otherAttributes, infoAttributes, variables);
                // Resets every list, the variable references and the extracted strings so the
                // builder can start the next set.
                this.Clear();
                return result;
            }

            /// <summary>
            /// Discards everything added so far; Create also calls it after building.
            /// </summary>
            public void Clear()
            {
                this.buildAttributes.Clear();
                this.allBuildAttributes.Clear();
                this.fileBuildAttributes.Clear();
                this.keyBuildAttributes.Clear();
                this.infoBuildAttributes.Clear();
                this.metadataBuildAttributes.Clear();
                this.dimensionBuildAttributes.Clear();
                this.baseBuildAttributes.Clear();
                this.otherBuildAttributes.Clear();
                this.buildVariableReferences.Clear();
                this.nameAttribute = null;
                this.relativeAttribute = null;
                this.processorAttribute = null;
            }

            /// <summary>
            /// Records one placeholder occurrence: its line, start and length, plus the expression
            /// text, key and attributes. The variable and its value start unset, and references
            /// keep their add order.
            /// </summary>
            public void AddVariableReference(string name, int line, int start, int length, string exp, IConfigurationVariableKey variableKey, ConfigurationVariableAttributes variableAttributes)
            {
                var variableReference = new VariableReference(name, line, start, length, exp, variableKey, variableAttributes);

                this.buildVariableReferences.Add(variableReference);
            }

            internal static IReadOnlyList<ConfigurationAttribute> PrepareAttributes(List<ConfigurationAttribute> prepareAttributes)
            {
                // Empty input maps to the shared empty array. Otherwise the items are copied into
                // a new array wrapped read-only, so later changes to the source list do not show
                // through.
                if (prepareAttributes.Count == 0) return Array.Empty<ConfigurationAttribute>();
                var prepared = prepareAttributes.ToArray();
                return new ReadOnlyCollection<ConfigurationAttribute>(prepared);
            }
            /// <summary>
            /// Same snapshot rule as PrepareAttributes, applied to variable references.
            /// </summary>
            internal static IReadOnlyList<IConfigurationFileVariable> PrepareVariables(List<IConfigurationFileVariable> prepared)
            {
                if (prepared.Count == 0) return Array.Empty<IConfigurationFileVariable>();
                return new ReadOnlyCollection<IConfigurationFileVariable>(prepared.ToArray());
            }
        }

        /// <summary>
        /// The debugger shows the flags from GetFlags, then the position, expression, key and
        /// resolved value.
        /// </summary>
        [System.Diagnostics.DebuggerDisplay("[{GetFlags()}] name={name} line={line} start={start} placeHolderLength={length} expr={exp} varKey={variableKey} ({variableValue})")]
        private sealed class VariableReference : IConfigurationFileVariableInternal
        {
            private readonly string name;
            private readonly int line;
            private readonly int start;
            private readonly int length;
            private readonly string exp;
            private readonly IConfigurationVariableKey variableKey;
            private readonly ConfigurationVariableAttributes variableAttributes;
            /// <summary>
            /// Both start null and are filled in after construction through SetVariable and
            /// SetVariableValue. They are the only mutable state, so a reference held by a frozen
            /// attribute set can still change.
            /// </summary>
            private IConfigurationVariable<string> variable;
            private string variableValue;

            public VariableReference(string name, int line, int start, int length, string exp, IConfigurationVariableKey variableKey, ConfigurationVariableAttributes variableAttributes)
            {
                this.name = name;
                this.line = line;
                this.start = start;
                this.length = length;
                this.exp = exp;
                this.variableKey = variableKey;
                this.variableAttributes = variableAttributes;
                this.variableValue = null;
                this.variable = null;
            }
            public string VariableName { get { return this.name; } }
            public int Line { get { return this.line; } }
            public int Start { get { return this.start; } }
            public int Length { get { return this.length; } }
            public string Exp { get { return this.exp; } }
            public IConfigurationVariable<string> Variable { get { return this.variable; } }
            public ConfigurationVariableAttributes VariableAttributes { get { return this.variableAttributes; } }
            public IConfigurationVariableKey VariableKey { get { return this.variableKey; } }
            public string VariableValue { get { return this.variableValue; } }
            public void SetVariableValue(string newValue)
            {
                this.variableValue = newValue;
            }
            public void SetVariable(IConfigurationVariable<string> newVariable)
            {
                this.variable = newVariable;
            }
            public void SetError(Exception exception)
            {

            }
            /// <summary>
            /// Returns two characters, the first for the variable and the second for the value,
            /// each plus when set and minus when null; for example, a reference with a variable but
            /// no value yet shows +-.
            /// </summary>
            private string GetFlags()
            {
                return this.variable == null ? this.variableValue == null ? "--" : "-+" : this.variableValue == null ? "+-" : "++";
            }
        }
    }
}
