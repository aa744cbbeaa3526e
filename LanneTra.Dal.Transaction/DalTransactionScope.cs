/*
 * Public scope handle that callers create around transactional work and then complete and dispose.
 * Each constructor passes its arguments unchanged to the matching Create overload of the manager
 * current at construction time and keeps the returned internal scope; Complete and Dispose only
 * forward to it. Because the manager is read once, reassigning it later leaves existing handles
 * bound to their original scope.
 */
using System;

namespace LanneTra.Dal.Transaction
{
    public sealed class DalTransactionScope : IDisposable
    {
        /// <summary>
        /// Assigned exactly once, by whichever constructor ran; all behaviour of this handle lives
        /// in the object it holds.
        /// </summary>
        private readonly DalTransactionScopeBase transactionScope;

        /// <summary>
        /// Each constructor throws InvalidOperationException from CurrentManager if no manager is
        /// set, before any scope is created.
        /// </summary>
        public DalTransactionScope()
        {
            transactionScope = DalTransactionManager.CurrentManager.Create();
        }

        public DalTransactionScope(DalTransactionScopeOption transactionScopeOption)
        {
            transactionScope = DalTransactionManager.CurrentManager.Create(transactionScopeOption);
        }

        public DalTransactionScope(DalTransactionScopeAsyncFlowOption asyncFlowOption)
        {
            transactionScope = DalTransactionManager.CurrentManager.Create(asyncFlowOption);
        }

        public DalTransactionScope(DalTransactionScopeOption transactionScopeOption,
                                   TimeSpan scopeTimeout)
        {
            transactionScope = DalTransactionManager.CurrentManager.Create(transactionScopeOption, scopeTimeout);
        }

        public DalTransactionScope(DalTransactionScopeOption transactionScopeOption,
                                   DalTransactionScopeAsyncFlowOption asyncFlowOption)
        {
            transactionScope =
                    DalTransactionManager.CurrentManager.Create(transactionScopeOption, asyncFlowOption);
        }

        public DalTransactionScope(DalTransactionScopeOption transactionScopeOption,
                                   TimeSpan scopeTimeout, DalTransactionScopeAsyncFlowOption asyncFlowOption)
        {
            transactionScope = DalTransactionManager.CurrentManager.Create(transactionScopeOption, scopeTimeout,
                    asyncFlowOption);
        }

        public DalTransactionScope(DalTransactionScopeOption transactionScopeOption,
            DalTransactionOptions transactionOptions)
        {
            transactionScope = DalTransactionManager.CurrentManager.Create(transactionScopeOption, transactionOptions);
        }

        public DalTransactionScope(DalTransactionScopeOption transactionScopeOption,
                                   DalTransactionOptions transactionOptions,
                                   DalTransactionScopeAsyncFlowOption asyncFlowOption)
        {
            transactionScope = DalTransactionManager.CurrentManager.Create(transactionScopeOption, transactionOptions,
                asyncFlowOption);
        }

        /// <summary>
        /// Forwards directly; whether disposing without a prior Complete commits or rolls back is
        /// decided by the internal scope.
        /// </summary>
        public void Dispose() => transactionScope.Dispose();

        public void Complete() => transactionScope.Complete();
    }
}
