/*
 * Severity levels for inventory alerts, and kinds of settings and structure scopes.
 */
namespace LanneTra.Configuration.Inventory
{
	internal enum InventoryAlertKind
	{
		Critical = 0,
		Error = 1,
		Warning = 2,
		Info = 3,
	}

	internal enum SettingKind
	{
		Application = 0,
		Block = 1,
		Extension = 2,
	}

	internal enum StructureScopeType
	{
		Application = 0,
		Block = 1,
		Extension = 2,
	}
}
