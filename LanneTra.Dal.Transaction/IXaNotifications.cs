/*
 * Contracts for resource managers taking part in a transaction: IXaSinglePhaseNotification, the
 * type DalTransaction.EnlistVolatile accepts, combines the enlistment callbacks with transaction
 * and resource-manager identity and adds a one-phase commit path.
 */
using System;

namespace LanneTra.Dal.Transaction
{
    public interface IXaEnlistmentNotification : IDisposable
    {
        /// <summary>
        /// Receives the distributed id, isolation level and whether this is a child transaction or
        /// the first connection enlisted.
        /// </summary>
        void BeginTransaction(string distributeTransactionId, DalIsolationLevel isolationLevel, bool isChildTransaction,
                              bool isFirstConnection);

        object GetResourceManagerKey();

        object GetConnectionKey();

        void Commit();

        void Prepare();
    }

    public interface IXaResourceManagerId
    {
        string Id { get; }
    }

    public interface IXaResourceManagerTransactionInfoId
    {
        Guid TransactionInfoId { get; }
    }

    public interface IXaResourceManagerTransactionInfo : IXaResourceManagerTransactionInfoId, IXaResourceManagerId
    {
        string DistributedId { get; }

        string DistributedBranchId { get; }

        string ConnectionString { get; }

        bool IsLocalTransaction { get; }
    }

    public interface IXaSinglePhaseNotification : IXaEnlistmentNotification, IXaResourceManagerTransactionInfo
    {
        bool IsFirstConnection { get; }

        void SinglePhaseCommit();
    }
}
