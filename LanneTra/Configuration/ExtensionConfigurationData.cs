/*
 * Holds the data read for one extension: its id, directory, inventory file and timestamp, status
 * text, scope, source, and lists of alerts, variables and files. These are read-only fields set
 * once by the constructor. Only the directory, inventory file and scope are checked for null. The
 * other values, including the three lists, are stored as given, so they may be null. The lists are
 * shared with the caller, and readonly keeps only the field reference fixed, not their contents.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LanneTra.Configuration
{
    internal sealed class ExtensionConfigurationData
    {
        public readonly string Id;
        public readonly DirectoryInfo ExtensionDirectoryInfo;
        public readonly FileInfo ExtensionInventoryFile;
        public readonly long InventoryTimestamp;
        public readonly string ExtensionStatus;
        public readonly ExtensionScope ExtensionScope;
        public readonly string ExtensionSource;
        public readonly List<ConfigurationAlert> Alerts;
        public readonly List<ConfigurationVariableDefinition> Variables;
        public readonly List<ConfigurationFileDefinition> Files;
        public ExtensionConfigurationData(
            string id,
            DirectoryInfo extensionDirectoryInfo,
            FileInfo extensionInventoryFile,
            long inventoryTimestamp,
            string extensionStatus,
            ExtensionScope extensionScope,
            string extensionSource,
            List<ConfigurationAlert> alerts,
            List<ConfigurationVariableDefinition> variables,
            List<ConfigurationFileDefinition> files)
        {
            this.Id = id;
            // A null directory, inventory file or scope throws ArgumentNullException, so no
            // instance exists without these three.
            this.ExtensionDirectoryInfo = extensionDirectoryInfo ?? throw new ArgumentNullException(nameof(extensionDirectoryInfo));
            this.ExtensionInventoryFile = extensionInventoryFile ?? throw new ArgumentNullException(nameof(extensionInventoryFile));
            this.InventoryTimestamp = inventoryTimestamp;
            this.ExtensionStatus = extensionStatus;
            this.ExtensionScope = extensionScope ?? throw new ArgumentNullException(nameof(extensionScope));
            this.ExtensionSource = extensionSource;
            this.Alerts = alerts;
            this.Variables = variables;
            this.Files = files;
        }
    }
}
