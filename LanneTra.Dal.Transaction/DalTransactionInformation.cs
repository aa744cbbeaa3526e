/*
 * Read-only facts about a transaction; only Status is public, while the identifiers and creation
 * time stay internal to this assembly.
 */
using System;

namespace LanneTra.Dal.Transaction
{
    public abstract class DalTransactionInformation
    {
        internal abstract string LocalIdentifier { get; }

        internal abstract Guid DistributedIdentifier { get; }

        internal abstract DateTime CreationTime { get; }
         
        public abstract DalTransactionStatus Status { get; }
    }
}
