/*
 * Holds a mutable set of item attributes, each identified by a namespace and a local name. Every
 * attribute is stored twice: once in a flat map keyed by its full name, compared ordinally, and
 * once in a per-namespace container keyed by local name, compared without regard to case. `Add`
 * interns the name and value through the shared `InternalNameTable` and fills both maps. Lookups
 * by namespace and local name go through the containers, and lookups by full name go through the
 * flat map. A null or empty namespace always means the default container, which the constructor
 * creates.
 */
namespace LanneTra.Configuration
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;

    internal sealed class ReadWriteItemAttributes : IItemAttributes
    {
        private readonly InternalNameTable nameTable;

        /// <summary>
        /// Namespace string to container, compared ordinally; it always holds the default
        /// namespace.
        /// </summary>
        private readonly Dictionary<string, NamespaceContainer> namespaces;
        /// <summary>
        /// Full attribute name to stored attribute; its size is what `Count` reports.
        /// </summary>
        private readonly Dictionary<string, InternalNameTable.StoredAttribute> items;

        private readonly NamespaceContainer defaultNamespace;

        public ReadWriteItemAttributes(InternalNameTable nameTable)
        {
            this.nameTable = nameTable ?? throw new ArgumentNullException(nameof(nameTable));
            this.items = new Dictionary<string, InternalNameTable.StoredAttribute>(StringComparer.Ordinal);
            this.namespaces = new Dictionary<string, NamespaceContainer>(StringComparer.Ordinal);
            // The default container is registered under the string the name table returns for the
            // empty namespace, so `Add` with an empty namespace finds this same container.
            this.defaultNamespace =
                new NamespaceContainer(InternalNameTable.AttributeName.GetNamespaceName(nameTable, string.Empty));
            this.namespaces.Add(this.defaultNamespace.NamespaceName, this.defaultNamespace);
        }

        /// <summary>
        /// Equality is decided only by the namespace containers: each namespace in the first set
        /// must exist in the second with an equal container, and the second set must have no extra
        /// namespaces. Because both sets always contain the default namespace, two fresh instances
        /// compare equal.
        /// </summary>
        public static bool Equals(ReadWriteItemAttributes attributes1, ReadWriteItemAttributes attributes2)
        {
            if (ReferenceEquals(attributes1, attributes2)) return true;
            if (attributes1 == null || attributes2 == null) return false;

            foreach (KeyValuePair<string, NamespaceContainer> pair in attributes1.namespaces)
            {
                string namespaceName = pair.Key;

                if (!attributes2.namespaces.TryGetValue(namespaceName, out NamespaceContainer namespaceContainer))
                    return false;

                NamespaceContainer namespaceContainerN = pair.Value;
                if (!NamespaceContainer.Equals(namespaceContainerN, namespaceContainer)) return false;
            }

            // The first loop proves that the first set's namespaces are a subset of the second's;
            // this loop rules out namespaces present only in the second.
            foreach (KeyValuePair<string, NamespaceContainer> pair in attributes2.namespaces)
            {
                if (!attributes1.namespaces.ContainsKey(pair.Key)) return false;
            }

            return true;
        }

        public int Count => this.items.Count;

        InternalNameTable.StoredAttribute IItemAttributes.Add(string namespaceName, string localName, string value)
        {
            // A null namespace is treated as empty so that it resolves to the default container.
            if (string.IsNullOrEmpty(namespaceName))
                namespaceName = string.Empty;

            InternalNameTable.AttributeName attributeName =
                InternalNameTable.AttributeName.CreateInstance(this.nameTable, namespaceName, localName);
            InternalNameTable.KnownName knownNamespaceNameName = attributeName.KnownNamespaceName;

            // A container is keyed by the interned namespace string, and one is created the first
            // time an attribute arrives in a new namespace.
            if (!this.namespaces.TryGetValue(knownNamespaceNameName.StringValue, out NamespaceContainer namespaceContainer))
            {
                this.namespaces.Add(knownNamespaceNameName.StringValue,
                    namespaceContainer = new NamespaceContainer(knownNamespaceNameName));
            }

            InternalNameTable.KnownValue knownValue = InternalNameTable.KnownValue.Register(this.nameTable, value);

            InternalNameTable.StoredAttribute attribute =
                InternalNameTable.StoredAttribute.RegisterInstance(this.nameTable, attributeName, knownValue);

            namespaceContainer.Add(attribute);
            // A duplicate full name trips the assert only in debug builds; in other builds the
            // indexer overwrites the earlier entry. The container's `Add` overwrites in the same
            // way.
            Debug.Assert(!this.items.ContainsKey(attributeName.FullName), "Дублирование атрибута: " + attributeName.FullName);
            this.items[attributeName.FullName] = attribute;

            return attribute;
        }

        bool IItemAttributes.TryGetNameVersionAttribute(out string name, out string version)
        {
            return this.defaultNamespace.TryGetNameVersionAttribute(out name, out version);
        }

        bool IItemAttributes.TryGetNamespace(string namespaceName, out IItemNamespaceAttributes value)
        {
            // An empty namespace returns the default container directly, without a dictionary
            // lookup.
            if (string.IsNullOrEmpty(namespaceName))
            {
                value = this.defaultNamespace;
                return true;
            }

            if (this.namespaces.TryGetValue(namespaceName, out NamespaceContainer namespaceContainer))
            {
                value = namespaceContainer;
                return true;
            }
            else
            {
                value = null;
                return false;
            }
        }

        bool IItemAttributes.TryGet(string namespaceName, string localName, out string value)
        {
            if (string.IsNullOrEmpty(namespaceName))
            {
                return this.defaultNamespace.TryGet(localName, out value);
            }

            // A namespace that exists but lacks the local name falls through to the failure path,
            // as does a missing namespace.
            if (this.namespaces.TryGetValue(namespaceName, out NamespaceContainer namespaceContainer) &&
                namespaceContainer.TryGet(localName, out value))
                return true;

            value = null;
            return false;
        }

        /// <summary>
        /// Matches the full name exactly and case-sensitively, unlike local-name lookups inside a
        /// container, which ignore case.
        /// </summary>
        bool IItemAttributes.TryGetByFullName(string fullName, out string value)
        {
            if (this.items.TryGetValue(fullName, out InternalNameTable.StoredAttribute attribute))
            {
                value = attribute.AttributeValue.StringValue;
                return true;
            }
            else
            {
                value = null;
                return false;
            }
        }

        /// <summary>
        /// Returns null both when the namespace is unknown and when the local name is absent, so
        /// callers cannot tell these cases apart.
        /// </summary>
        string IItemAttributes.GetValueOrDefault(string namespaceName, string localName)
        {
            if (string.IsNullOrEmpty(namespaceName))
            {
                return this.defaultNamespace.GetValueOrDefault(localName);
            }

            return this.namespaces.TryGetValue(namespaceName, out NamespaceContainer namespaceContainer)
                ? namespaceContainer.GetValueOrDefault(localName)
                : null;
        }

        #region Nested types

        /// <summary>
        /// Attributes of one namespace, keyed by local name with case-insensitive comparison; when
        /// enumerated, it yields local-name and value pairs.
        /// </summary>
        private sealed class NamespaceContainer : IItemNamespaceAttributes, IReadOnlyCollection<KeyValuePair<string, string>>
        {
            private readonly InternalNameTable.KnownName name;
            private readonly Dictionary<string, InternalNameTable.StoredAttribute> items;

            public NamespaceContainer(InternalNameTable.KnownName name)
            {
                this.name = name;
                this.items = new Dictionary<string, InternalNameTable.StoredAttribute>(StringComparer.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Containers are equal when their interned names are equal, their counts match, and
            /// each local name, looked up without regard to case, maps to an equal stored
            /// attribute.
            /// </summary>
            public static bool Equals(NamespaceContainer c1, NamespaceContainer c2)
            {
                if (!c1.name.Equals(c2.name)) return false;
                if (c1.items.Count != c2.items.Count) return false;
                foreach (KeyValuePair<string, InternalNameTable.StoredAttribute> pair in c1.items)
                {
                    if (!c2.items.TryGetValue(pair.Key, out InternalNameTable.StoredAttribute value)) return false;
                    if (!pair.Value.Equals(value)) return false;
                }

                return true;
            }

            public string NamespaceName => this.name.StringValue;

            public int Count => this.items.Count;

            /// <summary>
            /// Succeeds only when a non-blank `name` attribute exists. For example, name "core"
            /// with no `version` gives ("core", "") and true. A missing name gives two nulls and
            /// false. A name of "  " returns false, but `nameValue` still holds "  ".
            /// </summary>
            public bool TryGetNameVersionAttribute(out string nameValue, out string version)
            {
                if (!this.items.TryGetValue("name", out InternalNameTable.StoredAttribute attributeName))
                {
                    nameValue = null;
                    version = null;
                    return false;
                }

                nameValue = attributeName.AttributeValue.StringValue;
                if (string.IsNullOrWhiteSpace(nameValue))
                {
                    version = null;
                    return false;
                }

                if (!this.items.TryGetValue("version", out InternalNameTable.StoredAttribute versionAttribute))
                {
                    version = string.Empty;
                    return true;
                }

                // A version attribute whose value is null is reported as an empty string, the same
                // as a missing one.
                version = versionAttribute.AttributeValue.StringValue ?? string.Empty;
                return true;
            }

            public bool TryGet(string localName, out string value)
            {
                if (!this.items.TryGetValue(localName, out InternalNameTable.StoredAttribute item))
                {
                    value = null;
                    return false;
                }

                value = item.AttributeValue.StringValue;
                return true;
            }

            public string GetValueOrDefault(string localName)
            {
                return !this.items.TryGetValue(localName, out InternalNameTable.StoredAttribute item) ? null : item.AttributeValue.StringValue;
            }

            public void Add(InternalNameTable.StoredAttribute attribute)
            {
                InternalNameTable.AttributeName attributeName = attribute.AttributeName;
                Debug.Assert(!this.items.ContainsKey(attributeName.LocalName),
                    "Дублирование атрибута: " + attributeName.LocalName);
                this.items[attributeName.LocalName] = attribute;
            }

            IEnumerator<KeyValuePair<string, string>> IEnumerable<KeyValuePair<string, string>>.GetEnumerator()
            {
                foreach (KeyValuePair<string, InternalNameTable.StoredAttribute> pair in this.items)
                {
                    yield return new KeyValuePair<string, string>(pair.Key, pair.Value.AttributeValue.StringValue);
                }
            }

            /// <summary>
            /// Yields the same pairs as the generic enumerator, boxed as objects.
            /// </summary>
            IEnumerator IEnumerable.GetEnumerator()
            {
                foreach (KeyValuePair<string, InternalNameTable.StoredAttribute> pair in this.items)
                {
                    yield return new KeyValuePair<string, string>(pair.Key, pair.Value.AttributeValue.StringValue);
                }
            }
        }

        #endregion
    }
}
