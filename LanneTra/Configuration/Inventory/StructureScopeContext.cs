/*
 * Tracks the root scope of the structure being walked plus the block scopes currently entered
 * under it. AddBlockScope appends a block scope to the list, SetBlockScope replaces the whole list
 * with one new scope, and Copy gives a branch that can change its own list without affecting the
 * source context.
 */
using System.Collections.Generic;

namespace LanneTra.Configuration.Inventory
{
    internal class StructureScopeContext
    {
        private List<BlockStructureScope> blocksScopes;

        public StructureScopeContext(IRootStructureScope rootScope)
        {
            RootScope = rootScope;
            blocksScopes = new List<BlockStructureScope>();
        }

        public IRootStructureScope RootScope { get; }

        /// <summary>
        /// The wrapper is read-only but live: later Add or Set calls on this context show through
        /// it.
        /// </summary>
        public IReadOnlyCollection<BlockStructureScope> BlocksScopes => blocksScopes.AsReadOnly();

        public BlockStructureScope AddBlockScope(int blockScopeId, BlockInventory blockInventory)
        {
            var blockStructureScope = new BlockStructureScope(blockScopeId, blockInventory);
            blocksScopes.Add(blockStructureScope);
            return blockStructureScope;
        }

        public BlockStructureScope SetBlockScope(int blockScopeId, BlockInventory blockInventory)
        {
            var blockStructureScope = new BlockStructureScope(blockScopeId, blockInventory);
            // Any previously entered block scopes are discarded, leaving exactly one.
            blocksScopes.Clear();
            blocksScopes.Add(blockStructureScope);
            return blockStructureScope;
        }

        public StructureScopeContext Copy()
        {
            return new StructureScopeContext(RootScope)
            {
                blocksScopes = new List<BlockStructureScope>(blocksScopes)
            };
        }
    }
}
