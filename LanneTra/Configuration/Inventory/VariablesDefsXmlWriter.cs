/*
 * Builds an inventory XML document with the container helpers of InventoryWriterBase. The
 * constructor opens the root "inventory" element with its format and xmlns attributes. Callers
 * then open applications, blocks, variable lists and extension lists with Start methods, write
 * "var" and "ext" leaf elements with Write methods, and close each container with the matching End
 * method. Applications and blocks share one helper that checks name and version and copies extra
 * attributes.
 */
using System;
using System.IO;
using System.Xml;
using LanneTra.Configuration;
using LanneTra.Configuration.Inventory;
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration.Inventory
{
    internal class VariablesDefsXmlWriter : InventoryWriterBase
    {
        /// <summary>
        /// Root element, kept so attributes can still be added to it after the constructor has
        /// opened it.
        /// </summary>
        protected XmlElement InventoryTag;

        public VariablesDefsXmlWriter()
        {
            InventoryTag = CreateElement("inventory");
            var attribute = CreateAttribute("format");
            attribute.Value = FormatVersion;
            InventoryTag.Attributes.Append(attribute);
            WriteXmlnsAttributes(InventoryTag);
            StartContainer(InventoryTag, false);
        }

        #region public methods

        /// <summary>
        /// XmlAttributeCollection.Append removes any attribute of the same name already present, so
        /// this can also replace the root's format value.
        /// </summary>
        public void WriteInventoryElementAttribute(string attributeName, string attributeValue)
        {
            var attribute = CreateAttribute(attributeName);
            attribute.Value = attributeValue;
            InventoryTag.Attributes.Append(attribute);
        }

        #endregion public methods

        #region internal methods

        internal void StartApplication(string tagName, SettingsBase applicationSettings, string fileName)
        {
            // The element returned is already open as a container, and the file name attribute is
            // added to that application element itself.
            var applicationTag = StartApplicationOrBlock(tagName, applicationSettings.Name, applicationSettings.Version, applicationSettings.Attributes);
            var fileNameAttribute = CreateAttribute("f.n");
            fileNameAttribute.Value = fileName;
            applicationTag.Attributes.Append(fileNameAttribute);
        }

        internal void EndApplication()
        {
            EndContainer("application");
        }

        public void EndExtension()
        {
            EndContainer("extension");
        }

        internal void StartBlock(BlockInventory blockInventory, bool writePath)
        {
            var applicationTag = StartApplicationOrBlock("block", blockInventory.Settings.Name, blockInventory.Settings.Version,
                blockInventory.Settings.Attributes);

            // The absolute source path is optional, while the relative path below is always
            // written.
            if (writePath)
            {
                var pathAttribute = CreateAttribute("path");
                pathAttribute.Value = blockInventory.VirtualFile.SourceAbsolutePath;
                applicationTag.Attributes.Append(pathAttribute);
            }

            var relativePathAttribute = CreateAttribute("relative");
            var relative = blockInventory.VirtualFile.RootRelativePath;
            // Only on systems whose directory separator is '/' does the relative path go through
            // PathUtility.NormalizeUnixPath; elsewhere it is written as stored.
            if (Path.DirectorySeparatorChar == '/')
            {
                relative = PathUtility.NormalizeUnixPath(relative);
            }
            relativePathAttribute.Value = relative;
            applicationTag.Attributes.Append(relativePathAttribute);
        }

        internal void EndBlock()
        {
            EndContainer("block");
        }

        internal void StartVariables()
        {
            var variableTag = CreateElement("variables");
            StartContainer(variableTag, false);
        }

        internal void EndVariables()
        {
            EndContainer("variables");
        }

        internal void StartExtensions()
        {
            var variableTag = CreateElement("extensions");
            StartContainer(variableTag, false);
        }

        internal void EndExtensions()
        {
            EndContainer("extensions");
        }

        internal void WriteVariable(VariableSettings variableSettings, string alert = null)
        {
            var variableTag = CreateElement("var");
            // The element is appended before its attributes are set; since it is the same
            // XmlElement object, the attributes still end up on it.
            AppendChild(variableTag);

            var nameAttribute = CreateAttribute("name");
            nameAttribute.Value = variableSettings.VariableName;
            variableTag.Attributes.Append(nameAttribute);

            if (variableSettings.Attributes != null)
            {
                foreach (var tagAttribute in variableSettings.Attributes)
                {
                    // A default-namespace "name" among the extra attributes is skipped, because
                    // Append would otherwise replace the name taken from VariableName.
                    if (tagAttribute.Name == "name" && tagAttribute.AttributeNamespace.IsDefault) continue;
                    var attribute = CreateAttribute(tagAttribute.Name, tagAttribute.AttributeNamespace.Name);
                    attribute.Value = tagAttribute.Value;
                    variableTag.Attributes.Append(attribute);
                }
            }

            // Blank or whitespace-only alerts are dropped; otherwise the text goes in an "alert"
            // attribute created through the two-argument CreateAttribute with "information".
            if (!string.IsNullOrWhiteSpace(alert))
            {
                var alertAttribute = CreateAttribute("alert", "information");
                alertAttribute.Value = alert;
                variableTag.Attributes.Append(alertAttribute);
            }

            // A whitespace-only default value counts as absent and leaves the element without
            // text.
            if (!string.IsNullOrWhiteSpace(variableSettings.DefaultValue))
            {
                variableTag.InnerText = variableSettings.DefaultValue;
            }
        }

        /// <summary>
        /// Writes the extension's Name as "type" every time, and "version" whenever it is non-null,
        /// even when empty.
        /// </summary>
        internal void WriteExtension(ExtensionSettings extensionSettings)
        {
            XmlElement extensionTag = CreateElement("ext");
            AppendChild(extensionTag);

            XmlAttribute typeAttribute = CreateAttribute("type");
            typeAttribute.Value = extensionSettings.Name;
            extensionTag.Attributes.Append(typeAttribute);

            if (extensionSettings.Version != null)
            {
                XmlAttribute versionAttribute = CreateAttribute("version");
                versionAttribute.Value = extensionSettings.Version;
                extensionTag.Attributes.Append(versionAttribute);
            }
        }

        /// <summary>
        /// Unlike WriteExtension, each of "type", "name" and "version" is written only when its
        /// setting is non-empty, and "type" comes from Type rather than Name.
        /// </summary>
        internal void WriteExtensionXXX(ExtensionSettings extensionSettings)
        {
            XmlElement extensionTag = CreateElement("ext");
            AppendChild(extensionTag);

            if (!string.IsNullOrEmpty(extensionSettings.Type))
            {
                XmlAttribute typeAttribute = CreateAttribute("type");
                typeAttribute.Value = extensionSettings.Type;
                extensionTag.Attributes.Append(typeAttribute);
            }

            if (!string.IsNullOrEmpty(extensionSettings.Name))
            {
                XmlAttribute nameAttribute = CreateAttribute("name");
                nameAttribute.Value = extensionSettings.Name;
                extensionTag.Attributes.Append(nameAttribute);
            }

            if (!string.IsNullOrEmpty(extensionSettings.Version))
            {
                var versionAttribute = CreateAttribute("version");
                versionAttribute.Value = extensionSettings.Version;
                extensionTag.Attributes.Append(versionAttribute);
            }
        }

        #endregion internal methods

        #region Private methods

        private XmlElement StartApplicationOrBlock(
            string tagName, string name, string version, TagAttributeCollection extraAttributes)
        {
            // A whitespace-only name fails like a null one; version may be empty but not null.
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentNullException("name");
            if (version == null) throw new ArgumentNullException("version");

            XmlElement applicationTag = CreateElement(tagName);
            StartContainer(applicationTag, false);

            XmlAttribute nameAttribute = CreateAttribute("name");
            nameAttribute.Value = name;
            applicationTag.Attributes.Append(nameAttribute);

            XmlAttribute versionAttribute = CreateAttribute("version");
            versionAttribute.Value = version;
            applicationTag.Attributes.Append(versionAttribute);

            if (extraAttributes != null)
            {
                foreach (var tagAttribute in extraAttributes)
                {
                    // Extra attributes named "name" or "version" in the default namespace are
                    // skipped so Append cannot replace the values just set; the same names in
                    // another namespace are kept.
                    if ((tagAttribute.Name.Equals("name") || tagAttribute.Name.Equals("version"))
                        && tagAttribute.AttributeNamespace.IsDefault)
                        continue;

                    var attribute = CreateAttribute(tagAttribute.Name, tagAttribute.AttributeNamespace.Name);
                    attribute.Value = tagAttribute.Value;
                    applicationTag.Attributes.Append(attribute);
                }
            }

            // Returned so callers can add further attributes, such as the file name or the paths.
            return applicationTag;
        }

        #endregion Private methods
    }
}
