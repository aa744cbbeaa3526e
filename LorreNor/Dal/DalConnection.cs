/*
 * Owns a provider DbConnection for its lifetime and exposes it directly and through a private
 * IDbConnection adapter. The adapter reads the owner's current field on every call. Once the owner
 * is disposed, each adapter call throws ObjectDisposedException instead of reaching a released
 * connection. Disposal, through Dispose or through IDalCleanItem.CleanItem, closes the connection
 * once and freezes the reported lifetime. The constructor is internal, so derived classes must
 * come from this assembly.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Threading;

namespace LorreNor.Dal
{
    public abstract class DalConnection : IDalCleanItem, IDisposable
    {
        private readonly string diagnosticId;
        private readonly DateTime createTime;
        private readonly DbConnectionAdapter connectionAdapter;
        private DbConnection dbConnection;
        private TimeSpan workTime;
        private bool isDisposed;

        internal DalConnection(DbConnection connection, string diagnosticId)
        {
            dbConnection = connection ?? throw new ArgumentNullException("connection");
            // A null diagnostic id is rejected; CleanItem reports this value as its message.
            this.diagnosticId = diagnosticId ?? throw new ArgumentNullException("diagnosticId");
            createTime = DateTime.UtcNow;
            isDisposed = false;
            // The adapter holds the owner rather than the connection, so it sees the field become
            // null on disposal.
            connectionAdapter = new DbConnectionAdapter(this);
        }

        /// <summary>
        /// Throws once Dispose has cleared the field, instead of returning null.
        /// </summary>
        public DbConnection DbConnection => dbConnection ?? throw new ObjectDisposedException("DalConnection");
        public IDbConnection Connection => connectionAdapter ?? throw new ObjectDisposedException("DalConnection");

        TimeSpan IDalCleanItem.WorkTime
        {
            get
            {
                // Frozen at disposal; before that it is measured live from createTime in UTC.
                if (isDisposed) return workTime;
                return DateTime.UtcNow.Subtract(createTime);
            }
        }

        #region IDisposable

        public void Dispose()
        {
            // Repeat calls are ignored; only the first one measures workTime and sets isDisposed.
            if (isDisposed) return;
            Dispose(true);
            workTime = DateTime.UtcNow.Subtract(createTime);
            isDisposed = true;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing) return;
            // The swap ensures that only one caller gets the connection to close.
            DbConnection cnn = Interlocked.Exchange(ref dbConnection, null);
            if (cnn == null) return;
            try
            {
                // A connection that is already closed is dropped from the field but not disposed.
                // Errors from Close or Dispose are swallowed.
                if (cnn.State == ConnectionState.Closed) return;
                cnn.Close();
                cnn.Dispose();
            }
            catch
            {
            }
        }

        #endregion

        #region IDalCleanItem

        bool IDalCleanItem.CleanItem(out string message)
        {
            message = diagnosticId;
            // Returns false if already disposed, so a cleaner counts only the items it actually
            // released.
            if (isDisposed) return false;
            Dispose();
            return true;
        }

        #endregion
        
        private sealed class DbConnectionAdapter : IDbConnection
        {
            private readonly DalConnection owner;

            public DbConnectionAdapter(DalConnection owner)
            {
                this.owner = owner;
            }

            #region IDbConnection

            public string ConnectionString { get => GetConnection().ConnectionString; set => GetConnection().ConnectionString = value; }
            public int ConnectionTimeout => GetConnection().ConnectionTimeout;
            public string Database => GetConnection().Database;
            public ConnectionState State => GetConnection().State;

            public IDbTransaction BeginTransaction()
            {
                return GetConnection().BeginTransaction();
            }

            public IDbTransaction BeginTransaction(IsolationLevel il)
            {
                return GetConnection().BeginTransaction(il);
            }

            public void Close()
            {
                GetConnection().Close();
            }

            public void ChangeDatabase(string databaseName)
            {
                GetConnection().ChangeDatabase(databaseName);
            }

            public IDbCommand CreateCommand()
            {
                return GetConnection().CreateCommand();
            }

            public void Open()
            {
                GetConnection().Open();
            }

            public void Dispose()
            {
                // Disposes the underlying connection directly, not through the owner's Dispose.
                // The owner's field stays set and its lifetime keeps counting.
                GetConnection().Dispose();
            }

            #endregion

            private IDbConnection GetConnection()
            {
                // Reads the owner's field on every call, so the adapter never keeps its own
                // reference to a connection.
                return owner.dbConnection ?? throw new ObjectDisposedException("DalConnection");
            }
        }
    }
}
