/*
 * Writes variables and alerts to an XML file under a variables root that carries a format version.
 * Every namespace used by variable attributes is declared on the root first, together with
 * information, application and block. Then each alert becomes an alert element, and each variable
 * becomes a var element whose text is its value.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using System.Xml;
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration.Inventory
{
	internal sealed class PreparedVarsXml
	{
		private readonly IReadOnlyCollection<VarsFileVariableElement> variables;
		private readonly AlertMessage[] alerts;
		private readonly SemanticVersion formatVersion = new SemanticVersion(1, 0, 0);

		public PreparedVarsXml(IReadOnlyCollection<VarsFileVariableElement> variables, AlertMessage[] alerts)
		{
			this.variables = variables;
			this.alerts = alerts;
		}

		public void WriteFile(string filePath)
		{
			using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
			{
				var xmlWriter = XmlWriter.Create(fs, new XmlWriterSettings
				{
					Indent = true,
				});
				xmlWriter.WriteStartElement("variables");
				xmlWriter.WriteAttributeString("format", this.formatVersion.ToString());

				// Namespaces are deduplicated with NamePrefixComparer, and the default one is
				// skipped because it needs no declaration.
				var namespaceAttributes = this.variables.SelectMany(x => x.Attributes.Select(y => y.AttributeNamespace))
					.Distinct(TagAttributeNamespace.NamePrefixComparer);

				var namespaceAttributesCollection = new TagAttributeNamespaceCollection();
				foreach (var namespaceAttribute in namespaceAttributes)
				{
					if (namespaceAttribute.IsDefault)
						continue;
					namespaceAttributesCollection.Add(namespaceAttribute.Name);
				}

				namespaceAttributesCollection.Add("information");
				namespaceAttributesCollection.Add("application");
				namespaceAttributesCollection.Add("block");

				foreach (var attribute in namespaceAttributesCollection)
				{
					if (attribute.IsDefault)
						continue;
					// The three-argument overload writes xmlns:Prefix="Name", so each namespace
					// name acts as its URI, and later attributes in that namespace get the
					// declared prefix.
					xmlWriter.WriteAttributeString(attribute.Prefix, "http://www.w3.org/2000/xmlns/", attribute.Name);
				}

				if (this.alerts.Any())
				{
					foreach (var alert in this.alerts)
					{
						xmlWriter.WriteStartElement("alert");
						xmlWriter.WriteAttributeString("type", alert.AlertKind.ToString());
						// A blank message or path and a missing position are left out rather than
						// written empty.
						if (!string.IsNullOrWhiteSpace(alert.Message))
							xmlWriter.WriteAttributeString("message", alert.Message);
						if (!string.IsNullOrWhiteSpace(alert.Path))
							xmlWriter.WriteAttributeString("path", alert.Path);
						if (alert.FilePositionInfo != null)
						{
							xmlWriter.WriteAttributeString("line", alert.FilePositionInfo.Line.ToString());
							xmlWriter.WriteAttributeString("position", alert.FilePositionInfo.Position.ToString());
						}

						xmlWriter.WriteEndElement();
					}
				}

				foreach (var variable in this.variables)
				{
					xmlWriter.WriteStartElement("var");
					xmlWriter.WriteAttributeString("name", variable.Name);
					// Here information is the namespace URI declared on the root, so this comes
					// out as a prefixed from attribute.
					xmlWriter.WriteAttributeString("from", "information", variable.SourceName);
					foreach (var attribute in variable.Attributes)
					{
						// name and information:from were already written above, so copying them
						// again would duplicate them; a default-namespace v is left out as well.
						if (attribute.Name.Equals("name", StringComparison.Ordinal) && attribute.AttributeNamespace.IsDefault)
							continue;
						if (attribute.Name.Equals("from", StringComparison.Ordinal) && attribute.AttributeNamespace.Name.Equals("information"))
							continue;
						if (attribute.Name.Equals("v", StringComparison.Ordinal) && attribute.AttributeNamespace.IsDefault)
							continue;

						xmlWriter.WriteAttributeString(attribute.Name, attribute.AttributeNamespace.Name, attribute.Value);
					}

					xmlWriter.WriteString(variable.VariableValue);
					xmlWriter.WriteEndElement();
				}

				xmlWriter.WriteEndElement();
				// The writer is not disposed, so this Flush is what moves its buffered output into
				// the stream before the file is closed.
				xmlWriter.Flush();
				fs.Flush();
			}
		}
	}
}
