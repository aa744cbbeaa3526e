/*
 * Extension counterpart of the application inventory. The ExtensionDeclarationSettings given at
 * construction supply the block's own variable settings for the base's merge and are also the
 * object GetSettings returns.
 */
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class ExtensionInventory : BlockInventoryBase
    {
        public ExtensionDeclarationSettings ExtensionSettings { get; }

        public ExtensionInventory(ExtensionDeclarationSettings extensionSettings)
        {
            ExtensionSettings = extensionSettings;
        }

        protected override VariableSettings[] GetNativeBlockVariablesSettings()
        {
            return ExtensionSettings.VariableSettings;
        }

        public override SettingsBase GetSettings()
        {
            return ExtensionSettings;
        }
    }
}
