/*
 * Holds one extension reference as three read-only strings (type, name, version) and gives such
 * references an ordinal sort order: by name first, then type, then version.
 */
using System;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class ExtensionSettings : IComparable<ExtensionSettings>
    {
        private readonly string type;
        private readonly string name;
        private readonly string version;

        public ExtensionSettings(string name, string version)
        {
            // With no type given, the type is an empty string, so this entry sorts before an entry
            // with the same name and any non-empty type.
            type = string.Empty;
            this.name = name;
            this.version = version;
        }

        public ExtensionSettings(string type, string name, string version)
        {
            this.type = type;
            this.name = name;
            this.version = version;
        }

        public string Type => type;

        public string Name => name;

        public string Version => version;

        public int CompareTo(ExtensionSettings other)
        {
            // Any instance sorts after null.
            if (other == null) return 1;
            // Fields may be null when built from XML without those attributes. string.Compare puts
            // null before every non-null string, so such entries sort first at their level.
            int stringComparison = string.Compare(name, other.name, StringComparison.Ordinal);
            if (stringComparison != 0) return stringComparison;

            stringComparison = string.Compare(type, other.type, StringComparison.Ordinal);
            if (stringComparison != 0) return stringComparison;

            stringComparison = string.Compare(version, other.version, StringComparison.Ordinal);
            return stringComparison;

        }
    }
}
