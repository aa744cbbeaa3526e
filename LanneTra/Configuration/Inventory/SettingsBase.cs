/*
 * Common store for application, block and extension settings: name, version string, format
 * version, tag attributes, template include settings, variables and extensions. The constructor
 * copies each collection into a new array in a fixed order, so two equal configurations give equal
 * sequences whatever order they were read in; the caller's arrays are left unchanged. Subclasses
 * only supply SettingKind.
 */
using System;
using System.Linq;
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration.Inventory
{
    internal abstract class SettingsBase
    {
        protected SettingsBase(string name, string version, SemanticVersion format, TagAttributeCollection attributes, IncludeSetting[] templateIncludeSettings, VariableSettings[] variableSettings, ExtensionSettings[] extensionSettings)
        {
            Name = name;
            Version = version;
            Format = format;
            Attributes = attributes;
            // Sorted by the ToString text case-insensitively, which effectively sorts by
            // SearchPath and then mask; OrderBy is stable, so exact ties keep input order.
            TemplateIncludeSettings = templateIncludeSettings
                .OrderBy(i => i.ToString(), StringComparer.InvariantCultureIgnoreCase)
                .ToArray();
            VariableSettings = variableSettings
                .OrderBy(v => v.VariableName, StringComparer.InvariantCultureIgnoreCase)
                .ToArray();
            // Uses the default comparer of ExtensionSettings, so that type must be comparable or
            // sorting throws InvalidOperationException when two or more elements are compared.
            ExtensionsSettings = extensionSettings
                .OrderBy(e => e)
                .ToArray();
        }

        public abstract SettingKind SettingKind { get; }

        public string Name { get; }

        public string Version { get; }

        public SemanticVersion Format { get; }

        public TagAttributeCollection Attributes { get; }

        public IncludeSetting[] TemplateIncludeSettings { get; }

        public VariableSettings[] VariableSettings { get; }

        public ExtensionSettings[] ExtensionsSettings { get; }
    }
}
