/*
 * Holds the attributes of one configuration variable as an immutable list, together with views of
 * the same attributes split by namespace and a lookup by namespace and local name. The nested
 * Builder takes attributes one at a time and files each into the matching namespace lists. Its
 * Create method then sorts, hashes and copies that state into a new instance and clears itself so
 * it can be reused. The no-namespace, metadata and dimension attributes form the key that feeds
 * KeyHashCode, which does not depend on the order they were added in. An instance never changes
 * after construction, and lookups use the dictionary rather than scanning the lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LanneTra.Configuration
{
    /// <summary>
    /// Indexing and enumeration follow the sorted all-attributes list, so positions reflect the
    /// attributes' sort order, not the order in which they were added.
    /// </summary>
    internal sealed class ConfigurationVariableAttributes : IReadOnlyList<ConfigurationAttribute>
    {
        /// <summary>
        /// Shared result for a builder with no attributes: Name is null, KeyHashCode is 0, and
        /// every list and the lookup are empty, so callers never receive null collections.
        /// </summary>
        public static readonly ConfigurationVariableAttributes Empty = new ConfigurationVariableAttributes();

        // ✅ cache ประเภท
        private readonly string nameAttribute;
        /// <summary>
        /// Computed from the sorted key attributes only, so two instances that differ only in info,
        /// preprocessing or other attributes get the same value.
        /// </summary>
        private readonly int keyHashCode;
        private readonly IReadOnlyList<ConfigurationAttribute> allAttributes;
        /// <summary>
        /// Holds the no-namespace, metadata and dimension attributes together. Preprocessing
        /// attributes sit in both the preprocessing and other lists, while info attributes appear
        /// only in their own list.
        /// </summary>
        private readonly IReadOnlyList<ConfigurationAttribute> keyAttributes;
        private readonly IReadOnlyList<ConfigurationAttribute> baseAttributes;
        private readonly IReadOnlyList<ConfigurationAttribute> metadataAttributes;
        private readonly IReadOnlyList<ConfigurationAttribute> dimensionAttributes;
        private readonly IReadOnlyList<ConfigurationAttribute> otherAttributes;
        private readonly IReadOnlyList<ConfigurationAttribute> infoAttributes;
        private readonly IReadOnlyList<ConfigurationAttribute> preprocessingAttributes;
        /// <summary>
        /// Keyed by namespace plus local name; the builder adds entries with Dictionary.Add, so
        /// each pair appears here at most once.
        /// </summary>
        private readonly IReadOnlyDictionary<ConfigurationAttributeName, ConfigurationAttribute> attributes;

        private ConfigurationVariableAttributes(
            string nameAttribute,
            int keyHashCode,
            IReadOnlyDictionary<ConfigurationAttributeName, ConfigurationAttribute> attributes,
            IReadOnlyList<ConfigurationAttribute> allAttributes,
            IReadOnlyList<ConfigurationAttribute> keyAttributes,
            IReadOnlyList<ConfigurationAttribute> baseAttributes,
            IReadOnlyList<ConfigurationAttribute> metadataAttributes,
            IReadOnlyList<ConfigurationAttribute> dimensionAttributes,
            IReadOnlyList<ConfigurationAttribute> otherAttributes,
            IReadOnlyList<ConfigurationAttribute> infoAttributes,
            IReadOnlyList<ConfigurationAttribute> preprocessingAttributes)
        {
            this.nameAttribute = nameAttribute;
            this.keyHashCode = keyHashCode;
            // Name may be null, because only an attribute with no namespace and the local name
            // "name" sets it; the lists and the lookup must not be null.
            this.attributes = attributes ?? throw new ArgumentNullException(nameof(attributes));
            this.allAttributes = allAttributes ?? throw new ArgumentNullException(nameof(allAttributes));
            this.keyAttributes = keyAttributes ?? throw new ArgumentNullException(nameof(keyAttributes));
            this.baseAttributes = baseAttributes ?? throw new ArgumentNullException(nameof(baseAttributes));
            this.metadataAttributes = metadataAttributes ?? throw new ArgumentNullException(nameof(metadataAttributes));
            this.dimensionAttributes = dimensionAttributes ?? throw new ArgumentNullException(nameof(dimensionAttributes));
            this.otherAttributes = otherAttributes ?? throw new ArgumentNullException(nameof(otherAttributes));
            this.infoAttributes = infoAttributes ?? throw new ArgumentNullException(nameof(infoAttributes));
            this.preprocessingAttributes = preprocessingAttributes ?? throw new ArgumentNullException(nameof(preprocessingAttributes));
        }

        /// <summary>
        /// Used only for Empty, so nameAttribute stays null and keyHashCode stays 0.
        /// </summary>
        private ConfigurationVariableAttributes()
        {
            allAttributes = Array.Empty<ConfigurationAttribute>();
            keyAttributes = Array.Empty<ConfigurationAttribute>();
            baseAttributes = Array.Empty<ConfigurationAttribute>();
            metadataAttributes = Array.Empty<ConfigurationAttribute>();
            dimensionAttributes = Array.Empty<ConfigurationAttribute>();
            otherAttributes = Array.Empty<ConfigurationAttribute>();
            infoAttributes = Array.Empty<ConfigurationAttribute>();
            preprocessingAttributes = Array.Empty<ConfigurationAttribute>();
            attributes = new ReadOnlyDictionary<ConfigurationAttributeName, ConfigurationAttribute>(
                new Dictionary<ConfigurationAttributeName, ConfigurationAttribute>());
        }

        public string Name => nameAttribute;
        public IReadOnlyList<ConfigurationAttribute> BaseAttributes => baseAttributes;
        public IReadOnlyList<ConfigurationAttribute> KeyAttributes => keyAttributes;
        public IReadOnlyList<ConfigurationAttribute> MetadataAttributes => metadataAttributes;
        public IReadOnlyList<ConfigurationAttribute> DimensionAttributes => dimensionAttributes;
        public IReadOnlyList<ConfigurationAttribute> OtherAttributes => otherAttributes;
        public IReadOnlyList<ConfigurationAttribute> InfoAttributes => infoAttributes;
        public IReadOnlyList<ConfigurationAttribute> PreprocessingAttributes => preprocessingAttributes;

        public int Count => allAttributes.Count;
        /// <summary>
        /// Exposes the hash computed in Builder.Create; the class itself does not override
        /// GetHashCode or Equals.
        /// </summary>
        public int KeyHashCode => keyHashCode;

        public IEnumerator<ConfigurationAttribute> GetEnumerator() => allAttributes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Reads the sorted all-attributes list; an index outside 0 to Count-1 throws from that
        /// list.
        /// </summary>
        public ConfigurationAttribute this[int index] => allAttributes[index];

        // ✅ ใช้แทน LINQ FirstOrDefault
        public string GetValueOrDefault(string namespaceName, string localName)
        {
            // Returns null both when the attribute is missing and when it exists with a null
            // value; ContainsAttribute tells these cases apart. Each call costs one dictionary
            // probe, not a scan.
            ConfigurationAttributeName attributeName = new ConfigurationAttributeName(namespaceName, localName);
            if (attributes.TryGetValue(attributeName, out ConfigurationAttribute attribute))
                return attribute.Value;
            return null;
        }

        // ✅ ใช้แทน Any
        public bool ContainsAttribute(string namespaceName, string localName)
        {
            // Checks presence only; the attribute's value, even a null one, does not matter.
            ConfigurationAttributeName attributeName = new ConfigurationAttributeName(namespaceName, localName);
            return attributes.TryGetValue(attributeName, out _);
        }

        // ✅ ใช้แทน Any พร้อมเงื่อนไขค่า
        public bool ContainsAttribute(string namespaceName, string localName, string value, StringComparison comparison)
        {
            // A missing attribute gives false. A present one is compared using the caller's
            // comparison, so a null value matches only a null argument.
            ConfigurationAttributeName attributeName = new ConfigurationAttributeName(namespaceName, localName);
            if (attributes.TryGetValue(attributeName, out ConfigurationAttribute attribute))
                return string.Equals(attribute.Value, value, comparison);
            return false;
        }

        /// <summary>
        /// Collects the attributes of one variable, and Create turns them into an instance. The
        /// same builder can be reused because Create clears it afterwards.
        /// </summary>
        internal sealed class Builder
        {
            private readonly Dictionary<ConfigurationAttributeName, ConfigurationAttribute> buildAttributes;
            private readonly List<ConfigurationAttribute> allBuildAttributes;
            private readonly List<ConfigurationAttribute> keyBuildAttributes;
            private readonly List<ConfigurationAttribute> infoBuildAttributes;
            private readonly List<ConfigurationAttribute> metadataBuildAttributes;
            private readonly List<ConfigurationAttribute> dimensionBuildAttributes;
            private readonly List<ConfigurationAttribute> baseBuildAttributes;
            private readonly List<ConfigurationAttribute> otherBuildAttributes;
            private readonly List<ConfigurationAttribute> preprocessingBuildAttributes;
            /// <summary>
            /// Set by a no-namespace attribute named "name" while it is still null, and reset to
            /// null by Clear.
            /// </summary>
            private string nameAttribute;

            public Builder()
            {
                buildAttributes = new Dictionary<ConfigurationAttributeName, ConfigurationAttribute>();
                allBuildAttributes = new List<ConfigurationAttribute>();
                keyBuildAttributes = new List<ConfigurationAttribute>();
                infoBuildAttributes = new List<ConfigurationAttribute>();
                metadataBuildAttributes = new List<ConfigurationAttribute>();
                dimensionBuildAttributes = new List<ConfigurationAttribute>();
                baseBuildAttributes = new List<ConfigurationAttribute>();
                otherBuildAttributes = new List<ConfigurationAttribute>();
                preprocessingBuildAttributes = new List<ConfigurationAttribute>();
            }

            /// <summary>
            /// Registers one attribute in the lookup and the all list, then files it by namespace.
            /// Namespaces are compared ordinally, so their case must match exactly.
            /// </summary>
            public void AddAttribute(ConfigurationAttribute knowAttribute)
            {
                if (knowAttribute == null)
                    throw new ArgumentNullException(nameof(knowAttribute));

                ConfigurationAttributeName attributeName = new ConfigurationAttributeName(knowAttribute.Namespace, knowAttribute.LocalName);
                // Dictionary.Add throws ArgumentException for a repeated namespace and local-name
                // pair; this runs before any list is touched, so a rejected attribute leaves the
                // builder unchanged.
                buildAttributes.Add(attributeName, knowAttribute);
                allBuildAttributes.Add(knowAttribute);

                string attributeNamespace = knowAttribute.Namespace;
                string attributeLocalName = knowAttribute.LocalName;
                string attributeValue = knowAttribute.Value;
                // The branches are tested in this order, and an attribute lands only in the first
                // group that matches. Information attributes never reach the key list, so they
                // never affect KeyHashCode.
                if (string.Equals(ConfigurationNamespace.Information, attributeNamespace, StringComparison.Ordinal))
                {
                    infoBuildAttributes.Add(knowAttribute);
                }
                else if (string.IsNullOrEmpty(attributeNamespace))
                {
                    // A later matching attribute can replace Name only if the earlier value was
                    // null; otherwise it still goes into the lists but Name keeps the first value.
                    if (nameAttribute == null && string.Equals("name", attributeLocalName, StringComparison.Ordinal))
                    {
                        nameAttribute = attributeValue;
                    }
                    baseBuildAttributes.Add(knowAttribute);
                    keyBuildAttributes.Add(knowAttribute);
                }
                else if (string.Equals(ConfigurationNamespace.Metadata, attributeNamespace, StringComparison.Ordinal))
                {
                    metadataBuildAttributes.Add(knowAttribute);
                    keyBuildAttributes.Add(knowAttribute);
                }
                else if (string.Equals(ConfigurationNamespace.Dimension, attributeNamespace, StringComparison.Ordinal))
                {
                    dimensionBuildAttributes.Add(knowAttribute);
                    keyBuildAttributes.Add(knowAttribute);
                }
                else if (string.Equals(ConfigurationNamespace.Preprocessing, attributeNamespace, StringComparison.Ordinal))
                {
                    // Preprocessing attributes also count as other attributes, but unlike metadata
                    // and dimension attributes they are not part of the key.
                    preprocessingBuildAttributes.Add(knowAttribute);
                    otherBuildAttributes.Add(knowAttribute);
                }
                else
                {
                    otherBuildAttributes.Add(knowAttribute);
                }
            }

            /// <summary>
            /// Snapshots the builder into a new instance and then clears the builder. With no
            /// attributes it returns the shared Empty without clearing, since nothing has been
            /// stored.
            /// </summary>
            public ConfigurationVariableAttributes Create()
            {
                if (allBuildAttributes.Count == 0)
                    return Empty;

                int hash = 1;
                // Sorting uses ConfigurationAttribute's default comparison, so all attributes must
                // be mutually comparable. Sorting the key list makes the hash independent of
                // insertion order, while the other group lists are left unsorted and keep
                // insertion order.
                allBuildAttributes.Sort();
                keyBuildAttributes.Sort();
                foreach (ConfigurationAttribute key in keyBuildAttributes)
                {
                    // The fold starts at 1 and mixes in each key's hash. For key hashes 5 then 7:
                    // 397 ^ 5 = 392, then 392 * 397 = 155624, and 155624 ^ 7 = 155631. Large
                    // products overflow, and in C#'s default unchecked context they wrap rather
                    // than throw.
                    hash = (hash * 397) ^ key.GetHashCode();
                }
                // สำเนา dictionary เพื่อผลิต ReadOnlyDictionary
                ReadOnlyDictionary<ConfigurationAttributeName, ConfigurationAttribute> attributes = new ReadOnlyDictionary<ConfigurationAttributeName, ConfigurationAttribute>(
                    new Dictionary<ConfigurationAttributeName, ConfigurationAttribute>(buildAttributes));
                // ✅ ใช้ IReadOnlyList แทน ReadOnlyCollection โดยตรง (ช่วย covariance ทำให้ C# ทำงานง่ายขึ้น)
                IReadOnlyList<ConfigurationAttribute> allAttributes = PrepareReadOnlyList(allBuildAttributes);
                // Each list is copied into a new array, and the dictionary above is copied too, so
                // the instance shares no storage with the builder collections that Clear empties
                // next.
                IReadOnlyList<ConfigurationAttribute> keyAttributes = PrepareReadOnlyList(keyBuildAttributes);
                IReadOnlyList<ConfigurationAttribute> infoAttributes = PrepareReadOnlyList(infoBuildAttributes);
                IReadOnlyList<ConfigurationAttribute> metadataAttributes = PrepareReadOnlyList(metadataBuildAttributes);
                IReadOnlyList<ConfigurationAttribute> dimensionAttributes = PrepareReadOnlyList(dimensionBuildAttributes);
                IReadOnlyList<ConfigurationAttribute> baseAttributes = PrepareReadOnlyList(baseBuildAttributes);
                IReadOnlyList<ConfigurationAttribute> otherAttributes = PrepareReadOnlyList(otherBuildAttributes);
                IReadOnlyList<ConfigurationAttribute> preprocessingAttributes = PrepareReadOnlyList(preprocessingBuildAttributes);
                // สร้างออบเจ็กต์ -> แล้ว Clear() ภายใน builder
                var result = new ConfigurationVariableAttributes(
                    nameAttribute,
                    hash,
                    attributes,
                    allAttributes,
                    keyAttributes,
                    baseAttributes,
                    metadataAttributes,
                    dimensionAttributes,
                    otherAttributes,
                    infoAttributes,
                    preprocessingAttributes);
                // Clear must run only after every list and the dictionary have been copied;
                // clearing earlier would hand the new instance empty data.
                Clear();
                return result;
            }

            /// <summary>
            /// Empties all build state, including Name, so the next attribute starts a fresh
            /// variable. Create calls it, and callers may also use it to drop a half-built set.
            /// </summary>
            public void Clear()
            {
                buildAttributes.Clear();
                allBuildAttributes.Clear();
                keyBuildAttributes.Clear();
                infoBuildAttributes.Clear();
                metadataBuildAttributes.Clear();
                dimensionBuildAttributes.Clear();
                baseBuildAttributes.Clear();
                otherBuildAttributes.Clear();
                preprocessingBuildAttributes.Clear();
                nameAttribute = null;
            }
            /// <summary>
            /// Returns the shared empty array for an empty list; otherwise it returns a read-only
            /// wrapper over a fresh array copy, so later changes to the source list do not show
            /// through.
            /// </summary>
            internal static IReadOnlyList<ConfigurationAttribute> PrepareReadOnlyList(List<ConfigurationAttribute> prepareAttributes)
            {
                // ✅ ถ้าลิสต์ว่าง ใช้ Array.Empty<T>() เพื่อประหยัดแรม
                if (prepareAttributes.Count == 0)
                    return Array.Empty<ConfigurationAttribute>();
                // ✅ สร้างอาร์เรย์ใหม่เพื่อให้โครง immutable แท้ โดยไม่ยึดอ้างอิงลิสต์เดิมที่ยัง Clear ได้
                return new ReadOnlyCollection<ConfigurationAttribute>(prepareAttributes.ToArray());
            }
        }
    }
}
