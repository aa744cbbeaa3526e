/*
 * Marks a settings set as belonging to an application: it forwards all constructor data unchanged
 * to SettingsBase, which stores and sorts it, and only fixes SettingKind to Application.
 */
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class ApplicationSettings : SettingsBase
    {
        public ApplicationSettings(string name, string version, SemanticVersion format, TagAttributeCollection attributes, IncludeSetting[] templateIncludeSettings, VariableSettings[] variableSettings, ExtensionSettings[] extensionSettings)
            : base(name, version, format, attributes, templateIncludeSettings, variableSettings, extensionSettings)
        {
        }

        public override SettingKind SettingKind
        {
            // Constant per class, so code holding a SettingsBase can branch on the kind without
            // type checks.
            get { return SettingKind.Application; }
        }
    }
}
