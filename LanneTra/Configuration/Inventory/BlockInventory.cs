/*
 * Block inventory tied to one virtual file. Path inventories key it by that file's root-relative
 * path, and its BlockSettings supply both the variable settings for the base's merge and the
 * result of GetSettings.
 */
namespace LanneTra.Configuration.Inventory
{
    internal sealed class BlockInventory : BlockInventoryBase
    {
        public VirtualFile VirtualFile { get; }

        public BlockSettings Settings { get; }

        public BlockInventory(VirtualFile virtualFile, BlockSettings settings)
        {
            VirtualFile = virtualFile;
            Settings = settings;
        }
        protected override VariableSettings[] GetNativeBlockVariablesSettings()
        {
            return Settings.VariableSettings;
        }

        public override SettingsBase GetSettings()
        {
            return Settings;
        }
    }
}
