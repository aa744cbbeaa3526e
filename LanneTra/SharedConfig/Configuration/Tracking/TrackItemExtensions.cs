/*
 * Helpers over tracked items: snapshots, version comparison, debugger names and combined change
 * trackers. Shot freezes an item's version and data into a CurrentItem. MaxVersion, MinVersion,
 * Expired and NewerThan compare Version values. Composite passes change marks to several trackers
 * while reading Changed from the first one only.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace LanneTra.SharedConfig.Configuration.Tracking
{
	internal static class TrackItemExtensions
	{

		/// <summary>
		/// A frozen version and data pair; its Shot ignores the tracker and returns the stored
		/// pair.
		/// </summary>
		[DebuggerDisplay("(CurrentItem/{this.currentVersion})   Data:{currentData}")]
		private readonly struct CurrentItem<TData> : IDataItem<TData>
		{
			readonly TData currentData;
			readonly long currentVersion;

			public CurrentItem(TData currentData, long currentVersion)
			{
				this.currentData = currentData;
				this.currentVersion = currentVersion;
			}

			public long Version => this.currentVersion;

			public TData Data => this.currentData;

			public void Shot(IChangeTracker localTracker, out long version, out TData data)
			{
				version = this.currentVersion;
				data = this.currentData;
			}
		}

		public static string GetDiagnosticName<TData>(this ITrackItem<TData> item)
		{
			// For an IPathState item at version 12, this gives (ITrackItem<IPathState>//12).
			return (item == null)? $"(ITrackItem<{typeof(TData).Name}>//null)" : 
				$"({nameof(ITrackItem)}<{typeof(TData).Name}>//{item.Version})";
		}

		/// <summary>
		/// Changed is read from the base tracker only. MarkChanged goes to the base, if present,
		/// and to each non-null other tracker.
		/// </summary>
		readonly struct CompositeTracker : IChangeTracker
		{
			readonly IChangeTracker baseTracker;
			readonly IChangeTracker[] others; 

			public CompositeTracker(IChangeTracker baseTracker, IChangeTracker[] others)
			{
				this.baseTracker = baseTracker;
				this.others = others;
			}

			public bool Changed => this.baseTracker.Changed;

			public void MarkChanged(bool changed)
			{
				this.baseTracker?.MarkChanged(changed);
				foreach (var other in this.others)
				{
					if (other == null)
						continue; 
					other.MarkChanged(changed);
				}
			}
		}

		public static IChangeTracker Composite(this IChangeTracker baseTracker, params IChangeTracker[] others)
		{
			// With no other trackers, the base tracker itself is returned, not wrapped.
			if (others == null || others.Length == 0)
				return baseTracker;
			return new CompositeTracker(baseTracker, others);
		}

		/// <summary>
		/// Returns the item it is given, so the call chains after a constructor.
		/// </summary>
		public static TItem Assign<TItem>(this TItem item, [CallerMemberName]string newName = null) where TItem: ITrackItem
		{
			return item; 
		}

		public static long MaxVersion(this ITrackItem first)
		{
			if(first==null)
				throw new ArgumentNullException(nameof(first));
			return first.Version;
		}


		/// <summary>
		/// Highest Version of all the items, so versions 5, 9 and 7 give 9. A null entry in more
		/// throws when its Version is read.
		/// </summary>
		public static long MaxVersion(this ITrackItem first, params ITrackItem[] more)
		{
			if (first == null)
				throw new ArgumentNullException(nameof(first));
			var maxVersion = first.Version; 
			foreach (var trackItem in more)
			{
				var version = trackItem.Version; 
				if (maxVersion < version)
					maxVersion = version;
			}
			return maxVersion; 
		}

		public static long MinVersion(this ITrackItem first)
		{
			if (first == null)
				throw new ArgumentNullException(nameof(first));
			return first.Version;
		}

		/// <summary>
		/// Lowest Version of all the items, so versions 5, 9 and 7 give 5.
		/// </summary>
		public static long MinVersion(this ITrackItem first, params ITrackItem[] more)
		{
			if (first == null)
				throw new ArgumentNullException(nameof(first));
			var minVersion = first.Version;
			foreach (var trackItem in more)
			{
				var version = trackItem.Version;
				if (minVersion > version)
					minVersion = version;
			}
			return minVersion;
		}

		/// <summary>
		/// True as soon as any later item has a higher Version than first. With first at 5, the
		/// items 3 and 7 give true, and an empty list gives false.
		/// </summary>
		public static bool Expired(this ITrackItem first, params ITrackItem[] more)
		{
			if (first == null)
				throw new ArgumentNullException(nameof(first));
			var maxVersion = first.Version;
			foreach (var trackItem in more)
			{
				var version = trackItem.Version;
				if (maxVersion < version)
					return true; 
			}
			return false;
		}

		public static bool Expired(this ITrackItem first, params long[] more)
		{
			if (first == null)
				throw new ArgumentNullException(nameof(first));
			var maxVersion = first.Version;
			foreach (var versions in more)
			{
				if (maxVersion < versions)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True only when the item's Version is strictly above compareVersion; an equal version
		/// gives false.
		/// </summary>
		public static bool NewerThan(this ITrackItem first, long compareVersion)
		{
			if (first == null)
				throw new ArgumentNullException(nameof(first));
			var itemVersion = first.Version;
			return itemVersion > compareVersion;
		}

		/// <summary>
		/// Items already frozen as CurrentItem or ChangeItem come back as they are. Any other item
		/// is read once, using ChangeTracker.NoTracking when no tracker is given, and wrapped in a
		/// CurrentItem.
		/// </summary>
		public static IDataItem<TData> Shot<TData>(this ITrackItem<TData> item, IChangeTracker localTracker=null)
		{
			switch (item)
			{
				case null: throw new ArgumentNullException(nameof(item));
				case CurrentItem<TData> cur: return cur;
				case ChangeItem<TData> ch: return ch;
			}

			if (localTracker == null)
				localTracker = ChangeTracker.NoTracking;
			item.Shot(localTracker, out var version, out var data);
			return new CurrentItem<TData>(data, version);
		}

	}
}
