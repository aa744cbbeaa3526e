/*
 * A namespace-qualified attribute name used as a value key, with ordinal string equality and a
 * hash computed once in the constructor.
 */
using System;

namespace LanneTra.Configuration
{
    internal readonly struct ConfigurationAttributeName : IEquatable<ConfigurationAttributeName>
    {
        public readonly string NamespaceName;
        public readonly string LocalName;
        public readonly int Code;
        
        public ConfigurationAttributeName(string namespaceName, string localName)
        {
            // Null and empty namespaces are both stored as empty, so they name the same attribute
            // and hash alike.
            if (string.IsNullOrEmpty(namespaceName))
                namespaceName = string.Empty;

            NamespaceName = namespaceName;
            LocalName = localName ?? throw new ArgumentNullException(nameof(localName));
            // The namespace hash is multiplied by 397 twice before the local name's hash is XORed
            // in.
            Code = NamespaceName.GetHashCode() * 397;
            Code = Code * 397 ^ LocalName.GetHashCode();
        }

        public static bool Equals(ConfigurationAttributeName key1, ConfigurationAttributeName key2)
        {
            // Comparing the cached codes first lets names with different codes fail before any
            // string comparison runs.
            return key1.Code == key2.Code &&
                   string.Equals(key1.NamespaceName, key2.NamespaceName, StringComparison.Ordinal) &&
                   string.Equals(key1.LocalName, key2.LocalName, StringComparison.Ordinal);
        }

        public override int GetHashCode() => Code;

        public bool Equals(ConfigurationAttributeName other) => Equals(this, other);

        public override bool Equals(object? obj)
        {
            return obj is ConfigurationAttributeName name &&
                   Equals(name);
        }
    }
}
