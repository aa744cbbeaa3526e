/*
 * Picks path comparison rules once, in the static constructor: case-insensitive invariant culture
 * on Windows, case-sensitive invariant culture elsewhere; Compare and Equals delegate to the
 * chosen comparer.
 */
using System;
using System.Runtime.InteropServices;

namespace LanneTra.Configuration.Inventory
{
    internal static class PathStringComparer
    {
        public static StringComparer DefaultComparer;
        /// <summary>
        /// Paired with DefaultComparer for string.Equals overloads that take a StringComparison,
        /// such as file-name matching in TryFindFile.
        /// </summary>
        public static StringComparison DefaultComparison;

        static PathStringComparer()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                DefaultComparer = StringComparer.InvariantCultureIgnoreCase;
                DefaultComparison = StringComparison.InvariantCultureIgnoreCase;
            }
            else
            {
                DefaultComparer = StringComparer.InvariantCulture;
                DefaultComparison = StringComparison.InvariantCulture;
            }
        }

        public static int Compare(string xPath, string yPath) => DefaultComparer.Compare(xPath, yPath);

        public static bool Equals(string path1, string path2) => DefaultComparer.Equals(path1, path2);
    }
}
