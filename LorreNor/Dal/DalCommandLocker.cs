/*
 * Base class for objects that hold a command and its connection open until disposal, then close
 * them. Cleanup can be triggered by Dispose or by IDalCleanItem, which also reports how long the
 * item has been alive. If the ambient DalTransaction still needs either connection, Dispose hands
 * the locker to that transaction instead of closing anything. Three connections are closed: the
 * one passed in, the command's connection at construction, and whatever connection the command
 * holds at disposal.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using LanneTra.Dal.Transaction;

namespace LorreNor.Dal
{
    public abstract class DalCommandLocker : IDalCleanItem, IDisposable
    {
        private readonly DateTime createTime;
        private readonly string id;
        private DbConnection connection;
        private DbConnection commandConnection;
        private DbCommand command;
        private TimeSpan workTime;
        private bool isDisposed;

        protected DalCommandLocker(DbConnection connection, DbCommand command)
        {
            this.connection = connection;
            this.command = command ?? throw new ArgumentNullException("command");
            // The command text serves as the identifier that CleanItem reports.
            id = command.CommandText;
            commandConnection = command.Connection;
            createTime = DateTime.UtcNow;
            isDisposed = false;
        }

        bool IDalCleanItem.CleanItem(out string message)
        {
            message = id;
            // Returns false once disposed, so a cleaner can tell whether this call did the
            // cleanup; the message is set in both cases.
            if (isDisposed) return false;
            Dispose();
            return true;
        }
        TimeSpan IDalCleanItem.WorkTime
        {
            get
            {
                // After disposal the frozen lifetime is reported; before that it is measured live
                // from createTime in UTC.
                if (isDisposed) return workTime;
                return DateTime.UtcNow.Subtract(createTime);
            }
        }
        protected DbCommand InternalCommand => command;
        protected DbConnection InternalConnection => connection;

        #region IDisposable

        public void Dispose()
        {
            if (isDisposed) return;
            // Any exception from the transaction check or the cleanup is swallowed. If it occurs
            // before isDisposed is set, the locker stays undisposed.
            try
            {
                var tran = DalTransaction.Current;
                if (tran != null)
                {
                    // While the transaction needs a connection kept open, the locker is saved with
                    // it and the method returns without setting isDisposed. A later Dispose or
                    // CleanItem therefore repeats this check.
                    if (tran.IsNeedKeepConnectionOpen(connection) || tran.IsNeedKeepConnectionOpen(commandConnection))
                    {
                        tran.SaveConnectionLocker(this);
                        return;
                    }
                }
                Dispose(true);
                workTime = DateTime.UtcNow.Subtract(createTime);
                isDisposed = true;
            }
            catch
            {
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing) return;
            // Each field is swapped to null, so a second Dispose(true) finds nothing left to
            // close.
            DbCommand cmd = Interlocked.Exchange(ref command, null);
            CloseConnection(cmd?.Connection);
            CloseConnection(Interlocked.Exchange(ref connection, null));
            CloseConnection(Interlocked.Exchange(ref commandConnection, null));
            if (cmd != null)
            {
                try
                {
                    // Detaches the connection from the command after the closes, ignoring any
                    // failure.
                    cmd.Connection = null;
                }
                catch
                {
                }
            }
        }

        private void CloseConnection(IDbConnection conn)
        {
            if (conn == null) return;
            try
            {
                // An already closed connection is left as it is and is not disposed.
                if (conn.State == ConnectionState.Closed) return;
                conn.Close();
                conn.Dispose();
            }
            catch
            {
            }
        }

        #endregion
    }
}
