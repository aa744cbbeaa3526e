/*
 * Has the same collection shape as the application path inventory, but is rooted in an
 * ExtensionInventory and carries a caller-supplied numeric timestamp. Sorted lists hold block
 * inventories by path, templates by file name and structure scopes by id. The root is set once
 * through SetExtensionInventory, and every Add call throws on a key that is already present.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class ExtensionPathInventory : IPathInventory
    {
        public PackageFs PackageFs { get; }

        public ExtensionDeclaration ExtensionDeclaration { get; }


        private ExtensionInventory extensionInventory;

        private readonly SortedList<string, BlockInventory> blockInventories;
        private readonly SortedList<string, TemplateInventory> templateInventories;
        private readonly SortedList<string, StructureScope> structureScopes;

        /// <summary>
        /// Set only by the constructor; the value is stored as given and is not interpreted in this
        /// class.
        /// </summary>
        public long Timestamp { get; private set; }

        public ExtensionPathInventory(PackageFs packageFs,
            ExtensionDeclaration extensionDeclaration, long timestamp)
        {
            PackageFs = packageFs;
            ExtensionDeclaration = extensionDeclaration ?? throw new ArgumentNullException(nameof(extensionDeclaration));

            // Block paths compare through PathStringComparer.DefaultComparer, while the template
            // and scope lists use the default string ordering.
            blockInventories = new SortedList<string, BlockInventory>(PathStringComparer.DefaultComparer);
            templateInventories = new SortedList<string, TemplateInventory>();
            structureScopes = new SortedList<string, StructureScope>();
            Timestamp = timestamp;
        }

        public ExtensionInventory ExtensionInventory => extensionInventory;

        /// <summary>
        /// Рутовая инвентаризация соответствующая объявлению расширения.
        /// </summary>
        public BlockInventoryBase RootInventory => extensionInventory;

        /// <summary>
        /// Инвентаризации блоков.
        /// </summary>
        /// <remarks> Отсортированы по имени.</remarks>
        public IEnumerable<BlockInventory> BlockInventories => blockInventories.Values;

        public void SetExtensionInventory(ExtensionInventory extensionInventory)
        {
            // A second assignment throws; until the first one, RootInventory and
            // ExtensionInventory return null.
            if (this.extensionInventory != null) throw new InvalidOperationException("Инвентаризация расширения уже установлена.");
            this.extensionInventory = extensionInventory;
        }

        public void AddBlockInventory(BlockInventory blockInventory)
        {
            blockInventories.Add(blockInventory.VirtualFile.RootRelativePath, blockInventory);
        }

        public void AddTemplateInventory(TemplateInventory templateInventory)
        {
            templateInventories.Add(templateInventory.VirtualFile.Name, templateInventory);
        }

        public void AddStructureScope(params StructureScope[] structureScopesToAdd)
        {
            foreach (var item in structureScopesToAdd)
            {
                // Scopes are added one at a time, so a duplicate id throws partway through and
                // leaves the earlier items of the array already added.
                structureScopes.Add(item.Id, item);
            }

        }
    }
}
