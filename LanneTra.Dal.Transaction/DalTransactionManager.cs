/*
 * Process-wide factory for transaction scopes and holder of the ambient transaction; a single
 * static instance, a SystemDalTransactionManager by default, serves every DalTransactionScope
 * constructor and DalTransaction.Current.
 */
using System;
using System.Data.Common;

namespace LanneTra.Dal.Transaction
{
    internal abstract class DalTransactionManager
    {
        /// <summary>
        /// Static and shared by all threads; assigning it through the internal setter changes which
        /// manager later Create calls and Current reads go to.
        /// </summary>
        private static DalTransactionManager currentManager = new SystemDalTransactionManager();


        public abstract DalTransaction CurrentTransaction { get; }

        public abstract DalTransactionScopeBase Create();

        public abstract DalTransactionScopeBase Create(DalTransactionScopeOption transactionScopeOption);

        public abstract DalTransactionScopeBase Create(DalTransactionScopeAsyncFlowOption asyncFlowOption);

        public abstract DalTransactionScopeBase Create(DalTransactionScopeOption transactionScopeOption,
            TimeSpan scopeTimeout);

        public abstract DalTransactionScopeBase Create(DalTransactionScopeOption transactionScopeOption,
            DalTransactionScopeAsyncFlowOption asyncFlowOption);

        public abstract DalTransactionScopeBase Create(DalTransactionScopeOption transactionScopeOption,
            TimeSpan scopeTimeout, DalTransactionScopeAsyncFlowOption asyncFlowOption);

        public abstract DalTransactionScopeBase Create(DalTransactionScopeOption transactionScopeOption,
            DalTransactionOptions transactionOptions);

        public abstract DalTransactionScopeBase Create(DalTransactionScopeOption transactionScopeOption,
            DalTransactionOptions transactionOptions, DalTransactionScopeAsyncFlowOption asyncFlowOption);

        /// <summary>
        /// Guards reads: a null manager, possible only after the internal setter assigns null,
        /// makes every getter call throw InvalidOperationException instead of returning null.
        /// </summary>
        public static DalTransactionManager CurrentManager
        {
            get
            {
                if (currentManager == null)
                    throw new InvalidOperationException("Не установлено значение текущего менеджера транзакции");
                return currentManager;
            }
            internal set => currentManager = value;
        }
    }
}
