/*
 * Tracks the state of a file named by a path string and keeps an immutable FileState snapshot
 * whose version advances only when one of its parts changes. Change stores the requested path and
 * calls Build, and Shot calls Build with the last stored path. Build decides whether a rebuild is
 * due, reads a FileInfo and pushes each field into its own DataItem under one refresh scope. It
 * replaces the snapshot only if that scope saw a change. Exceptions become a message in
 * checkError, with the other fields reset.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace LanneTra.SharedConfig.Configuration.Tracking
{
	[DebuggerDisplay("{TrackItemExtensions.GetDiagnosticName(this)}  FullName:{this.fullName}")]
	internal sealed class FileItem : TrackItem<IFileState>
	{
		//======================================================================================================================
		private readonly DataItem<bool> exists;
		private readonly DataItem<long> length;
		private readonly DataItem<DateTime> modify;
		private readonly DataItem<string> checkError;
		private readonly DataItem<string> directoryName;
		private readonly DataItem<string> fileName;
		private readonly DataItem<string> fullName;
		/// <summary>
		/// Scope source for Build: each field update in one Build pass reports into a scope from
		/// this tracker, and that scope's Changed flag decides whether a new snapshot is made.
		/// </summary>
		private readonly ChangeTracker refreshTracker;

		/// <summary>
		/// inFullName is the path last handed to Change; lastFullName is the path Build last acted
		/// on, compared without case to detect a new path.
		/// </summary>
		private string inFullName;
		private string lastFullName;
		private FileState state;


		//---------------------------------------------------------------------
		public FileItem(TrackItemContext context) : base(context)
		{
			this.checkError = new DataItem<string>(context).Assign("FileItemcheckError");
			this.exists = new DataItem<bool>(context).Assign("FileItemexists");
			this.length = new DataItem<long>(context).Assign("FileItemlength");
			this.modify = new DataItem<DateTime>(context).Assign("FileItemmodify");
			this.directoryName = new DataItem<string>(context).Assign("FileItemdirectoryName");
			this.fileName = new DataItem<string>(context).Assign("FileItemfileName");
			this.fullName = new DataItem<string>(context).Assign("FileItemfullName");
			this.refreshTracker = new ChangeTracker(context);
			// Starting snapshot with version 0 and no FileInfo, which Build replaces on the first
			// pass whose scope sees a change.
			this.state = new FileState(this, 0, null!, null!, null!, false, null, DateTime.MinValue, 0, null!);
		}


		//---------------------------------------------------------------------
		public override long Version => state.Version;

		private IFileState Build(IChangeTracker localTracker)
		{
			using (var refreshScope = refreshTracker.CreateScope())
			{
				var lastFullName = this.inFullName;

				if (string.IsNullOrEmpty(lastFullName))
				{
					// An empty path seen again returns the current snapshot untouched; null and
					// empty compare as different here, so switching between them reruns the reset.
					if (string.Equals(lastFullName, this.lastFullName, StringComparison.OrdinalIgnoreCase))
						return state;

					this.lastFullName = lastFullName;
					// checkError is written with ChangeTracker.NoTracking rather than the refresh
					// scope, so the scope's Changed flag is driven by the other fields alone.
					this.checkError.Change(ChangeTracker.NoTracking, "Имя файла и директории не может быть пустым");
					this.directoryName.Change(refreshScope, null!);
					this.fileName.Change(refreshScope, null!);
					this.fullName.Change(refreshScope, null!);
					this.exists.Change(refreshScope, false);
					this.modify.Change(refreshScope, DateTime.MinValue);
					this.length.Change(refreshScope, 0);

					if (refreshScope.Changed)
					{
						this.state = new FileState(this, VersionCounter.GetNextVersion(), fullName.Data, fileName.Data, directoryName.Data, exists.Data, checkError.Data, modify.Data, length.Data, null);
						localTracker?.MarkChanged(true);
					}
					return state;
				}

				bool needCreate = !string.Equals(lastFullName, this.lastFullName, StringComparison.OrdinalIgnoreCase);
				this.lastFullName = lastFullName;
				// For an unchanged path a rebuild happens only when the context asks for a refresh
				// of this item; otherwise the cached snapshot is returned without touching the
				// disk.
				bool needRefresh = needCreate || Context.NeedRefresh(this);
				if (!needRefresh) return state;

				var fileInfo = state.FileInfo;

				try
				{
					// A new FileInfo is made for a new path or when an earlier failure dropped it;
					// otherwise the cached one is refreshed to reread the file system.
					if (needCreate || fileInfo == null)
					{
						fileInfo = new FileInfo(lastFullName);
					}
					else
					{
						fileInfo.Refresh();
					}
					this.directoryName.Change(refreshScope, fileInfo.DirectoryName);
					this.fileName.Change(refreshScope, fileInfo.Name);
					this.fullName.Change(refreshScope, fileInfo.FullName);

					if (fileInfo.Exists)
					{
						this.checkError.Change(ChangeTracker.NoTracking, null);
						this.exists.Change(refreshScope, true);
						this.modify.Change(refreshScope, fileInfo.LastWriteTime);
						this.length.Change(refreshScope, fileInfo.Length);
					}
					else
					{
						this.checkError.Change(ChangeTracker.NoTracking, null);
						this.exists.Change(refreshScope, false);
						this.modify.Change(refreshScope, DateTime.MinValue);
						this.length.Change(refreshScope, 0);
					}
				}
				catch (Exception exception)
				{
					this.checkError.Change(ChangeTracker.NoTracking, exception.Message);
					this.directoryName.Change(refreshScope, null!);
					this.fileName.Change(refreshScope, null!);
					this.fullName.Change(refreshScope, null!);
					this.exists.Change(refreshScope, false);
					this.modify.Change(refreshScope, DateTime.MinValue);
					this.length.Change(refreshScope, 0);
					// Dropping the FileInfo makes the next rebuild create a fresh one.
					fileInfo = null;
				}

				if (refreshScope.Changed)
				{
					this.state = new FileState(this, VersionCounter.GetNextVersion(), fullName.Data, fileName.Data, directoryName.Data, exists.Data, checkError.Data, modify.Data, length.Data, fileInfo);
					localTracker?.MarkChanged(true);
				}
				return state;
			}
		}
		public IChangeItem<IFileState> Change(IChangeTracker localTracker, ITrackItem<string> newFullPath)
		{
			if (newFullPath == null) throw new ArgumentNullException(nameof(newFullPath));
			var prevVersion = state.Version;
			// The source path is read without reporting to any tracker, and its version is not
			// used.
			newFullPath.Shot(ChangeTracker.NoTracking, out long shotVersion, out this.inFullName);
			var snapshot = this.Build(localTracker);
			var newVersion = snapshot.Version;
			// Changed is true only when Build produced a snapshot with a higher version than the
			// one before the call.
			return new ChangeItem<IFileState>(snapshot, newVersion, newVersion > prevVersion);
		}
		public IChangeItem<IFileState> Change(IChangeTracker localTracker, string newFullPath)
		{
			var prevVersion = state.Version;
			this.inFullName = newFullPath;
			var snapshot = this.Build(localTracker);
			var newVersion = snapshot.Version;
			return new ChangeItem<IFileState>(snapshot, newVersion, newVersion > prevVersion);
		}

		public override void Shot(IChangeTracker localTracker, out long version, out IFileState data)
		{
			// Shot rebuilds too, so reading the item can touch the disk and replace the snapshot
			// when a refresh is due.
			data = Build(localTracker);
			version = data.Version;
		}
	} // class FileItem
}
