/*
 * Combines a directory path and a file name, or takes a full path directly, into one normalized
 * full path with its own version. Each setter ignores values equal under the chosen comparison,
 * stamps the changed part from a private counter and runs Build. Build recomputes the full path
 * only when path or file was set after the last full set. It then normalizes the path with
 * Path.GetFullPath and draws a new published version only when the result differs from the
 * previously published text. Shot returns the current full path and version without rebuilding.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace LanneTra.SharedConfig.Configuration.Tracking
{
	[DebuggerDisplay("(FilePathItem/{this.Version})  FullName:{this.full}")]
	internal sealed class FilePathItem : TrackItem<string>
	{
		//======================================================================================================================
		private readonly StringComparison comparison;
		/// <summary>
		/// Local counter that orders setter calls; it only ranks path, file and full against each
		/// other and is separate from the published Version.
		/// </summary>
		private long versionCounter;

		private string path;
		private string file;
		private string full;
		private string publishedFull;

		/// <summary>
		/// Stamp of the last set of each part; the Processed fields below record which stamps Build
		/// has already handled.
		/// </summary>
		private long pathCurrentVersion;
		private long fileCurrentVersion;
		private long fullCurrentVersion;

		private long pathProcessedVersion;
		private long fileProcessedVersion;
		private long fullProcessedVersion;

		/// <summary>
		/// Published version, drawn from VersionCounter each time the normalized full path text
		/// changes.
		/// </summary>
		private long currentVersion;


		//---------------------------------------------------------------------
		public FilePathItem(TrackItemContext context) : base(context)
		{
			// The default comparison ignores case, both in the setters and when deciding whether
			// the full path changed.
			this.comparison = StringComparison.OrdinalIgnoreCase;
		}
		public FilePathItem(TrackItemContext context, StringComparison comparison) : base(context)
		{
			this.comparison = comparison;
		}

		//---------------------------------------------------------------------
		public override long Version => currentVersion;

		private void Build(IChangeTracker localTracker)
		{
			bool pathProcessed = this.pathCurrentVersion == this.pathProcessedVersion;
			bool fileProcessed = this.fileCurrentVersion == this.fileProcessedVersion;
			bool fullProcessed = this.fullCurrentVersion == this.fullProcessedVersion;

			// Nothing has been set since the last Build, so there is nothing to recompute.
			if (pathProcessed && fileProcessed && fullProcessed)
				return;

			string oldFull = this.publishedFull;

			// The latest stamp wins: SetPath then SetFull keeps full as given, while SetFull then
			// SetFile recomputes it from path and file.
			if(pathCurrentVersion > fullCurrentVersion || fileCurrentVersion > fullCurrentVersion) // Нужно рассчитать полный путь
			{
				if (string.IsNullOrEmpty(file))
				{
					// With no file name the directory alone is the full path; a rooted file name
					// or a missing directory uses the file name as is.
					this.full = path;
				}
				else if (string.IsNullOrEmpty(path) || Path.IsPathRooted(file))
				{
					this.full = file;
				}
				else
				{
					this.full = Path.Combine(path, file);
				}
			}

			if (!string.IsNullOrEmpty(full)) // Очистка имени пути
			{
				// Normalizing turns relative input into an absolute path based on the process
				// current directory and resolves dot segments.
				this.full = Path.GetFullPath(full);
			}

			if (string.Equals(this.full, oldFull, this.comparison))
			{
				// A result equal to the published one under the comparison keeps the published
				// text, so case-only differences neither change Data nor draw a version.
				this.full = oldFull;
			}
			else
			{
				this.currentVersion = VersionCounter.GetNextVersion();
				this.publishedFull = this.full;
				localTracker?.MarkChanged(true);
			}

			// Marking all stamps processed makes later Build calls without a new setter a no-op.
			this.pathProcessedVersion = this.pathCurrentVersion;
			this.fileProcessedVersion = this.fileCurrentVersion;
			this.fullProcessedVersion = this.fullCurrentVersion;
		}


		//---------------------------------------------------------------------
		public override void Shot(IChangeTracker localTracker, out long version, out string data)
		{
			version = currentVersion;
			data = this.full;
		}

		// Установка --------------------------------------------------------------------------------
		public FilePathItem SetPath(IChangeTracker localTracker, string value)
		{
			string newValue = value;
			// Equal input returns without stamping, so Build does not run and no version is drawn.
			if (string.Equals(path, newValue, this.comparison))
				return this;

			this.path = newValue;
			this.pathCurrentVersion = ++versionCounter;
			Build(localTracker);
			return this;
		}
		public FilePathItem SetPath(IChangeTracker localTracker, ITrackItem<string> value)
		{
			if (value == null) throw new ArgumentNullException(nameof(value));
			value.Shot(ChangeTracker.NoTracking, out long version, out string newValue);

			if (string.Equals(path, newValue, this.comparison))
				return this;

			this.path = newValue;
			this.pathCurrentVersion = ++versionCounter;
			Build(localTracker);
			return this;
		}

		public FilePathItem SetPath(IChangeTracker localTracker, IPathState value)
		{
			// A null path state clears the directory part.
			string newValue = value?.FullName;

			if(string.Equals(path, newValue, this.comparison))
				return this;

			this.path = newValue;
			this.pathCurrentVersion = ++versionCounter;
			Build(localTracker);
			return this;
		}
		public FilePathItem SetPath(IChangeTracker localTracker, IDataItem<IPathState> value)
		{
			if (value == null) throw new ArgumentNullException(nameof(value));

			value.Shot(ChangeTracker.NoTracking, out long version, out var refData);
			string newValue = refData?.FullName;

			if (string.Equals(path, newValue, this.comparison))
				return this;

			this.path = newValue;
			this.pathCurrentVersion = ++versionCounter;
			Build(localTracker);
			return this;
		}

		//---------------------------------------------------------------------
		public FilePathItem SetFile(IChangeTracker localTracker, string value)
		{
			string newValue = value;
			if (string.Equals(file, newValue, this.comparison))
				return this;

			this.file = newValue;
			this.fileCurrentVersion = ++versionCounter;
			Build(localTracker);
			return this;
		}
		public FilePathItem SetFile(IChangeTracker localTracker, ITrackItem<string> value)
		{
			if (value == null) throw new ArgumentNullException(nameof(value));
			value.Shot(ChangeTracker.NoTracking, out long version, out string newValue);

			if (string.Equals(file, newValue, this.comparison))
				return this;

			this.file = newValue;
			this.fileCurrentVersion = ++versionCounter;
			Build(localTracker);
			return this;
		}

		//---------------------------------------------------------------------
		public FilePathItem SetFull(IChangeTracker localTracker, string value)
		{
			string newValue = value;
			// Compares against the current full text, which after Build is the normalized form, so
			// passing back the same normalized path is ignored.
			if (string.Equals(this.full, newValue, this.comparison))
				return this;

			this.full = newValue;
			this.fullCurrentVersion = ++versionCounter;
			Build(localTracker);
			return this;
		}
		public FilePathItem SetFull(IChangeTracker localTracker, ITrackItem<string> value)
		{
			if (value == null) throw new ArgumentNullException(nameof(value));
			value.Shot(ChangeTracker.NoTracking, out long version, out string newValue);

			if (string.Equals(full, newValue, this.comparison))
				return this;

			this.full = newValue;
			this.fullCurrentVersion = ++versionCounter;
			Build(localTracker);
			return this;
		}
	} // class FilePathItem
}
