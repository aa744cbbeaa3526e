/*
 * Holds the settings of an extension declaration, which never carries nested extension settings,
 * and derives the extension's type and version from the stored attributes and version string. The
 * type comes from the attribute named "type", and the version string is parsed on each call.
 */
using System;
using System.Linq;
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class ExtensionDeclarationSettings : SettingsBase
    {
        public ExtensionDeclarationSettings(string name, string version, SemanticVersion format, TagAttributeCollection attributes, IncludeSetting[] templateIncludeSettings, VariableSettings[] variableSettings)
            : base(name, version, format, attributes, templateIncludeSettings, variableSettings, Array.Empty<ExtensionSettings>())
        {
        }

        public override SettingKind SettingKind
        {
            get { return SettingKind.Extension; }
        }

        public string GetExtensionType()
        {
            // Name matching uses string.Equals, so it is case-sensitive: an attribute named "Type"
            // is not found, and the method then returns null.
            TagAttribute attribute = Attributes.FirstOrDefault(x => x.Name.Equals("type"));
            return attribute?.Value;
        }

        public SemanticVersion GetExtensionVersion()
        {
            SemanticVersion version;
            // An unparsable or missing version yields SemanticVersion.Undefined instead of an
            // exception, so callers must check for that value.
            return SemanticVersion.TryParse(Version, out version) ? version : SemanticVersion.Undefined;
        }
    }
}
