/*
 * Holds an immutable snapshot of a file's name parts, existence, check error, modification time
 * and length, stamped with a version. The snapshot also serves as its own track item, so Shot
 * returns its own version and value. GetActual instead asks the owner given at construction for
 * that owner's current state. Value equality and hashing cover the version and every file
 * attribute but leave out the owner and the FileInfo reference.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace LanneTra.SharedConfig.Configuration.Tracking
{
	[DebuggerDisplay("(FileState/{Version})  Exists:({Exists})  Modify:{Modify}  Length:{Length}  FullName:{FullName}")]
	internal readonly struct FileState : IFileState, ITrackItem<IFileState>, IEquatable<FileState>
	{
		private readonly ITrackItem<IFileState> owner;
		private readonly long stateVersion;
		private readonly string fullName;
		private readonly string fileName;
		private readonly string directoryName;
		private readonly bool exists;
		private readonly string checkError;
		private readonly DateTime modify;
		private readonly long length;
		private readonly FileInfo fileInfo;

		public FileState(ITrackItem<IFileState> owner, long stateVersion, string fullName, string fileName, string directoryName, bool exists, string checkError, DateTime modify, long length, FileInfo fileInfo)
		{
			// A null owner is rejected here because GetActual calls straight into it.
			this.owner = owner ?? throw new ArgumentNullException(nameof(owner));
			this.stateVersion = stateVersion;
			this.fullName = fullName;
			this.fileName = fileName;
			this.directoryName = directoryName;
			this.exists = exists;
			this.checkError = checkError;
			this.modify = modify;
			this.length = length;
			this.fileInfo = fileInfo;
		}

		#region IFileState interface implementation

		public long Version => stateVersion;

		public string FullName => fullName;

		public string FileName => fileName;

		public string DirectoryName => directoryName;

		public bool Exists => exists;

		public string CheckError => checkError;

		public DateTime Modify => modify;

		public long Length => length;

		public FileInfo FileInfo => fileInfo;

		#endregion

		public IFileState GetActual(IChangeTracker tracker)
		{
			// Only the owner's data is returned; the version the owner reports is discarded.
			owner.Shot(tracker, out long v, out IFileState d);
			return d;
		}

		#region Implementation of ITrackItem<out IFileState>

		public void Shot(IChangeTracker localTracker, out long version, out IFileState data)
		{
			version = Version;
			// Assigning the struct to the interface boxes a copy, and since the struct is readonly
			// that copy cannot change afterwards.
			data = this;
		}

		#endregion

		#region Equality members

		public bool Equals(FileState other)
		{
			// Static string.Equals lets null names on either side compare without throwing. Owner
			// and fileInfo are not compared, so snapshots from different owners with the same
			// fields count as equal.
			return stateVersion == other.stateVersion &&
			       string.Equals(fullName, other.fullName) &&
			       string.Equals(fileName, other.fileName) &&
			       string.Equals(directoryName, other.directoryName) &&
			       exists == other.exists &&
			       string.Equals(checkError, other.checkError) &&
			       modify.Equals(other.modify) &&
			       length == other.length;
		}

		public override bool Equals(object obj)
		{
			return obj is FileState state && Equals(state);
		}

		public override int GetHashCode()
		{
			// unchecked lets the multiply-by-397 steps wrap on overflow instead of throwing in a
			// checked build; null strings contribute 0, matching how Equals treats them.
			unchecked
			{
				var hashCode = stateVersion.GetHashCode();
				hashCode = (hashCode * 397) ^ (fullName != null ? fullName.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (fileName != null ? fileName.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (directoryName != null ? directoryName.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ exists.GetHashCode();
				hashCode = (hashCode * 397) ^ (checkError != null ? checkError.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ modify.GetHashCode();
				hashCode = (hashCode * 397) ^ length.GetHashCode();
				return hashCode;
			}
		}

		public static bool operator ==(FileState left, FileState right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(FileState left, FileState right)
		{
			return !left.Equals(right);
		}

		#endregion
	}
}
