/*
 * Access to a root's block includes and its root inventory.
 */
namespace LanneTra.Configuration.Inventory
{
	internal interface IRootDeclaration
	{
		IncludeSetting[] BlockIncludes { get; }
	}

	internal interface IRootStructureScope
	{
		BlockInventoryBase RootInventory { get; }
	}
}
