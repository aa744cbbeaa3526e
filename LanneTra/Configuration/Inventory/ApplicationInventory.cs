/*
 * Adapts an application's settings to the block-inventory base. The one ApplicationSettings given
 * at construction supplies both the block's own variable settings for the base's merge and the
 * object GetSettings returns.
 */
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class ApplicationInventory : BlockInventoryBase
    {
        public ApplicationSettings ApplicationSettings { get; }

        public ApplicationInventory(ApplicationSettings applicationSettings)
        {
            ApplicationSettings = applicationSettings;
        }

        protected override VariableSettings[] GetNativeBlockVariablesSettings()
        {
            return ApplicationSettings.VariableSettings;
        }

        public override SettingsBase GetSettings()
        {
            return ApplicationSettings;
        }
    }
}
