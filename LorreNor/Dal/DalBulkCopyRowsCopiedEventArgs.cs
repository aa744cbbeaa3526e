/*
 * Carries the copied-row count for one bulk copy progress event; the count is fixed at
 * construction, while handlers may set Abort.
 */
using System;
using System.Diagnostics;

namespace LorreNor.Dal
{
    [DebuggerDisplay("RowsCopied={RowsCopied}; Abort={Abort}")]
    public sealed class DalBulkCopyRowsCopiedEventArgs : EventArgs
    {
        private readonly long rowsCopied;

        public bool Abort { get; set; }
        public long RowsCopied => rowsCopied;

        public DalBulkCopyRowsCopiedEventArgs(long rowsCopied)
        {
            this.rowsCopied = rowsCopied;
        }
    }
}
