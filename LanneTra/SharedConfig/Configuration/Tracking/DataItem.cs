/*
 * Holds one value whose version advances only when the value changes under the item's equality
 * comparer, or when a new version is forced. SetData, Change and Capture all write through that
 * comparer, either drawing new versions from VersionCounter or copying another item's version, and
 * report to the optional local tracker. Change and Capture return an immutable ChangeItem flagging
 * whether the version moved.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LanneTra.SharedConfig.Configuration.Tracking
{
	[DebuggerDisplay("{TrackItemExtensions.GetDiagnosticName(this)}  Data:{currentData}")]
	internal sealed class DataItem<TData> : TrackItem<TData>, IDataItem<TData>
	{
		//======================================================================================================================
		private readonly IEqualityComparer<TData> equalityComparer;
		private long currentVersion;
		private TData currentData;


		//---------------------------------------------------------------------
		public DataItem(TrackItemContext context, IEqualityComparer<TData> equalityComparer = null) : base(context)
		{
			// A null comparer falls back to the default equality for TData, so every later
			// comparison has a comparer to call.
			this.equalityComparer = equalityComparer ?? EqualityComparer<TData>.Default;
			this.currentVersion = 0;
		}


		//---------------------------------------------------------------------
		public override long Version => currentVersion;
		public TData Data => currentData;


		//---------------------------------------------------------------------
		public override void Shot(IChangeTracker localTracker, out long version, out TData data)
		{
			version = currentVersion;
			data = currentData;
		}

		public DataItem<TData> SetData(IChangeTracker localTracker, TData data)
		{
			if (!equalityComparer.Equals(currentData, data))
			{
				this.currentData = data;
				this.currentVersion = VersionCounter.GetNextVersion();
				// Only a real change is reported here; SetData never calls MarkChanged(false),
				// unlike Change and Capture.
				localTracker?.MarkChanged(true);
			}

			return this;
		}

		public IChangeItem<TData> Change(IChangeTracker localTracker, TData data, bool needIncrementVersion = false)
		{
			long oldVersion = currentVersion;

			if (!equalityComparer.Equals(currentData, data))
			{
				this.currentData = data;
				this.currentVersion = VersionCounter.GetNextVersion();
			}

			if (needIncrementVersion)
			{
				// Forcing after a real change draws a second version; the version still differs
				// from the old one, so Changed stays true.
				this.currentVersion = VersionCounter.GetNextVersion();
			}

			bool currentItemChanged = !(this.currentVersion == oldVersion);
			localTracker?.MarkChanged(currentItemChanged);
			return new ChangeItem<TData>(currentData, currentVersion, currentItemChanged);
		}

		public IChangeItem<TData> Capture(IChangeTracker localTracker, ITrackItem<TData> taken, bool needTakeVersion = true)
		{
			if (taken == null) throw new ArgumentNullException(nameof(taken));
			long oldVersion = currentVersion;

			taken.Shot(localTracker, out long takenVersion, out TData takenData);

			if (!equalityComparer.Equals(currentData, takenData))
			{
				this.currentData = takenData;
				this.currentVersion = takenVersion;
			}

			// With needTakeVersion the source version is copied even when the data is equal; e.g.
			// own version 5 and source version 9 with equal data gives version 9 and Changed true.
			if (needTakeVersion)
			{
				this.currentVersion = takenVersion;
			}

			bool currentItemChanged = !(this.currentVersion == oldVersion);
			localTracker?.MarkChanged(currentItemChanged);
			return new ChangeItem<TData>(currentData, currentVersion, currentItemChanged);
		}
	} // class DataItem
}
