/*
 * Holds an immutable snapshot of a directory path: a version number, the full name, whether it
 * exists, error text and a DirectoryInfo, linked to the tracking item that produced it. Shot hands
 * back this same snapshot with its stored version. GetActual asks the owner for a current snapshot
 * through the given tracker. Equality and hashing cover every field except the owner.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace LanneTra.SharedConfig.Configuration.Tracking
{
    [DebuggerDisplay("(PathState/{" + nameof(Version) + "})" +
            "   Exists:({" + nameof(Exists) + "})" +
            "   Path:{" + nameof(FullName) + "} ")]
    internal readonly struct PathState : IPathState, IEquatable<PathState>
    {
        /// <summary>
        /// Used only by GetActual, and left out of Equals and GetHashCode, so snapshots from
        /// different owners with equal data compare equal.
        /// </summary>
        private readonly ITrackItem<IPathState> owner;

        private readonly long stateVersion;
        private readonly DirectoryInfo directoryInfo;
        private readonly string fullName;
        private readonly bool exists;
        private readonly string error;

        public PathState(ITrackItem<IPathState> owner, long stateVersion, string fullName, bool exists, string error, DirectoryInfo directoryInfo)
        {
            // A default(PathState) still has a null owner, so GetActual on it would fail.
            this.owner = owner ?? throw new ArgumentNullException(nameof(owner));

            this.stateVersion = stateVersion;
            this.fullName = fullName;
            this.exists = exists;
            this.error = error;
            this.directoryInfo = directoryInfo;
        }

        public static bool operator ==(PathState left, PathState right) => left.Equals(right);
        public static bool operator !=(PathState left, PathState right) => !left.Equals(right);

        #region IPathState Members

        public long Version => stateVersion;

        public DirectoryInfo DirectoryInfo => directoryInfo;

        public string FullName => fullName;

        public bool Exists => exists;

        public string Error => error;

        #endregion

        public IPathState GetActual(IChangeTracker tracker)
        {
            // The owner's reported version is discarded, since the returned snapshot exposes its
            // own Version.
            this.owner.Shot(tracker, out long _, out IPathState actual);
            return actual;
        }

        /// <summary>
        /// The tracker is ignored; a snapshot just reports itself.
        /// </summary>
        public void Shot(IChangeTracker localTracker, out long version, out IPathState data)
        {
            version = stateVersion;
            data = this;
        }

        #region equality

        /// <summary>
        /// DirectoryInfo is compared with object.Equals, which for DirectoryInfo is reference
        /// equality, so two separately created instances for the same path make snapshots unequal.
        /// </summary>
        public bool Equals(PathState other) =>
                    stateVersion == other.stateVersion &&
                    Equals(directoryInfo, other.directoryInfo) &&
                    fullName == other.fullName &&
                    exists == other.exists &&
                    error == other.error;

        public override bool Equals(object obj) => obj is PathState state && Equals(state);

        public override int GetHashCode()
        {
            var hashCode = stateVersion.GetHashCode();
            // Each field is multiplied in by 397 and XORed, with null fields adding 0.
            hashCode = (hashCode * 397) ^ (directoryInfo != null ? directoryInfo.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (fullName != null ? fullName.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ exists.GetHashCode();
            hashCode = (hashCode * 397) ^ (error != null ? error.GetHashCode() : 0);
            return hashCode;
        }

        #endregion
    }
}
