/*
 * Checks ambient DAL transaction scopes. Opening a scope sets DalTransaction.Current, and
 * disposing it restores null. Calling Complete before disposal commits the enlisted resources;
 * otherwise the transaction aborts. RecordingResource logs which calls the transaction makes, so
 * the tests compare exact call sequences. A nested Required scope joins the outer transaction and
 * takes the stronger isolation level, while RequiresNew gets a transaction of its own.
 */
using System;
using System.Collections.Generic;
using LanneTra.Dal.Transaction;
using Xunit;

namespace Tests.LanneTra
{
    public class DalTransactionScopeTests
    {
        /// <summary>
        /// A resource that records what the transaction asked of it.
        /// </summary>
        private sealed class RecordingResource : IXaSinglePhaseNotification
        {
            /// <summary>
            /// Names are appended in call order, so the assertions check both which calls happened
            /// and their sequence.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// These members return fixed values; the tests look only at the recorded calls.
            /// </summary>
            public bool IsFirstConnection => true;
            public string Id => "test";
            public Guid TransactionInfoId => Guid.Empty;
            public string DistributedId => null;
            public string DistributedBranchId => null;
            public string ConnectionString => "test";
            public bool IsLocalTransaction => true;
            public void SinglePhaseCommit() => Calls.Add("commit");
            public void Commit() => Calls.Add("commit2");
            public void Prepare() => Calls.Add("prepare");
            public void BeginTransaction(string id, DalIsolationLevel level, bool child, bool first) => Calls.Add("begin");
            public object GetResourceManagerKey() => this;
            public object GetConnectionKey() => this;
            public void Dispose() => Calls.Add("dispose");
        }

        [Fact]
        public void CompletedScopeCommitsAndAnUncompletedOneRollsBack()
        {
            Assert.Null(DalTransaction.Current);

            var committed = new RecordingResource();
            DalTransaction transaction;
            using (var scope = new DalTransactionScope(DalTransactionScopeOption.Required,
                       new DalTransactionOptions { IsolationLevel = DalIsolationLevel.ReadCommitted }))
            {
                transaction = DalTransaction.Current;
                Assert.NotNull(transaction);
                Assert.Equal(DalIsolationLevel.ReadCommitted, transaction.IsolationLevel);
                Assert.Equal(DalTransactionStatus.Active, transaction.TransactionInformation.Status);
                // With one volatile resource and a completed scope, the transaction calls
                // SinglePhaseCommit ("commit") and then Dispose, with no Prepare or two-phase
                // Commit.
                transaction.EnlistVolatile(committed);
                scope.Complete();
            }
            // No "begin" appears, so enlisting did not call BeginTransaction on this resource.
            Assert.Equal(new[] { "commit", "dispose" }, committed.Calls);
            Assert.Equal(DalTransactionStatus.Committed, transaction.TransactionInformation.Status);
            Assert.Null(DalTransaction.Current);

            var rolledBack = new RecordingResource();
            // The default scope is never completed, so on disposal the transaction aborts and the
            // resource sees only Dispose.
            using (new DalTransactionScope())
            {
                transaction = DalTransaction.Current;
                transaction.EnlistVolatile(rolledBack);
            }
            Assert.Equal(new[] { "dispose" }, rolledBack.Calls);
            Assert.Equal(DalTransactionStatus.Aborted, transaction.TransactionInformation.Status);
        }

        [Fact]
        public void ANestedRequiredScopeTakesTheStrongerAmbientLevelAndJoinsIt()
        {
            using (new DalTransactionScope(DalTransactionScopeOption.Required,
                       new DalTransactionOptions { IsolationLevel = DalIsolationLevel.Serializable }))
            {
                var outer = DalTransaction.Current;
                // Inside a Serializable ambient transaction, asking for at least ReadCommitted
                // yields Serializable, the stronger of the two.
                Assert.Equal(DalIsolationLevel.Serializable, TransactionScopeHelper.GetMinimumIsolationLevel(DalIsolationLevel.ReadCommitted));
                // This helper's Required scope joins the outer transaction, as the Same assertion
                // shows.
                using (var inner = TransactionScopeHelper.CreateRequiredTxScopeWithReadCommittedOrHigherLevel())
                {
                    Assert.Same(outer, DalTransaction.Current);
                    inner.Complete();
                }
                // RequiresNew opens a separate transaction even while the outer one is active.
                using (new DalTransactionScope(DalTransactionScopeOption.RequiresNew))
                    Assert.NotSame(outer, DalTransaction.Current);
            }
        }
    }
}
