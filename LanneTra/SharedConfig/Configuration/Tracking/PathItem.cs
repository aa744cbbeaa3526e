/*
 * Tracks one directory path and exposes it as an immutable PathState snapshot. Change and
 * CreateDirectory set the path, and Shot re-reads it. All of them run Build, which resolves the
 * path with DirectoryInfo, may create the directory, and stores the name, existence and error in
 * DataItem fields. A new snapshot with a fresh version appears only when the change scope reports
 * a change, so comparing versions before and after a call shows whether the state moved.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace LanneTra.SharedConfig.Configuration.Tracking
{
	[DebuggerDisplay("{TrackItemExtensions.GetDiagnosticName(this)}  FullName:{this.fullName}")]
	internal sealed class PathItem : TrackItem < IPathState >
	{
		readonly DataItem<bool > exists;
		readonly DataItem<string > fullName;
		readonly DataItem<string > error;
		readonly ChangeTracker refreshTracker;
		/// <summary>
		/// The requested path, which Build resolves.
		/// </summary>
		string fullPathName; 
		/// <summary>
		/// The path last given to a DirectoryInfo; when it matches the requested path, ignoring
		/// case, Build refreshes that DirectoryInfo instead of making a new one.
		/// </summary>
		string lastFullPathName; 
		PathState state;

		public PathItem(TrackItemContext context) : base(context)
		{
			this.error = new DataItem<string >(context, null).Assign(nameof(PathItem) + nameof(error));
			this.fullName = new DataItem<string >(context, null).Assign(nameof(PathItem) + nameof(fullName));
			this.exists = new DataItem<bool >(context, null).Assign(nameof(PathItem) + nameof(exists));
			this.refreshTracker = new ChangeTracker(context);
			// Starts at version 0, and VersionCounter starts at 1, so the first state Build
			// publishes always compares newer.
			this.state = new PathState(this, 0, null, false, null, null);
		}

		public override long Version	{ get { return this.state.Version; } }

		IPathState Build(IChangeTracker localTracker, bool create)
		{
			// NeedRefresh as shown returns true, so the early return below is not taken.
			var forceRefresh = this.Context.NeedRefresh(this);
			using (var changer = this.refreshTracker.CreateScope())
			{
				var fullPathName = this.fullPathName; 
				var directoryInfo = this.state.DirectoryInfo;

				if(string.Equals(this.lastFullPathName, fullPathName, StringComparison.OrdinalIgnoreCase) && !forceRefresh)
					return this.state; 
				
				try
				{
					bool exists; 
					// lastFullPathName is set before the DirectoryInfo is built, so a path whose
					// constructor throws is still recorded. fullPathName then becomes absolute;
					// for example, logs resolves under the current directory.
					if(!string.Equals(this.lastFullPathName, fullPathName, StringComparison.OrdinalIgnoreCase))
					{
						this.lastFullPathName = fullPathName; 
						directoryInfo = new DirectoryInfo(fullPathName); 
						exists = directoryInfo.Exists; 
						fullPathName = directoryInfo.FullName;
					}
					else
					{
						// When no path has ever been set there is no DirectoryInfo, so the
						// directory counts as missing.
						if (directoryInfo != null)
						{
							directoryInfo.Refresh();
							exists = directoryInfo.Exists;
							fullPathName = directoryInfo.FullName;
						}
						else
						{
							exists = false;
						}
					}

					// Only the CreateDirectory calls create the directory, and the state is read
					// again afterwards because Create may fail.
					if (!exists && create && directoryInfo != null)
					{
						try
						{
							directoryInfo.Create();
						}
						catch (Exception exc)
						{
							this.error.Change(ChangeTracker.NoTracking, exc.Message, false);
						}
						
						directoryInfo.Refresh();
						exists = directoryInfo.Exists; 
						fullPathName = directoryInfo.FullName;
					}
					// Only fullName and exists report to the scope; error is written with
					// ChangeTracker.NoTracking.
					this.fullName.Change(changer, fullPathName, false);
					this.exists.Change(changer, exists, false);
					this.error.Change(ChangeTracker.NoTracking, null, false);
				}
				catch (Exception exc)
				{
					// Any failure, such as an invalid path, clears the name and existence and
					// drops the DirectoryInfo.
					this.fullName.Change(changer, null, false);
					this.exists.Change(changer, false, false);
					this.error.Change(ChangeTracker.NoTracking, exc.Message, false);
					directoryInfo = null; 
				}
				
				// Without a reported change, the previous PathState and its version are returned.
				// Otherwise a new one gets the next global version and marks the caller's tracker.
				if (changer.Changed)
				{
					this.state = new PathState(this, VersionCounter.GetNextVersion(), this.fullName.Data, this.exists.Data, this.error.Data, directoryInfo);
					localTracker?.MarkChanged(true);
				}

				return this.state;
			}
		}

		public IChangeItem<IPathState> CreateDirectory(IChangeTracker localTracker, ITrackItem<string> newPath)
		{
			if(newPath == null)
				throw new ArgumentNullException(nameof(newPath));
			// The changed flag compares versions around Build: old 0 and new 17 gives true, while
			// equal versions give false.
			var oldVersion = this.state.Version;
			// The path item's text goes straight into fullPathName.
			newPath.Shot(ChangeTracker.NoTracking, out var pathVersion, out this.fullPathName);
			var data = Build(localTracker, create: true);
			var thisVersion = data.Version;
			return new ChangeItem<IPathState>(data, thisVersion, thisVersion > oldVersion);
		}


		public IChangeItem<IPathState> CreateDirectory(IChangeTracker localTracker, string newPath)
		{
			var oldVersion = this.state.Version;
			this.fullPathName = newPath;
			var data = Build(localTracker, create: true);
			var thisVersion = data.Version;
			return new ChangeItem<IPathState>(data, thisVersion, thisVersion > oldVersion);
		}

		public IChangeItem<IPathState> CreateDirectory(IChangeTracker localTracker)
		{
			var oldVersion = this.state.Version;
			var data = Build(localTracker, create: true);
			var thisVersion = data.Version;
			return new ChangeItem<IPathState>(data, thisVersion, thisVersion > oldVersion);
		}


		/// <summary>
		/// Works the same as CreateDirectory but never creates the directory.
		/// </summary>
		public IChangeItem<IPathState> Change(IChangeTracker localTracker, ITrackItem<string> newPath)
		{
			if (newPath == null)
				throw new ArgumentNullException(nameof(newPath));
			var oldVersion = this.state.Version;
			newPath.Shot(ChangeTracker.NoTracking, out var pathVersion, out this.fullPathName); 
			var data = Build(localTracker, create: false);
			var thisVersion = data.Version;
			return new ChangeItem<IPathState>(data, thisVersion, thisVersion > oldVersion);
		}


		public IChangeItem<IPathState> Change(IChangeTracker localTracker, string newPath)
		{
			var oldVersion = this.state.Version;
			this.fullPathName = newPath;
			var data = Build(localTracker, create: false); 
			var thisVersion = data.Version;
			return new ChangeItem<IPathState>(data, thisVersion, thisVersion > oldVersion);
		}


		public IChangeItem<IPathState> Change(IChangeTracker localTracker, string newPath, out long version, out IPathState data)
		{
			var oldVersion = this.state.Version;
			this.fullPathName = newPath;
			data = Build(localTracker, create: false);
			version = data.Version; 
			return new ChangeItem<IPathState>(data, version, version > oldVersion);
		}

		public override void Shot(IChangeTracker localTracker, out long version, out IPathState data)
		{
			data = Build(localTracker, create: false);
			version = data.Version;
		}
	}
}
