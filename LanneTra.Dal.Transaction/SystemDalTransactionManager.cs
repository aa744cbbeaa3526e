/*
 * Implements the data layer's transaction manager on System.Transactions. Create maps the layer's
 * scope, async-flow and option enums onto a new TransactionScope wrapped in
 * SystemDalTransactionScope. CurrentTransaction wraps the ambient Transaction.Current, with one
 * wrapper per transaction. The wrapper holds connection lockers, disposed when the transaction
 * completes or the wrapper is disposed. XaEnlistment relays commit callbacks to an
 * IXaSinglePhaseNotification, and isolation levels and statuses convert by shifting the enum value
 * by one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Transactions;

namespace LanneTra.Dal.Transaction
{
    /// <summary>
    /// Менеджер транзакций поверх System.Transactions: область - TransactionScope, текущая транзакция -
    /// обёртка над Transaction.Current (null вне области).
    /// </summary>
    internal sealed class SystemDalTransactionManager : DalTransactionManager
    {
        /// <summary>
        /// Weakly keyed by transaction, so an entry goes away with its transaction. Repeated reads
        /// of CurrentTransaction within one transaction find the same wrapper, with the same locker
        /// list and completion hook.
        /// </summary>
        private static readonly ConditionalWeakTable<System.Transactions.Transaction, SystemDalTransaction> wrappers =
            new ConditionalWeakTable<System.Transactions.Transaction, SystemDalTransaction>();

        public override DalTransaction CurrentTransaction
        {
            get
            {
                var transaction = System.Transactions.Transaction.Current;
                // Outside any scope, or inside one with Suppress, there is no ambient transaction
                // and null is returned.
                if (transaction == null)
                    return null;
                return wrappers.GetValue(transaction, t => new SystemDalTransaction(t));
            }
        }

        /// <summary>
        /// A TransactionScope becomes ambient when constructed, so the returned scope must be
        /// disposed where it was created. Complete before Dispose commits; Dispose alone rolls
        /// back.
        /// </summary>
        public override DalTransactionScopeBase Create()
            => new SystemDalTransactionScope(new TransactionScope());

        public override DalTransactionScopeBase Create(DalTransactionScopeOption transactionScopeOption)
            => new SystemDalTransactionScope(new TransactionScope(ToScopeOption(transactionScopeOption)));

        public override DalTransactionScopeBase Create(DalTransactionScopeAsyncFlowOption asyncFlowOption)
            => new SystemDalTransactionScope(new TransactionScope(ToAsyncFlow(asyncFlowOption)));

        public override DalTransactionScopeBase Create(DalTransactionScopeOption transactionScopeOption, TimeSpan scopeTimeout)
            => new SystemDalTransactionScope(new TransactionScope(ToScopeOption(transactionScopeOption), scopeTimeout));

        public override DalTransactionScopeBase Create(DalTransactionScopeOption transactionScopeOption,
            DalTransactionScopeAsyncFlowOption asyncFlowOption)
            => new SystemDalTransactionScope(new TransactionScope(ToScopeOption(transactionScopeOption), ToAsyncFlow(asyncFlowOption)));

        public override DalTransactionScopeBase Create(DalTransactionScopeOption transactionScopeOption, TimeSpan scopeTimeout,
            DalTransactionScopeAsyncFlowOption asyncFlowOption)
            => new SystemDalTransactionScope(new TransactionScope(ToScopeOption(transactionScopeOption), scopeTimeout,
                ToAsyncFlow(asyncFlowOption)));

        public override DalTransactionScopeBase Create(DalTransactionScopeOption transactionScopeOption,
            DalTransactionOptions transactionOptions)
            => new SystemDalTransactionScope(new TransactionScope(ToScopeOption(transactionScopeOption), ToOptions(transactionOptions)));

        public override DalTransactionScopeBase Create(DalTransactionScopeOption transactionScopeOption,
            DalTransactionOptions transactionOptions, DalTransactionScopeAsyncFlowOption asyncFlowOption)
            => new SystemDalTransactionScope(new TransactionScope(ToScopeOption(transactionScopeOption), ToOptions(transactionOptions),
                ToAsyncFlow(asyncFlowOption)));

        private static TransactionScopeOption ToScopeOption(DalTransactionScopeOption option)
        {
            switch (option)
            {
                case DalTransactionScopeOption.Required: return TransactionScopeOption.Required;
                case DalTransactionScopeOption.RequiresNew: return TransactionScopeOption.RequiresNew;
                case DalTransactionScopeOption.Suppress: return TransactionScopeOption.Suppress;
                // An enum value outside the three known ones is rejected rather than defaulted.
                default: throw new ArgumentOutOfRangeException(nameof(option), option, null);
            }
        }

        /// <summary>
        /// Any value other than Enabled gives Suppress, so the ambient transaction does not follow
        /// the code across an await unless asked to.
        /// </summary>
        private static TransactionScopeAsyncFlowOption ToAsyncFlow(DalTransactionScopeAsyncFlowOption option)
            => option == DalTransactionScopeAsyncFlowOption.Enabled
                ? TransactionScopeAsyncFlowOption.Enabled
                : TransactionScopeAsyncFlowOption.Suppress;

        /// <summary>
        /// Уровни DalIsolationLevel идут в том же порядке, что и System.Transactions.IsolationLevel, но с 1.
        /// </summary>
        internal static System.Transactions.IsolationLevel ToIsolationLevel(DalIsolationLevel level)
            => level <= 0 ? System.Transactions.IsolationLevel.Serializable : (System.Transactions.IsolationLevel)((int)level - 1);

        /// <summary>
        /// Inverse of ToIsolationLevel: System Serializable (0) becomes 1 and ReadCommitted (2)
        /// becomes 3. Going back, 3 gives ReadCommitted, and 0 or less gives Serializable, the
        /// level a default TransactionOptions uses.
        /// </summary>
        internal static DalIsolationLevel FromIsolationLevel(System.Transactions.IsolationLevel level)
            => (DalIsolationLevel)((int)level + 1);

        private static TransactionOptions ToOptions(DalTransactionOptions options)
            => new TransactionOptions { IsolationLevel = ToIsolationLevel(options.IsolationLevel), Timeout = options.Timeout };
    }

    internal sealed class SystemDalTransactionScope : DalTransactionScopeBase
    {
        private readonly TransactionScope scope;

        public SystemDalTransactionScope(TransactionScope scope)
        {
            this.scope = scope;
        }

        public override void Dispose() => scope.Dispose();

        public override void Complete() => scope.Complete();
    }

    internal sealed class SystemDalTransaction : DalTransaction
    {
        private readonly System.Transactions.Transaction transaction;
        private readonly SystemDalTransactionInformation information;
        /// <summary>
        /// Disposables that keep connections open for the life of the transaction. Adds and the
        /// release on completion may come from different threads, hence the lock.
        /// </summary>
        private readonly List<IDisposable> connectionLockers = new List<IDisposable>();

        public SystemDalTransaction(System.Transactions.Transaction transaction)
        {
            this.transaction = transaction;
            information = new SystemDalTransactionInformation(transaction);
            // Удержанные соединения закрываются, когда транзакция завершена.
            transaction.TransactionCompleted += (sender, e) => ReleaseConnectionLockers();
        }

        public override DalTransactionInformation TransactionInformation => information;

        internal override void SetTransactionCompletedHandler(EventHandler<DalTransaction> handler)
        {
            // Each call adds another subscription, and the handler receives this wrapper rather
            // than the raw transaction.
            transaction.TransactionCompleted += (sender, e) => handler(sender, this);
        }

        public override DalIsolationLevel IsolationLevel => SystemDalTransactionManager.FromIsolationLevel(transaction.IsolationLevel);

        public override void Rollback() => transaction.Rollback();

        public override void Rollback(Exception ex) => transaction.Rollback(ex);

        /// <summary>
        /// Only releases the held connections; the underlying transaction is left to its scope.
        /// </summary>
        public override void Dispose() => ReleaseConnectionLockers();

        public override void EnlistVolatile(IXaSinglePhaseNotification notification)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));
            // A volatile enlistment takes part in the commit but is not recovered after a failure.
            // Its callbacks arrive through XaEnlistment.
            transaction.EnlistVolatile(new XaEnlistment(notification), EnlistmentOptions.None);
        }

        /// <summary>
        /// True only for a non-null connection that is not Closed, inside a transaction that is
        /// still Active. Once the transaction commits or aborts, the answer is false.
        /// </summary>
        internal override bool IsNeedKeepConnectionOpen(DbConnection connection)
            => connection != null
               && connection.State != ConnectionState.Closed
               && transaction.TransactionInformation.Status == TransactionStatus.Active;

        internal override void SaveConnectionLocker(IDisposable connectionLocker)
        {
            lock (connectionLockers)
                connectionLockers.Add(connectionLocker);
        }

        private void ReleaseConnectionLockers()
        {
            IDisposable[] lockers;
            lock (connectionLockers)
            {
                // The list is copied and cleared under the lock and disposed outside it. A later
                // call, such as Dispose after completion, finds the list empty and disposes
                // nothing twice.
                lockers = connectionLockers.ToArray();
                connectionLockers.Clear();
            }
            foreach (var locker in lockers)
                locker.Dispose();
        }

        /// <summary>
        /// Переводит уведомления System.Transactions на IXaSinglePhaseNotification.
        /// </summary>
        private sealed class XaEnlistment : ISinglePhaseNotification
        {
            private readonly IXaSinglePhaseNotification notification;

            public XaEnlistment(IXaSinglePhaseNotification notification)
            {
                this.notification = notification;
            }

            public void Prepare(PreparingEnlistment preparingEnlistment)
            {
                try
                {
                    // If Prepare throws, the notification is disposed and the transaction is
                    // forced to roll back with that exception instead of reporting Prepared.
                    notification.Prepare();
                    preparingEnlistment.Prepared();
                }
                catch (Exception ex)
                {
                    notification.Dispose();
                    preparingEnlistment.ForceRollback(ex);
                }
            }

            public void Commit(Enlistment enlistment)
            {
                // Dispose and Done run in finally, so the enlistment is closed even when Commit
                // throws.
                try
                {
                    notification.Commit();
                }
                finally
                {
                    notification.Dispose();
                    enlistment.Done();
                }
            }

            public void SinglePhaseCommit(SinglePhaseEnlistment singlePhaseEnlistment)
            {
                try
                {
                    // On success the notification is disposed before Committed is reported; a
                    // throw reports Aborted with the exception.
                    notification.SinglePhaseCommit();
                    notification.Dispose();
                    singlePhaseEnlistment.Committed();
                }
                catch (Exception ex)
                {
                    notification.Dispose();
                    singlePhaseEnlistment.Aborted(ex);
                }
            }

            public void Rollback(Enlistment enlistment)
            {
                // A rollback or in-doubt outcome only disposes the notification and closes the
                // enlistment; the notification is not told which outcome it was.
                notification.Dispose();
                enlistment.Done();
            }

            public void InDoubt(Enlistment enlistment)
            {
                notification.Dispose();
                enlistment.Done();
            }
        }
    }

    internal sealed class SystemDalTransactionInformation : DalTransactionInformation
    {
        private readonly System.Transactions.Transaction transaction;

        public SystemDalTransactionInformation(System.Transactions.Transaction transaction)
        {
            this.transaction = transaction;
        }

        internal override string LocalIdentifier => transaction.TransactionInformation.LocalIdentifier;

        internal override Guid DistributedIdentifier => transaction.TransactionInformation.DistributedIdentifier;

        internal override DateTime CreationTime => transaction.TransactionInformation.CreationTime;

        /// <summary>
        /// Shifted by one, like the isolation level: Active (0) becomes 1, Committed 2, Aborted 3,
        /// InDoubt 4.
        /// </summary>
        public override DalTransactionStatus Status => (DalTransactionStatus)((int)transaction.TransactionInformation.Status + 1);
    }
}
