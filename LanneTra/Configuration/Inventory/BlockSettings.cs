/*
 * Block-level counterpart of ApplicationSettings: same constructor signature and same SettingsBase
 * storage and sorting, with SettingKind fixed to Block.
 */
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class BlockSettings : SettingsBase
    {
        public BlockSettings(string name, string version, SemanticVersion format, TagAttributeCollection attributes, IncludeSetting[] templateIncludeSettings, VariableSettings[] variableSettings, ExtensionSettings[] extensionSettings)
            : base(name, version, format, attributes, templateIncludeSettings, variableSettings, extensionSettings)
        {
        }

        public override SettingKind SettingKind
        {
            // The only difference from ApplicationSettings is this returned value.
            get { return SettingKind.Block; }
        }
    }
}
