/*
 * Collects the source parts listed for a configuration file, whose file name is fixed by
 * PackageSourcesFileName, and keeps them in a fixed order for stable output. Each SourcePart pairs
 * an origin folder, a target directory and a source path that may be relative to the origin; the
 * RootFolder it is later given is the only mutable member. The comparer orders parts by origin,
 * then target, then source, using PathStringComparer's comparison mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LanneTra.Configuration.Inventory
{
    internal class PackageSourceParts
    {
        public const string PackageSourcesFileName = "configuration.inventory.yml";

        public PackageSourceParts(string configurationFilePath, SourcePart[] sources)
        {
            ConfigurationFilePath = configurationFilePath;
            Sources = sources;
            // Array.Sort works in place, so the caller's array is reordered too, and Sources is
            // that same array; a null array throws ArgumentNullException.
            Array.Sort(Sources, SourcePart.SourcePartComparer);
        }

        public string ConfigurationFilePath { get; }

        public SourcePart[] Sources { get; }

        public override string ToString()
        {
            return $"ConfigurationFilePath: {ConfigurationFilePath}, Sources: {String.Join(";", Sources.Select(x => x.ToString()))}";
        }
    }

    internal class SourcePart
    {
        private sealed class SourcePartRelationalComparer : IComparer<SourcePart>
        {
            public int Compare(SourcePart x, SourcePart y)
            {
                // Null parts sort before all others, and two nulls compare equal through
                // ReferenceEquals.
                if (ReferenceEquals(x, y)) return 0;
                if (ReferenceEquals(null, y)) return 1;
                if (ReferenceEquals(null, x)) return -1;
                int cmp1 = String.Compare(x.OriginPath, y.OriginPath, PathStringComparer.DefaultComparison);
                if (cmp1 != 0) return cmp1;
                int cmp2 = String.Compare(x.TargetDirectoryPath, y.TargetDirectoryPath, PathStringComparer.DefaultComparison);
                if (cmp2 != 0) return cmp2;
                return String.Compare(x.SourcePath, y.SourcePath, PathStringComparer.DefaultComparison);
            }
        }

        public static IComparer<SourcePart> SourcePartComparer { get; } = new SourcePartRelationalComparer();

        public readonly string OriginPath;
        public readonly string TargetDirectoryPath;
        public readonly string SourcePath;

        public Folder RootFolder { get; set; }

        public string GetSourceAbsolutePath()
        {
            // A rooted source path is returned as given, without normalization; otherwise it is
            // joined to OriginPath and GetFullPath resolves dot segments, e.g. origin "/repo/conf"
            // and source "../src" give "/repo/src". A relative OriginPath resolves against the
            // process's current directory.
            return Path.IsPathRooted(SourcePath) ? SourcePath : Path.GetFullPath(Path.Combine(OriginPath, SourcePath));
        }

        public SourcePart(string originPath, string targetDirectoryPath, string sourcePath)
        {
            OriginPath = originPath;
            TargetDirectoryPath = targetDirectoryPath;
            SourcePath = sourcePath;
        }

        public override string ToString()
        {
            return $"OriginPath: {OriginPath}, SourcePath: {SourcePath}, TargetDirectoryPath: {TargetDirectoryPath}";
        }
    }
}
