/*
 * Writes a list of prepared variables and a list of alert messages to an indented XML file. The
 * constructor only stores both lists, and WriteFile does all the work in one pass. It creates a
 * root "variables" element carrying a format version and declares a prefix for each attribute
 * namespace it needs. It then writes one "alert" element per alert, followed by one "var" element
 * per variable. Each "var" holds the variable's name, its source, its block and extension
 * identity, its other attributes and its defined value as text.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using LanneTra.Configuration.Inventory;
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration
{
    sealed class ConfigurationPreparedVarsXml
    {
        /// <summary>
        /// Written as the root's "format" attribute, so readers of the file can tell which layout
        /// they are parsing.
        /// </summary>
        static readonly string FormatVersion = "1.0.0";

        /// <summary>
        /// Pairs a variable value with the source label that WriteFile emits as the
        /// Information-namespace "from" attribute.
        /// </summary>
        internal sealed class Variable
        {
            public readonly string Source;
            public readonly IConfigurationVariableValue<string> Value;

            public Variable(string source, IConfigurationVariableValue<string> value)
            {
                Source = source;
                Value = value;
            }
        }


        readonly IReadOnlyList<Variable> variables;
        readonly AlertMessage[] alerts;


        /// <summary>
        /// Both arguments are kept by reference and must be non-null, since WriteFile enumerates
        /// both.
        /// </summary>
        public ConfigurationPreparedVarsXml(IReadOnlyList<Variable> variables, AlertMessage[] alerts)
        {
            this.variables = variables;
            this.alerts = alerts;
        }


        public void WriteFile(string filePath)
        {
            // FileMode.Create truncates an existing file, and FileShare.None keeps other handles
            // from opening it while it is written.
            using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                var writer = XmlWriter.Create(fs, new XmlWriterSettings() { Indent = true });
                writer.WriteStartElement("variables");
                writer.WriteAttributeString("format", FormatVersion);

                // Gathers each distinct attribute namespace across all variables, so that every
                // prefix used further down is declared once on the root.
                var vars = variables.SelectMany(x => x.Value.Attributes.Select(y => y.Namespace)).Distinct();
                var attrs = new TagAttributeNamespaceCollection();
                foreach (var varie in vars)
                {
                    // A blank namespace is the default one and needs no prefix declaration.
                    if (string.IsNullOrWhiteSpace(varie))
                        continue;
                    attrs.Add(varie);
                }
                // The four configuration namespaces are added even when no variable attribute uses
                // them, because "from", "n", "v" and "t" are written in them below.
                attrs.Add(ConfigurationNamespace.Information);
                attrs.Add(ConfigurationNamespace.Application);
                attrs.Add(ConfigurationNamespace.Block);
                attrs.Add(ConfigurationNamespace.Extension);
                foreach (var x in attrs)
                {
                    // The default entry is skipped because only prefixed namespaces get an xmlns
                    // declaration.
                    if (x.IsDefault)
                        continue;
                    // Writing an attribute into the xmlns namespace with the prefix as its local
                    // name declares xmlns:prefix on the root element, so child elements reuse that
                    // prefix.
                    writer.WriteAttributeString(x.Prefix, "http://www.w3.org/2000/xmlns/", x.Name);
                }

                if (alerts.Any())
                {
                    foreach (var x in alerts)
                    {
                        writer.WriteStartElement("alert");
                        writer.WriteAttributeString("type", x.AlertKind.ToString());
                        // Message and path are left out when blank, and line and position only
                        // appear together, when position info exists.
                        if (!string.IsNullOrWhiteSpace(x.Message))
                            writer.WriteAttributeString("message", x.Message);
                        if (!string.IsNullOrWhiteSpace(x.Path))                        
                            writer.WriteAttributeString("path", x.Path);
                        if (x.FilePositionInfo != null)
                        {
                            writer.WriteAttributeString("line", x.FilePositionInfo.Line.ToString());
                            writer.WriteAttributeString("position", x.FilePositionInfo.Position.ToString());
                        }
                        writer.WriteEndElement();
                    }
                }

                foreach (var varie in variables)
                {
                    var x = varie.Value;
                    writer.WriteStartElement("var");
                    writer.WriteAttributeString("name", x.Name);
                    writer.WriteAttributeString("from", ConfigurationNamespace.Information, varie.Source);
                    var scope = x.Block;
                    if (scope != null)
                    {
                        // Block identity is written only when the variable has a block.
                        writer.WriteAttributeString("n", ConfigurationNamespace.Block, scope.Name);
                        writer.WriteAttributeString("v", ConfigurationNamespace.Block, scope.Version);
                    }

                    var es = x.Extension;
                    if (es != null)
                    {
                        // Each extension field is written separately and is dropped when blank, so
                        // an extension with only a name yields just the "n" attribute.
                        if (!string.IsNullOrWhiteSpace(es.Type))
                        {
                            writer.WriteAttributeString("t", ConfigurationNamespace.Extension, es.Type);
                        }
                        if (!string.IsNullOrWhiteSpace(es.Name))
                        {
                            writer.WriteAttributeString("n", ConfigurationNamespace.Extension, es.Name);
                        }
                        if (!string.IsNullOrWhiteSpace(es.Version))
                        {
                            writer.WriteAttributeString("v", ConfigurationNamespace.Extension, es.Version);
                        }
                    }

                    foreach (var y in x.Attributes)
                    {
                        if (y.LocalName.Equals("name", System.StringComparison.Ordinal) && string.IsNullOrWhiteSpace(y.Namespace))
                            continue;
                        if (y.LocalName.Equals("from", System.StringComparison.Ordinal) && ConfigurationNamespace.Information == y.Namespace)
                            continue;
                        if (y.LocalName.Equals("v", System.StringComparison.Ordinal) && string.IsNullOrWhiteSpace(y.Namespace))
                            continue;
                        if (y.LocalName.Equals("n", System.StringComparison.Ordinal) && ConfigurationNamespace.Block == y.Namespace)
                            continue;
                        if (y.LocalName.Equals("v", System.StringComparison.Ordinal) && ConfigurationNamespace.Block == y.Namespace)
                            continue;
                        if (y.LocalName.Equals("n", System.StringComparison.Ordinal) && ConfigurationNamespace.Extension == y.Namespace)
                            continue;
                        if (y.LocalName.Equals("v", System.StringComparison.Ordinal) && ConfigurationNamespace.Extension == y.Namespace)
                            continue;
                        if (y.LocalName.Equals("t", System.StringComparison.Ordinal) && ConfigurationNamespace.Extension == y.Namespace)
                            continue;
                        writer.WriteAttributeString(y.LocalName, y.Namespace, y.Value);
                    }

                    // A null defined value is written as empty text content.
                    writer.WriteString(x.DefinedValue ?? string.Empty);
                    writer.WriteEndElement();
                }

                // Closes the root, then flushes the writer and the stream before the using block
                // disposes the file.
                writer.WriteEndElement();
                writer.Flush();
                fs.Flush();
            }
        }
    }
}
