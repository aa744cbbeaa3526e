/*
 * Internal contract each manager's Create returns, wrapped by DalTransactionScope.
 */
using System;

namespace LanneTra.Dal.Transaction
{
    internal abstract class DalTransactionScopeBase : IDisposable
    {
        public abstract void Dispose();

        public abstract void Complete();
    }
}
