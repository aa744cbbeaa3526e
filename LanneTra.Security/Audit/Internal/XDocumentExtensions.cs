/*
 * Turns stored XML text into the configuration objects used for filtering. ToXDocument returns
 * null for empty or unparsable text, ToSourceConfig reads a source root with its Types/Type
 * children, and ToEventConfig reads an event root with its Mapping/Column children. Modes are
 * parsed ignoring case and fall back to Disabled when missing or unrecognized.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;

namespace LanneTra.Security.Audit.Internal
{
    /// <summary>
    /// Методы расширения для работы с конфигурацией
    /// </summary>
    internal static class XDocumentExtensions
    {
        public static XDocument? ToXDocument(this string configXml)
        {
            if (string.IsNullOrEmpty(configXml))
                return null;

            // Any exception during parsing is swallowed and reported as null, which the caller
            // treats as a record to skip.
            try
            {
                return XDocument.Parse(configXml);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static SourceConfig? ToSourceConfig(this XDocument document, long version)
        {
            XElement? rootElement = document.Root;
            if (rootElement == null)
                return null;

            string? source = rootElement.Attribute("source")?.Value;
            string? mode = rootElement.Attribute("mode")?.Value;
            if (string.IsNullOrEmpty(source))
                return null;

            // Enum.TryParse returns false for a missing attribute, so no mode means Disabled;
            // "DISABLED" and "disabled" parse alike because case is ignored.
            if (!Enum.TryParse(mode, true, out SecurityAuditSourceMode securityAuditSourceMode))
                securityAuditSourceMode = SecurityAuditSourceMode.Disabled;

            SourceConfig sourceConfig = new(version, source, securityAuditSourceMode);
            // The XPath is relative to the root, selecting Type elements inside its Types
            // children.
            IEnumerable<XElement> typeElements = rootElement.XPathSelectElements("Types/Type");
            foreach (XElement typeElement in typeElements)
            {
                string? type = typeElement.Attribute("name")?.Value;
                string? typeMode = typeElement.Attribute("mode")?.Value;
                // The mode is parsed before the name is checked; entries without a name are
                // dropped, and a repeated name replaces the mode set earlier.
                if (!Enum.TryParse(typeMode, true, out SecurityAuditSourceMode eventTypeMode))
                    eventTypeMode = SecurityAuditSourceMode.Disabled;

                if (!string.IsNullOrEmpty(type))
                    sourceConfig.SetEventTypeMode(type, eventTypeMode);
            }

            return sourceConfig;
        }

        public static EventConfig? ToEventConfig(this XDocument document, long version)
        {
            XElement? rootElement = document.Root;
            if (rootElement == null)
                return null;

            string? source = rootElement.Attribute("source")?.Value;
            string? type = rootElement.Attribute("type")?.Value;
            string? name = rootElement.Attribute("name")?.Value;
            string? mode = rootElement.Attribute("mode")?.Value;
            // Only source and name are required; type is passed on as read, possibly null.
            if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(name))
                return null;

            if (!Enum.TryParse(mode, true, out SecurityAuditEventMode securityAuditEventMode))
                securityAuditEventMode = SecurityAuditEventMode.Disabled;

            Dictionary<string, SecurityAuditAttributeSettingsInternal> mappings = new(StringComparer.OrdinalIgnoreCase);
            IEnumerable<XElement> columnElements = rootElement.XPathSelectElements("Mapping/Column");
            foreach (XElement columnElement in columnElements)
            {
                string? inAttribute = columnElement.Attribute("in")?.Value;
                string? outAttribute = columnElement.Attribute("out")?.Value;
                if (string.IsNullOrEmpty(inAttribute) || string.IsNullOrEmpty(outAttribute))
                    continue;

                // For a repeated in value, compared ignoring case, the first mapping is kept and
                // later ones are ignored, unlike type modes, where the last one wins.
                if (!mappings.ContainsKey(inAttribute))
                    mappings.Add(inAttribute, new SecurityAuditAttributeSettingsInternal(inAttribute, outAttribute));
            }

            return new(version, source, type, name, securityAuditEventMode, new SecurityAuditEventSettings(mappings));
        }
    }
}
