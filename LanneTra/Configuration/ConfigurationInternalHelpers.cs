/*
 * Builds a change fingerprint for a file from its size and timestamps.
 */
using System.IO;

namespace LanneTra.Configuration
{
    internal static class ConfigurationInternalHelpers
    {
        /// <summary>
        /// A null file gives 0. Otherwise length, creation ticks and last-write ticks are folded
        /// with multiply-by-397 and XOR, so a change to any of them normally changes the result.
        /// Overflow wraps silently.
        /// </summary>
        public static long GetHashCode(FileInfo fileInfo)
        {
            if (fileInfo == null)
                return 0;

            var hashCode = fileInfo.Length;

            hashCode = (hashCode * 397) ^ fileInfo.CreationTimeUtc.Ticks;
            hashCode = (hashCode * 397) ^ fileInfo.LastWriteTimeUtc.Ticks;

            return hashCode;
        }
    }
}
