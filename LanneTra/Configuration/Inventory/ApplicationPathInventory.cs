/*
 * Collects what was inventoried for one application: a single root ApplicationInventory, plus
 * block inventories, template inventories and structure scopes, each held in a sorted list.
 * Callers fill it through the Set and Add methods. RootInventory stays null until the root is set,
 * and the root can be set only once. Every Add method throws when the key is already present.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class ApplicationPathInventory : IPathInventory
    {
        public PackageFs PackageFs { get; }

        public ApplicationDeclaration ApplicationDeclaration { get; }

        public string CBuildSourceFilePath { get; }

        private ApplicationInventory applicationInventory;

        /// <summary>
        /// Keyed by each block file's root-relative path under PathStringComparer.DefaultComparer,
        /// so BlockInventories enumerates blocks in that comparer's order.
        /// </summary>
        private readonly SortedList<string, BlockInventory> blockInventories;
        private readonly SortedList<string, TemplateInventory> templateInventories;
        private readonly SortedList<string, StructureScope> structureScopes;

        public ApplicationPathInventory(PackageFs packageFs,
            string applicationId,
            ApplicationDeclaration applicationDeclaration,
            string cBuildSourcePath)
        {
            PackageFs = packageFs;
            ApplicationId = applicationId;
            // Only the declaration is checked for null; the other arguments are stored as given.
            ApplicationDeclaration = applicationDeclaration ?? throw new ArgumentNullException(nameof(applicationDeclaration));
            CBuildSourceFilePath = cBuildSourcePath;

            blockInventories = new SortedList<string, BlockInventory>(PathStringComparer.DefaultComparer);
            templateInventories = new SortedList<string, TemplateInventory>();
            structureScopes = new SortedList<string, StructureScope>();
        }

        public string ApplicationId { get; }

        public ApplicationInventory ApplicationInventory => applicationInventory;

        /// <summary>
        /// Рутовая инвентаризация соответствующая объявлению приложения.
        /// </summary>
        public BlockInventoryBase RootInventory => applicationInventory;

        /// <summary>
        /// Инвентаризации блоков.
        /// </summary>
        /// <remarks> Отсортированы по имени.</remarks>
        public IEnumerable<BlockInventory> BlockInventories => blockInventories.Values;

        public void SetApplicationInventory(ApplicationInventory appInventory)
        {
            // Allows one effective assignment: a second call throws, although passing null first
            // leaves the slot settable.
            if (applicationInventory != null) throw new InvalidOperationException("Инвентаризация приложения уже установлена.");
            applicationInventory = appInventory;
        }

        public void AddBlockInventory(BlockInventory blockInventory)
        {
            // SortedList.Add throws ArgumentException when a block whose path compares equal under
            // the path comparer is already present.
            blockInventories.Add(blockInventory.VirtualFile.RootRelativePath, blockInventory);
        }

        public void AddTemplateInventory(TemplateInventory templateInventory)
        {
            // Templates are keyed by file name alone with the default string ordering, so two
            // templates with the same name in different folders make this call throw.
            templateInventories.Add(templateInventory.VirtualFile.Name, templateInventory);
        }

        public void AddStructureScope(params StructureScope[] structureScopesToAdd)
        {
            foreach(var item in structureScopesToAdd)
            {
                structureScopes.Add(item.Id, item);
            }
        }
    }
}
