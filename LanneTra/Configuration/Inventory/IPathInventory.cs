/*
 * Collects the inventory of a configuration tree: structure scopes, block and template
 * inventories, the root inventory and the package file system.
 */
using System.Collections.Generic;

namespace LanneTra.Configuration.Inventory
{
	internal interface IPathInventory
	{
		PackageFs PackageFs { get; }

		void AddStructureScope(params StructureScope[] structureScopesToAdd);

		void AddBlockInventory(BlockInventory blockInventory);

		void AddTemplateInventory(TemplateInventory templateInventory);

		BlockInventoryBase RootInventory { get; }

		IEnumerable<BlockInventory> BlockInventories { get; }
	}
}
