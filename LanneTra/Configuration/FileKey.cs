/*
 * Identifies a configuration file by its area plus the key attributes of its
 * ConfigurationFileAttributes, and gives it value equality so it can act as a dictionary or set
 * key. The hash code and the ordered key-attribute list are captured from the attributes object at
 * construction. Equality checks hash, attribute count and area first. It then compares each
 * attribute pair by code, and by local name, namespace and value using ordinal comparison. Name,
 * scopes and attribute lists are read straight through to the attributes object and the area.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LanneTra.Configuration
{
    [DebuggerDisplay("{allAttributes.Name}::{code}")]
    internal sealed class FileKey : IEquatable<FileKey>, IConfigurationFileKey
    {
        private readonly ConfigurationArea area;
        private readonly ConfigurationFileAttributes allAttributes;
        private readonly IReadOnlyList<ConfigurationAttribute> items;
        /// <summary>
        /// Cached from KeyHashCode so Equals can reject keys with different codes by one integer
        /// comparison before walking the attribute lists.
        /// </summary>
        private readonly int code;
        internal FileKey(
            ConfigurationArea area,
            ConfigurationFileAttributes allAttributes)
        {
            this.area = area;
            this.allAttributes = allAttributes ?? throw new ArgumentNullException(nameof(allAttributes));
            this.code = allAttributes.KeyHashCode;
            this.items = allAttributes.KeyAttributes;
        }
        private static bool Equals(FileKey objA, FileKey objB)
        {
            if (ReferenceEquals(objA, objB)) return true;
            if (objA is null || objB is null) return false;
            // Attributes are matched by position, so two keys holding the same attributes in a
            // different order compare unequal.
            if (objA.code == objB.code && objA.items.Count == objB.items.Count && ConfigurationArea.Equals(objA.area, objB.area))
            {
                for (int i = 0; i < objA.items.Count; i++)
                {
                    var itemA = objA.items[i];
                    var itemB = objB.items[i];
                    // Overload resolution picks the static ConfigurationAttribute overload below,
                    // not the FileKey one or object.Equals.
                    if (!Equals(itemA, itemB)) return false;
                }
                return true;
            }
            return false;
        }
        public static bool operator ==(FileKey left, FileKey right)
        {
            return FileKey.Equals(left, right);
        }
        public static bool operator !=(FileKey left, FileKey right)
        {
            return !(FileKey.Equals(left, right));
        }
        public string Name => allAttributes.Name;
        public ApplicationScope Application => area.Application;
        public ExtensionScope Extension => area.Extension;
        public BlockScope Block => area.Block;
        public IReadOnlyList<IConfigurationAttribute> Attributes => allAttributes.BaseAttributes;
        public IReadOnlyList<IConfigurationAttribute> Metadatas => allAttributes.MetadataAttributes;
        public IReadOnlyList<IConfigurationAttribute> Dimensions => allAttributes.DimensionAttributes;
        public bool ContainsAttribute(string namespaceName, string localName)
        {
            return allAttributes.ContainsAttribute(namespaceName, localName);
        }
        public bool ContainsAttribute(string namespaceName, string localName, string value, StringComparison comparison)
        {
            return allAttributes.ContainsAttribute(namespaceName, localName, value, comparison);
        }
        public bool Equals(FileKey other)
        {
            return FileKey.Equals(this, other);
        }
        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || (obj is FileKey other && FileKey.Equals(this, other));
        }
        public override int GetHashCode()
        {
            // Returns the same value cached in code, so any two keys that Equals accepts share a
            // hash code.
            return allAttributes.KeyHashCode;
        }
        /// <summary>
        /// Two null attributes are equal and a single null is not. Otherwise all four data fields
        /// must match exactly, and the strings are compared ordinally, so case matters.
        /// </summary>
        internal static bool Equals(ConfigurationAttribute itemA, ConfigurationAttribute itemB)
        {
            var itemACheck = itemA is null;
            var itemBCheck = itemB is null;
            if (itemACheck && itemBCheck) return true;
            if (itemACheck || itemBCheck) return false;
            var itemAData = itemA.Data;
            var itemBData = itemB.Data;
            return itemAData.Code == itemBData.Code &&
                string.Equals(itemAData.LocalName, itemBData.LocalName, StringComparison.Ordinal) &&
                string.Equals(itemAData.NamespaceName, itemBData.NamespaceName, StringComparison.Ordinal) &&
                string.Equals(itemAData.Value, itemBData.Value, StringComparison.Ordinal);
        }
    }
}
