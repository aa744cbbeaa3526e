/*
 * Timeout and isolation pair; default IsolationLevel is 0, an unnamed value.
 */
using System;

namespace LanneTra.Dal.Transaction
{
    public struct DalTransactionOptions
    {
        public TimeSpan Timeout { get; set; }

        public DalIsolationLevel IsolationLevel { get; set; }
    }
}
