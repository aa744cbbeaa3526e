/*
 * Wraps a provider DbCommand together with its own copy of a command identifier, and exposes both
 * to code that handles commands through IDalManageableCommand. Disposing releases the wrapped
 * command and its parameters once. After that, Command returns null and CommandText reports null.
 */
using System;
using System.Data.Common;
using System.Diagnostics;
using System.Threading;

namespace LorreNor.Dal
{
    [DebuggerDisplay("{Id}: {command.CommandText}")]
    public class DalCommand : IDalManageableCommand, IDisposable
    {
        private readonly bool isManageable;
        private DbCommand command;

        [Obsolete("DAL: Запрещено использовать конструктор без указания идентификатора выполняемой команды. Этот конструктор будет удален в будущих версиях КПИ. Необходимо создать свой идентификатор команды, с обязательным указанием имени модуля команды, и использовать конструктор new DalCommand(DalCommandId, DbCommand).", true)]
        public DalCommand(DbCommand command)
            : this(DalCommandId.UnknownDalCommandId, command)
        {
        }

        public DalCommand(DalCommandId dalCommandId, DbCommand command)
        {
            // Clone freezes the caller's identifier against further context additions and gives
            // this command an independent copy, so later changes to the original do not reach it.
            Id = DalCommandId.Clone(dalCommandId ?? throw new ArgumentNullException("dalCommandId"));
            this.command = command ?? throw new ArgumentNullException("command");
            isManageable = true;
        }

        public DalCommandId Id { get; }
        public DbCommand Command => command;

        #region IDalManageableCommand

        bool IDalManageableCommand.IsManageable => isManageable;
        string IDalManageableCommand.CommandText => command?.CommandText;

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Swapping the field to null first means only one of several repeated or
                // concurrent Dispose calls gets the command; the others stop at the null check.
                DbCommand cmd = Interlocked.Exchange(ref command, null);
                if (cmd == null) return;
                // Each parameter that implements IDisposable is disposed before the collection is
                // cleared and the command itself is disposed.
                foreach (var param in cmd.Parameters)
                {
                    (param as IDisposable)?.Dispose();
                }
                cmd.Parameters.Clear();
                cmd.Dispose();
            }
        }

        #endregion
    }
}
