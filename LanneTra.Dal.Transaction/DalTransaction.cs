/*
 * Abstract ambient transaction for the data layer; Current delegates to the current manager, and
 * each instance keeps weak references to connections, one per connection string.
 */
using System;
using System.Collections.Concurrent;
using System.Data.Common;

namespace LanneTra.Dal.Transaction
{
    public abstract class DalTransaction : IDisposable
    {
        private readonly ConcurrentDictionary<string, WeakReference<DbConnection>> transactionConnections =
            new ConcurrentDictionary<string, WeakReference<DbConnection>>();

        public static DalTransaction Current => DalTransactionManager.CurrentManager.CurrentTransaction;

        public abstract DalTransactionInformation TransactionInformation { get; }

        internal abstract void SetTransactionCompletedHandler(EventHandler<DalTransaction> handler);

        public abstract DalIsolationLevel IsolationLevel { get; }

        public abstract void Rollback();

        public abstract void Rollback(Exception ex);

        public abstract void Dispose();

        public abstract void EnlistVolatile(IXaSinglePhaseNotification notification);

        /// <summary>
        /// GetOrAdd returns the entry already stored for this connection string if there is one,
        /// otherwise stores and returns the given reference, so a caller whose result differs from
        /// its argument knows another connection came first.
        /// </summary>
        internal WeakReference<DbConnection> StoreAndGetOldConnection(string connectionString, WeakReference<DbConnection> connection)
            => transactionConnections.GetOrAdd(connectionString, connection);

        internal abstract bool IsNeedKeepConnectionOpen(DbConnection connection);

        internal abstract void SaveConnectionLocker(IDisposable connectionLocker);
    }
}
