/*
 * Defines the scope kinds of a structure walk: application and extension scopes are roots exposing
 * their inventory as RootInventory, while block scopes wrap a block inventory beneath a root.
 * Every scope turns its numeric id into a string id "sc-" plus the number, and IdComparer sorts
 * scopes by that string.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class ApplicationStructureScope : StructureScope, IRootStructureScope
    {
        public ApplicationInventory ApplicationInventory { get; }

        /// <summary>
        /// Exposes the application inventory through the shared root interface, so callers can
        /// treat application and extension roots alike.
        /// </summary>
        public BlockInventoryBase RootInventory => ApplicationInventory;

        public ApplicationStructureScope(int id, ApplicationInventory applicationInventory)
            : base(id)
        {
            ApplicationInventory = applicationInventory;
        }

        public override StructureScopeType ScopeType => StructureScopeType.Application;
    }

    internal class BlockStructureScope : StructureScope
    {
        public BlockStructureScope(int id, BlockInventory blockInventory)
            : base(id)
        {
            BlockInventory = blockInventory;
        }

        public BlockInventory BlockInventory { get; }

        public override StructureScopeType ScopeType => StructureScopeType.Block;
    }

    internal sealed class ExtensionStructureScope : StructureScope, IRootStructureScope
    {
        public ExtensionStructureScope(int id, ExtensionInventory extensionInventory)
            : base(id)
        {
            ExtensionInventory = extensionInventory;
        }

        public ExtensionInventory ExtensionInventory { get; }

        /// <summary>
        /// Same role as ApplicationStructureScope.RootInventory, for extensions.
        /// </summary>
        public BlockInventoryBase RootInventory => ExtensionInventory;

        public override StructureScopeType ScopeType => StructureScopeType.Extension;
    }

    internal abstract class StructureScope
    {
        private sealed class IdRelationalComparer : IComparer<StructureScope>
        {
            public int Compare(StructureScope x, StructureScope y)
            {
                if (ReferenceEquals(x, y)) return 0;
                if (ReferenceEquals(null, y)) return 1;
                if (ReferenceEquals(null, x)) return -1;
                // The comparison is ordinal on the text, not numeric: "sc-10" sorts before "sc-2"
                // because '1' is less than '2'. Null scopes sort first.
                return String.Compare(x.Id, y.Id, StringComparison.Ordinal);
            }
        }

        public static IComparer<StructureScope> IdComparer { get; } = new IdRelationalComparer();

        protected StructureScope(int id)
        {
            // Negative ids give strings like "sc--3".
            Id = $"sc-{id}";
        }

        public string Id { get; }
        
        public abstract StructureScopeType ScopeType { get; }
    }
}
