/*
 * Builds DAL transaction scopes whose isolation level never goes above that of the current ambient
 * DalTransaction, comparing levels by enum order.
 */
namespace LanneTra.Dal.Transaction
{
    using System.Transactions;

    public static class TransactionScopeHelper
    {
        public static DalIsolationLevel GetMinimumIsolationLevel(DalIsolationLevel preferredLevel)
        {
            var minLevel = preferredLevel;

            var dalTransaction = DalTransaction.Current;
            if (dalTransaction != null)
            {
                // With no current transaction the preferred level is returned unchanged; otherwise
                // the smaller enum value wins.
                if (dalTransaction.IsolationLevel < minLevel)
                    minLevel = dalTransaction.IsolationLevel;
            }

            return minLevel;
        }

        public static DalTransactionScope CreateRequiredTxScopeWithReadCommittedOrHigherLevel()
        {
            // ReadCommitted is requested, but a current transaction with a lower level supplies
            // that level instead.
            var options = new DalTransactionOptions { IsolationLevel = GetMinimumIsolationLevel(DalIsolationLevel.ReadCommitted) };
            return new DalTransactionScope(DalTransactionScopeOption.Required, options);
        }
    }
}
