/*
 * ExtensionKey identifies an extension by type, name and semantic version. It offers a strict
 * equality comparer for collections and a looser IsMatch in which null or undefined parts act as
 * wildcards. ExtensionReadPathInventory reads a stored extension inventory document, taking the
 * root settings from the extension element and a timestamp from a root attribute.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using LanneTra.Configuration.Log;

namespace LanneTra.Configuration.Inventory
{
    [DebuggerDisplay("{Type}|{Name}|{Version}")]
    internal sealed class ExtensionKey
    {
        public ExtensionKey(string type, string name, SemanticVersion version)
        {
            Type = type;
            Name = name;
            Version = version;
        }

        public string Type { get; }

        public string Name { get; }

        public SemanticVersion Version { get; }

        private sealed class TypeNameVersionEqualityComparer : IEqualityComparer<ExtensionKey>
        {
            public bool Equals(ExtensionKey x, ExtensionKey y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (ReferenceEquals(x, null)) return false;
                if (ReferenceEquals(y, null)) return false;
                if (x.GetType() != y.GetType()) return false;
                // Keys are equal only when both have the exact same runtime type and the same
                // type, name and full version, patch included.
                return x.Type == y.Type && x.Name == y.Name && x.Version.Equals(y.Version);
            }

            public int GetHashCode(ExtensionKey obj)
            {
                unchecked
                {
                    // Combines the three hashes with the 397 multiplier inside unchecked, so
                    // overflow wraps around; a null string contributes 0.
                    var hashCode = (obj.Type != null ? obj.Type.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ (obj.Name != null ? obj.Name.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ obj.Version.GetHashCode();
                    return hashCode;
                }
            }
        }

        public static IEqualityComparer<ExtensionKey> EqualityComparer { get; } = new TypeNameVersionEqualityComparer();

        /// <summary>
        /// A null Type or Name matches anything, and an undefined Version matches any version.
        /// Otherwise only major and minor must agree, so a key of 2.3.0 matches 2.3.9 but not
        /// 2.4.0.
        /// </summary>
        public bool IsMatch(string type, string name, SemanticVersion version)
        {
            // ReSharper disable once MergeConditionalExpression
            return (Type == null || Type == type) &&
                   (Name == null || Name == name) &&
                   (Version.Equals(SemanticVersion.Undefined) || (Version.Major == version.Major && Version.Minor == version.Minor));
        }
    }

    internal sealed class ExtensionReadPathInventory : ReadPathInventory
    {
        public ExtensionReadPathInventory(string filePath, XDocument inventoryDocument, ISharedConfigLogContext parentLogContext) : base(filePath, inventoryDocument, parentLogContext)
        {
        }

        protected override void ReadSettings()
        {
            // A missing element or a failed read leaves RootSettingsBase untouched.
            var rootSettings = InventoryDocument.Root.XPathSelectElement("./extension");
            if (rootSettings == null) return;
            var reader = new SettingsReaderUtility2(FilePath, rootSettings, SettingKind.Extension, new AlertAggregator(), Log);
            if (!reader.TryRead(false)) return;
            RootSettingsBase = reader.Setting;
        }

        public DateTime Timestamp
        {
            get
            {
                // The attribute holds a long in DateTime.ToBinary form. A missing attribute makes
                // First throw, and a non-numeric value makes long.Parse throw FormatException.
                var attribute = RootAttributes.First(x => x.Name.Equals("timestamp")).Value;
                return DateTime.FromBinary(long.Parse(attribute));
            }
        }
    }
}
