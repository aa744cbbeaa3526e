/*
 * Defines the names of configuration attribute namespaces together with one-letter short forms. It
 * also provides a read-only list of the named namespaces and a dictionary from each long name to
 * its short form.
 */
#region references

using System.Collections.Generic;
using System.Collections.ObjectModel;

#endregion

namespace LanneTra.Configuration
{
    internal static class ConfigurationNamespace
    {
        /// <summary>
        /// The empty namespace is not part of Namespaces or NamespacesAndShorts, so looking it up
        /// in the dictionary finds nothing.
        /// </summary>
        public static readonly string None = "";
        public static readonly string Application = "application";
        public static readonly string Block = "block";
        public static readonly string Extension = "extension";
        public static readonly string Metadata = "metadata";
        public static readonly string Dimension = "dimension";
        public static readonly string Information = "information";
        public static readonly string Preprocessing = "preprocessing";

        /// <summary>
        /// One-letter short forms, each paired with the long name above it in NamespacesAndShorts.
        /// </summary>
        public static readonly string ApplicationShort = "a";
        public static readonly string BlockShort = "b";
        public static readonly string ExtensionShort = "e";
        public static readonly string MetadataShort = "m";
        public static readonly string DimensionShort = "d";
        public static readonly string InformationShort = "i";
        public static readonly string PreprocessingShort = "p";

        /// <summary>
        /// Holds the seven named namespaces in declaration order behind a read-only wrapper, so
        /// callers cannot add or remove entries through it.
        /// </summary>
        public static readonly IReadOnlyCollection<string> Namespaces =
            new ReadOnlyCollection<string>(new[]
                                           {
                                               Application,
                                               Block,
                                               Extension,
                                               Metadata,
                                               Dimension,
                                               Information,
                                               Preprocessing
                                           });

        /// <summary>
        /// Keyed by long name, so the indexer throws for any name not listed here, including None.
        /// TryGetValue avoids that.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, string> NamespacesAndShorts =
            new Dictionary<string, string>()
            {
                { Application, ApplicationShort },
                { Block, BlockShort },
                { Extension, ExtensionShort },
                { Metadata, MetadataShort },
                { Dimension, DimensionShort },
                { Information, InformationShort },
                { Preprocessing, PreprocessingShort }
            };
    }
}
