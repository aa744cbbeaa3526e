/*
 * Counts changes reported through scopes and turns them into version and iteration numbers. Each
 * Scope passes its marked changes on to the parent tracker, which raises its pending count.
 * Disposing the scope hands that count back through Accept, which lowers the pending count again.
 * The tracker reports Changed while any forwarded changes are still pending. It takes a new
 * version from VersionCounter when pending changes start and again when a scope accepts them.
 */
using System;
using System.Diagnostics;

namespace LanneTra.SharedConfig.Configuration.Tracking
{
	[DebuggerDisplay("(ChangeTracker//{version}) Iteration({changingIteration}/{changedIteration})   ChangeCount: ({changeCount})")]
	internal sealed class ChangeTracker : ITrackItem
	{
		private readonly TrackItemContext context;
		private int changeCount;
		private long version;
		private long scopeCreateCount;
		private long changingIteration;
		private long changedIteration;

		public ChangeTracker(TrackItemContext context)
		{
			this.context = context;
		}

		public bool Changed => changeCount > 0;

		public long Version => version;

		public long ChangingIteration => changingIteration;

		public long ChangedIteration => changedIteration;

		/// <summary>
		/// Only a positive count is accepted, so disposing a scope that marked nothing leaves the
		/// iteration and version as they were.
		/// </summary>
		private void Accept(int count)
		{
			if (count > 0)
			{
				changedIteration++;
				version = VersionCounter.GetNextVersion();
				changeCount -= count;
			}
		}

		private void MarkChanged()
		{
			// Only the step up from zero pending changes starts a new changing iteration; e.g. two
			// marks in a row raise changeCount to 2 but bump changingIteration and version once.
			var oldValue = changeCount++;
			if (oldValue == 0)
			{
				changingIteration++;
				version = VersionCounter.GetNextVersion();
			}
		}

		public Scope CreateScope()
		{
			// Post-increment gives the first scope index 0, the next 1, and so on.
			return new Scope(this, scopeCreateCount++, context);
		}

		#region NoneChangeTracker class

		private sealed class NoneChangeTracker : IChangeTracker
		{
			#region Implementation of IChangeTracker

			public bool Changed => false;

			public void MarkChanged(bool changed)
			{
			}

			#endregion
		}

		/// <summary>
		/// Shared tracker that never reports a change and ignores every mark.
		/// </summary>
		public static readonly IChangeTracker NoTracking = new NoneChangeTracker();

		#endregion

		#region Scope class

		[DebuggerDisplay("(ChangeTrackerScope//{changeCount})  Changed: {changeCount>0}")]
		public sealed class Scope : IChangeTracker, IDisposable
		{
			private readonly ChangeTracker baseTracker;
			private readonly long scopeIndex;
			private readonly TrackItemContext context;
			private int changeCount;

			public Scope(ChangeTracker baseTracker, long scopeIndex, TrackItemContext context)
			{
				this.baseTracker = baseTracker ?? throw new ArgumentNullException(nameof(baseTracker));
				this.scopeIndex = scopeIndex;
				this.context = context;
			}

			#region Implementation of IChangeTracker

			public bool Changed => changeCount > 0;

			public void MarkChanged(bool changed)
			{
				if (changed)
				{
					changeCount++;
					baseTracker.MarkChanged();
				}
			}

			#endregion

			#region Implementation of IDisposable

			public void Dispose()
			{
				// Resetting after Accept makes a second Dispose pass 0, which Accept ignores.
				baseTracker.Accept(changeCount);
				changeCount = 0;
			}

			#endregion
		}

		#endregion
	}
}
