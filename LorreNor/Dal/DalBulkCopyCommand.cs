/*
 * Holds the settings for one bulk copy into a destination table, with its command identifier and
 * provider name, and carries a progress event that OnRowsCopied raises. The IDalManageableCommand
 * members let generic command-handling code see it, with the destination table reported as its
 * command text. Unlike DalCommand, this class stores the identifier as passed and does not clone
 * it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LorreNor.Dal
{
    [DebuggerDisplay("{Id}: {DestinationTableName}")]
    public sealed class DalBulkCopyCommand : IDalManageableCommand
    {
        private readonly bool isManageable;
        private DalBulkCopyRowsCopiedEventHandler rowsCopiedEventHandler;

        /// <summary>
        /// Obsolete with error set to true, so any call to it fails to compile; it only forwards to
        /// the identifier overload with the unknown identifier.
        /// </summary>
        [Obsolete("DAL: Запрещено использовать конструктор без указания идентификатора выполняемой команды. Этот конструктор будет удален в будущих версиях КПИ. Необходимо создать свой идентификатор команды, с обязательным указанием имени модуля команды, и использовать конструктор new DalBulkCopyCommand(DalCommandId, DbCommand).", true)]
        public DalBulkCopyCommand(string dbProvider)
            : this(DalCommandId.UnknownDalCommandId, dbProvider)
        {
        }

        public DalBulkCopyCommand(DalCommandId dalCommandId, string dbProvider)
        {
            // A null, empty or whitespace provider name is rejected, and every one of these cases
            // is reported as ArgumentNullException.
            if (string.IsNullOrWhiteSpace(dbProvider)) throw new ArgumentNullException("dbProvider");
            DbProvider = dbProvider;
            Id = dalCommandId ?? throw new ArgumentNullException("dalCommandId");
            // The list starts empty. Callers add mappings to it directly: the property has no
            // setter, but the list itself can be changed.
            ColumnMappings = new List<DalBulkCopyColumnMapping>(0);
            isManageable = true;
        }

        public string DbProvider { get; }
        public DalCommandId Id { get; }
        public int BatchSize { get; set; }
        public int BulkCopyTimeout { get; set; }
        public List<DalBulkCopyColumnMapping> ColumnMappings { get; }
        public string DestinationTableName { get; set; }
        public int NotifyAfter { get; set; }

        public event DalBulkCopyRowsCopiedEventHandler DalBulkCopyRowsCopied
        {
            add { rowsCopiedEventHandler += value; }
            remove
            {
                // Removing a null handler, or any handler when none is attached, is ignored.
                if (rowsCopiedEventHandler != null && value != null) // remove super safety
                {
                    rowsCopiedEventHandler -= value;
                }
            }
        }

        #region IDalManageableCommand

        bool IDalManageableCommand.IsManageable => isManageable;
        /// <summary>
        /// A null DestinationTableName yields just the "DestinationTableName: " prefix.
        /// </summary>
        string IDalManageableCommand.CommandText => "DestinationTableName: " + DestinationTableName;

        #endregion

        public void OnRowsCopied(DalBulkCopyRowsCopiedEventArgs e)
        {
            // The command is passed as sender, and each handler receives the same arguments
            // instance, so any of them can set its Abort flag.
            if (rowsCopiedEventHandler != null) rowsCopiedEventHandler.Invoke(this, e);
        }
    }

}
