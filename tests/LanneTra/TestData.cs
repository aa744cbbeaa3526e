/*
 * Builds paths to data files kept in the same folder as the calling test source.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace Tests.LanneTra
{
    /// <summary>
    /// Files beside the test sources (tests/LanneTra).
    /// </summary>
    internal static class LanneTraTestData
    {
        /// <summary>
        /// CallerFilePath fills source with the caller's compile-time path, so callers pass only
        /// the file name.
        /// </summary>
        public static string Path(string name, [CallerFilePath] string source = null) =>
            System.IO.Path.Combine(System.IO.Path.GetDirectoryName(source), name);

        public static string Read(string name) => File.ReadAllText(Path(name));
    }
}
