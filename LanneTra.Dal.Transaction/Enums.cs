/*
 * Public transaction enums numbered from 1, so a zero default, as in a new DalTransactionOptions,
 * matches no named value.
 */
namespace LanneTra.Dal.Transaction
{
    public enum DalIsolationLevel
    {
        Serializable = 1,
        RepeatableRead = 2,
        ReadCommitted = 3,
        ReadUncommitted = 4,
        Snapshot = 5,
        Chaos = 6,
        Unspecified = 7,
    }

    public enum DalTransactionScopeAsyncFlowOption
    {
        Suppress = 1,
        Enabled = 2,
    }

    public enum DalTransactionScopeOption
    {
        /// <summary>
        /// Numbered from 1, Required is not the enum's default.
        /// </summary>
        Required = 1,
        RequiresNew = 2,
        Suppress = 3,
    }

    public enum DalTransactionStatus
    {
        Active = 1,
        Committed = 2,
        Aborted = 3,
        InDoubt = 4,
    }


}
