/*
 * Describes one registered extension: its identity, directory, inventory file and timestamp,
 * status, scope and source, with optional alerts, variable and file definitions, item type and
 * `CVersion`. The path of a `vital.info` file is derived from the inventory file's directory. Two
 * mutable timestamps record the last use and the last vital confirmation, both taken from
 * `ConfigurationContext.Global`. Instances are ordered by source, id, inventory timestamp and
 * status, and the relational operators reuse that ordering.
 */
namespace LanneTra.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;

    internal sealed class RegisterExtensionData : IComparable<RegisterExtensionData>, IComparable
    {
        private readonly string id;
        private readonly DirectoryInfo extensionDirectoryInfo;
        private readonly FileInfo extensionInventoryFile;
        private readonly long inventoryTimestamp;
        private readonly string extensionStatus;
        private readonly ExtensionScope extensionScope;
        private readonly string extensionSource;
        private readonly List<ConfigurationAlert> alerts;
        private readonly List<ConfigurationVariableDefinition> variables;
        private readonly List<ConfigurationFileDefinition> files;
        private readonly string itemType;
        private readonly string cVersion;

        /// <summary>
        /// Full path of `vital.info` in the same directory as the inventory file, computed once in
        /// the constructor.
        /// </summary>
        private readonly string vitalFilePath;

        /// <summary>
        /// Stays 0 until `MarkUsage` is called; these are the only mutable fields.
        /// </summary>
        private long lastUsageTime;
        private long lastVitalTime;

        public RegisterExtensionData(string id, DirectoryInfo extensionDirectoryInfo, FileInfo extensionInventoryFile,
            long inventoryTimestamp, string extensionStatus, ExtensionScope extensionScope, string extensionSource,
            List<ConfigurationAlert> alerts, List<ConfigurationVariableDefinition> variables,
            List<ConfigurationFileDefinition> files, string itemType, string cVersion)
        {
            this.id = id;
            // Only the directory, the inventory file and the scope are required; the remaining
            // string arguments are stored as given, even when null.
            this.extensionDirectoryInfo = extensionDirectoryInfo ?? throw new ArgumentNullException(nameof(extensionDirectoryInfo));
            this.extensionInventoryFile = extensionInventoryFile ?? throw new ArgumentNullException(nameof(extensionInventoryFile));
            this.inventoryTimestamp = inventoryTimestamp;
            this.extensionStatus = extensionStatus;
            this.extensionScope = extensionScope ?? throw new ArgumentNullException(nameof(extensionScope));
            this.extensionSource = extensionSource;
            this.alerts = alerts;
            this.variables = variables;
            this.files = files;
            this.itemType = itemType;
            this.cVersion = cVersion;

            Debug.Assert(extensionInventoryFile.DirectoryName != null, "extensionInventoryFile.DirectoryName != null");
            // `Path.Combine` with directory "C:\ext\a" gives "C:\ext\a\vital.info".
            this.vitalFilePath = Path.Combine(extensionInventoryFile.DirectoryName, "vital.info");
        }

        /// <summary>
        /// This shorter constructor leaves alerts, variables, files, `ItemType` and `CVersion`
        /// null, so callers of those properties must allow for null.
        /// </summary>
        public RegisterExtensionData(string id, DirectoryInfo extensionDirectoryInfo, FileInfo extensionInventoryFile,
            long inventoryTimestamp, string extensionStatus, ExtensionScope extensionScope, string extensionSource)
        {
            this.id = id;
            this.extensionDirectoryInfo = extensionDirectoryInfo ?? throw new ArgumentNullException(nameof(extensionDirectoryInfo));
            this.extensionInventoryFile = extensionInventoryFile ?? throw new ArgumentNullException(nameof(extensionInventoryFile));
            this.inventoryTimestamp = inventoryTimestamp;
            this.extensionStatus = extensionStatus;
            this.extensionScope = extensionScope ?? throw new ArgumentNullException(nameof(extensionScope));
            this.extensionSource = extensionSource;

            Debug.Assert(extensionInventoryFile.DirectoryName != null, "extensionInventoryFile.DirectoryName != null");
            this.vitalFilePath = Path.Combine(extensionInventoryFile.DirectoryName, "vital.info");
        }

        public static bool operator <(RegisterExtensionData left, RegisterExtensionData right)
        {
            // `Comparer<T>.Default` handles null operands, ordering null before any instance,
            // before it delegates to `CompareTo`.
            return Comparer<RegisterExtensionData>.Default.Compare(left, right) < 0;
        }

        public static bool operator >(RegisterExtensionData left, RegisterExtensionData right)
        {
            return Comparer<RegisterExtensionData>.Default.Compare(left, right) > 0;
        }

        public static bool operator <=(RegisterExtensionData left, RegisterExtensionData right)
        {
            return Comparer<RegisterExtensionData>.Default.Compare(left, right) <= 0;
        }

        public static bool operator >=(RegisterExtensionData left, RegisterExtensionData right)
        {
            return Comparer<RegisterExtensionData>.Default.Compare(left, right) >= 0;
        }

        public string Id => this.id;

        public DirectoryInfo ExtensionDirectoryInfo => this.extensionDirectoryInfo;

        public FileInfo ExtensionInventoryFile => this.extensionInventoryFile;

        public long InventoryTimestamp => this.inventoryTimestamp;

        public string ExtensionStatus => this.extensionStatus;

        public string ItemType => this.itemType;

        public string CVersion => this.cVersion;

        public ExtensionScope ExtensionScope => this.extensionScope;

        public string ExtensionSource => this.extensionSource;

        public List<ConfigurationAlert> Alerts => this.alerts;

        public List<ConfigurationVariableDefinition> Variables => this.variables;

        public List<ConfigurationFileDefinition> Files => this.files;

        public string VitalFilePath => this.vitalFilePath;

        public long LastUsageTime => this.lastUsageTime;

        public long LastVitalTime => this.lastVitalTime;

        /// <summary>
        /// Stamps the current time from the global configuration context; it does not affect
        /// ordering or the vital timestamp.
        /// </summary>
        public void MarkUsage()
        {
            this.lastUsageTime = ConfigurationContext.Global.GetCurrentTime();
        }

        public void MarkVitalConfirmed()
        {
            this.lastVitalTime = ConfigurationContext.Global.GetCurrentTime();
        }

        /// <summary>
        /// Fields are compared in priority order, and each later field only breaks ties in the
        /// earlier ones. For example, source "a" sorts before "b" whatever the ids are. With equal
        /// source and id, timestamp 100 sorts before 200. Status decides only when all three of the
        /// others match. String comparisons are ordinal, and a null string sorts before any
        /// non-null one.
        /// </summary>
        public int CompareTo(RegisterExtensionData other)
        {
            if (ReferenceEquals(this, other)) return 0;
            if (other is null) return 1;
            int extensionSourceComparison = string.Compare(this.extensionSource, other.extensionSource, StringComparison.Ordinal);
            if (extensionSourceComparison != 0) return extensionSourceComparison;
            int idComparison = string.Compare(this.id, other.id, StringComparison.Ordinal);
            if (idComparison != 0) return idComparison;
            int inventoryTimestampComparison = this.inventoryTimestamp.CompareTo(other.inventoryTimestamp);
            if (inventoryTimestampComparison != 0) return inventoryTimestampComparison;
            return string.Compare(this.extensionStatus, other.extensionStatus, StringComparison.Ordinal);
        }

        /// <summary>
        /// A null object sorts before this instance, and an object of any other type throws
        /// `ArgumentException` instead of returning a comparison result.
        /// </summary>
        public int CompareTo(object? obj)
        {
            if (obj is null) return 1;
            if (ReferenceEquals(this, obj)) return 0;
            return obj is RegisterExtensionData other
                ? this.CompareTo(other)
                : throw new ArgumentException($"Object must be of type {nameof(RegisterExtensionData)}");
        }
    }
}
