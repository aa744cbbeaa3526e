/*
 * Writes a diagnostic XML report of configuration versions to a caller-supplied stream.
 * WriteDiagnostic opens a root element with inventory, format and path attributes, declares every
 * known namespace prefix on it, then writes the actual configuration followed by the history
 * configurations. Each configuration element holds its store-item attributes, a "variables"
 * element built by walking every area with Filter.Any, and an "extensions" element listing the
 * last registered extensions. The single XmlWriter is shared by all methods, so elements must be
 * written in this nested order, and Dispose releases it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace LanneTra.Configuration
{
    internal sealed class DiagnosticWriter : IDisposable
    {
        /// <summary>
        /// Created once in the constructor over the caller's stream and used by every write method;
        /// Dispose disposes it.
        /// </summary>
        private XmlWriter writer;
        private static readonly string SupportedFormat = "1.0.0";
        private static readonly string AlgorithmsVersion = "1.0.1";

        /// <summary>
        /// Indent is set so the report is written as indented, line-broken XML.
        /// </summary>
        public DiagnosticWriter(Stream stream)
        {
            var settings = new XmlWriterSettings();
            settings.Indent = true;
            writer = XmlWriter.Create(stream, settings);
        }

        public void WriteDiagnostic(IEnumerable<ConfigurationVersionInfo> historyInfos, ConfigurationVersionInfo actualInfo, ApplicationContext applicationContext)
        {
            writer.WriteStartElement("diagnostic");
            writer.WriteAttributeString("inventoryHash", applicationContext.InventoryContext.InventoryHash);
            writer.WriteAttributeString("zit", actualInfo.Zit.ToString());
            writer.WriteAttributeString("format", SupportedFormat);
            // The algorithms version is parsed from the constant and written back as text; the
            // TryParse result is not checked.
            SemanticVersion.TryParse(AlgorithmsVersion, out var algorithmsVersion);
            writer.WriteAttributeString("algorithmsVersion", algorithmsVersion.ToString());
            writer.WriteAttributeString("base-path", applicationContext.StorageDirectoryInfo.FullName);
            // Namespace declarations must be written while the root start tag is still open,
            // before any child element, so that the prefixed attributes on nested var elements
            // resolve to these root-level declarations.
            WriteNamespaces();
            WriteConfiguration(actualInfo, ConfigurationUsageStatus.Actual);

            // The actual configuration is always first; a history entry that compares equal to
            // actualInfo with == is skipped so it is not written twice.
            foreach (var historyInfo in historyInfos)
            {
                if (historyInfo == actualInfo)
                    continue;

                WriteConfiguration(historyInfo, ConfigurationUsageStatus.History);
            }

            writer.WriteEndElement();
            // Flushing pushes the buffered XML into the stream once the document is complete; the
            // writer itself stays open until Dispose.
            writer.Flush();
        }

        private void WriteConfiguration(ConfigurationVersionInfo info, ConfigurationUsageStatus usageStatus)
        {
            writer.WriteStartElement("configuration");
            writer.WriteAttributeString("usageStatus", usageStatus.ToString());
            writer.WriteAttributeString("token", info.Version.ToString());
            writer.WriteAttributeString("id", info.StoreItem.Key);
            writer.WriteAttributeString("source", info.StoreItem.Source);
            writer.WriteAttributeString("zit", info.Zit.ToString());

            // Each version component is copied into a long array so string.Join gives a comma
            // list, e.g. components 1, 0 and 5 become "1,0,5".
            var version = info.Version;
            var array = new long[version.Count];
            for (int i = 0; i < version.Count; i++)
                array[i] = version[i];
            writer.WriteAttributeString("zv", string.Join(",", array));

            writer.WriteAttributeString("type", info.SourceType.ToString());
            writer.WriteAttributeString("status", info.StoreItem.Status);
            writer.WriteAttributeString("time", info.StoreItem.CreateTime.ToString());
            writer.WriteAttributeString("timestamp", info.StoreItem.Timestamp.ToString());
            writer.WriteAttributeString("c.version", info.StoreItem.Version.ToString());
            writer.WriteAttributeString("path", info.StoreItem.PreparedVarsXmlFileInfoDirectoryName);
            writer.WriteAttributeString("directory", info.StoreItem.PrepareDirectory);
            writer.WriteAttributeString("templateDirectory", info.StoreItem.TemplateDirectory);

            // Variables are written before extensions, so each configuration element holds
            // "variables" and then "extensions" in that order.
            WriteVariables(info.StoreItem.Data);
            WriteExtensions(info.StoreItem.Data);

            writer.WriteEndElement();
        }

        private void WriteVariables(ConfigurationData configurationData)
        {
            writer.WriteStartElement("variables");
            // An area for which TryGetAreaConfiguration fails is skipped; the "variables" element
            // is still written, empty if no area yields variables.
            var lst = configurationData.GetAreas();
            foreach (var area in lst)
            {
                if (configurationData.TryGetAreaConfiguration(area, out var areaConfiguration))
                {
                    var variables = areaConfiguration.SelectVariables(Filter.Any);
                    foreach (var variable in variables)
                    {
                        WriteVariable(variable);
                    }
                }
            }

            writer.WriteEndElement();
        }

        private void WriteVariable(IConfigurationVariable<string> configurationVariable)
        {
            writer.WriteStartElement("var");
            // All attribute groups are written before the value, because writing text content
            // closes the start tag and no further attributes could be added.
            WriteAttributesCollection(configurationVariable.Attributes);

            WriteBlockAttributes(configurationVariable.Block);
            WriteExtensionAttributes(configurationVariable.Extension);
            writer.WriteAttributeString(ConfigurationNamespace.InformationShort, "from", null, configurationVariable.FromFileSourceName);
            WriteAttributesCollection(configurationVariable.Metadatas);
            WriteAttributesCollection(configurationVariable.Dimensions);

            WriteValueIfHas(configurationVariable);
            writer.WriteEndElement();
        }

        /// <summary>
        /// A null block writes nothing; otherwise its name and version go under the block prefix as
        /// "n" and "v".
        /// </summary>
        private void WriteBlockAttributes(BlockScope block)
        {
            if (block is null)
                return;

            writer.WriteAttributeString(ConfigurationNamespace.BlockShort, "n", null, block.Name);
            writer.WriteAttributeString(ConfigurationNamespace.BlockShort, "v", null, block.Version);
        }

        /// <summary>
        /// A null extension writes nothing; otherwise name, type and version go under the extension
        /// prefix as "n", "t" and "v".
        /// </summary>
        private void WriteExtensionAttributes(ExtensionScope extension)
        {
            if (extension is null)
                return;

            writer.WriteAttributeString(ConfigurationNamespace.ExtensionShort, "n", null, extension.Name);
            writer.WriteAttributeString(ConfigurationNamespace.ExtensionShort, "t", null, extension.Type);
            writer.WriteAttributeString(ConfigurationNamespace.ExtensionShort, "v", null, extension.Version);
        }

        private void WriteAttributesCollection(IReadOnlyList<IConfigurationAttribute> attributes)
        {
            // A null collection writes no attributes and is not an error.
            if (attributes is null)
                return;
            foreach (var attribute in attributes)
            {
                // Known namespace URIs are replaced by their registered short prefix, and unknown
                // ones are written as the namespace URI so that the writer chooses a prefix.
                if (!ConfigurationNamespace.NamespacesAndShorts.ContainsKey(attribute.Namespace))
                {
                    writer.WriteAttributeString(null, attribute.LocalName, attribute.Namespace, attribute.Value);
                    continue;
                }
                // Here the namespace is known, so this returns its short prefix, which the writer
                // matches to the xmlns declaration on the root.
                var ns = GetNamespace(attribute.Namespace);
                writer.WriteAttributeString(ns, attribute.LocalName, null, attribute.Value);
            }
        }

        private void WriteExtensions(ConfigurationData configurationData)
        {
            writer.WriteStartElement("extensions");

            // The "extensions" element is always written; it stays empty when ExtendedStore is
            // null.
            if (configurationData.ExtendedStore != null)
                foreach (var regExtensionData in configurationData.ExtendedStore.LastExtensions)
                {
                    WriteExtension(regExtensionData);
                }

            writer.WriteEndElement();
        }

        private void WriteExtension(RegisterExtensionData regExtensionData)
        {
            writer.WriteStartElement("ext");
            writer.WriteAttributeString("name", regExtensionData.ExtensionScope.Name);
            writer.WriteAttributeString("type", regExtensionData.ExtensionScope.Type);
            writer.WriteAttributeString("version", regExtensionData.ExtensionScope.Version);
            writer.WriteAttributeString("status", regExtensionData.ExtensionStatus);
            writer.WriteAttributeString("id", regExtensionData.Id);
            writer.WriteAttributeString("source", regExtensionData.ExtensionSource);
            writer.WriteAttributeString("itemType", regExtensionData.ItemType);
            writer.WriteAttributeString("timestamp", regExtensionData.InventoryTimestamp.ToString());
            writer.WriteAttributeString("c.version", regExtensionData.CVersion);
            // Only the directory's own name is written, not its full path.
            writer.WriteAttributeString("directory", regExtensionData.ExtensionDirectoryInfo.Name);
            writer.WriteEndElement();
        }

        private void WriteValueIfHas(IConfigurationVariable<string> configurationVariable)
        {
            // Text is written only when HasValue is true, so a variable without a value yields a
            // "var" element with attributes and no content.
            var cv = configurationVariable.GetValue();
            if (cv.HasValue)
                writer.WriteString(cv.Value);
        }

        private void WriteNamespaces()
        {
            foreach (var ns in ConfigurationNamespace.NamespacesAndShorts)
            {
                // NamespacesAndShorts maps a namespace URI (key) to its short prefix (value), so
                // each entry becomes an xmlns:prefix="uri" declaration.
                writer.WriteAttributeString("xmlns", ns.Value, null, ns.Key);
            }
        }

        /// <summary>
        /// Returns the registered short prefix for a known namespace URI; an unknown URI comes back
        /// unchanged.
        /// </summary>
        private string GetNamespace(string ns)
        {
            if (ConfigurationNamespace.NamespacesAndShorts.ContainsKey(ns))
                return ConfigurationNamespace.NamespacesAndShorts[ns];
            return ns;
        }

        public void Dispose()
        {
            writer.Dispose();
        }
    }
}
