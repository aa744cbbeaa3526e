/*
 * Keeps shared folder-mode instances grouped by block name, so that a block and a mode key resolve
 * to one object. Each Factory holds a case-insensitive map from key to mode. It seeds that map
 * with a default mode when built, and afterwards returns the stored instance for a key instead of
 * building another. The static constructor creates the "Regular" factory and registers it in
 * Blocks. The static TryGetMode searches Blocks by block name first, then asks the found factory
 * for the mode key.
 */
namespace LorreNor.GenericPlatform
{
    using System;
    using System.Collections.Concurrent;

    public abstract class GenericUserTaskFolderMode
    {
        #region Static members

        /// <summary>
        /// Block names are matched with the dictionary's default comparer, which is case-sensitive,
        /// while mode keys inside a factory ignore case.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Factory> Blocks;
        public static readonly Factory RegularFolder;

        static GenericUserTaskFolderMode()
        {
            Blocks = new ConcurrentDictionary<string, Factory>();
            // The same icon is passed for the enabled and disabled states, so canExecute never
            // changes the icon of modes made by this factory's four-argument GetOrCreate.
            RegularFolder = new Factory("Regular", "DefaultMode", true, true, string.Empty, GenericUserTaskIcon.Regular, GenericUserTaskIcon.Regular);
            Blocks.TryAdd(RegularFolder.BlockName, RegularFolder);
        }

        /// <summary>
        /// An unknown block gives false with a null mode; a null blockName makes the dictionary
        /// throw ArgumentNullException.
        /// </summary>
        public static bool TryGetMode(string blockName, string modeKey, out GenericUserTaskFolderMode mode)
        {
            if (!Blocks.TryGetValue(blockName, out var factory))
            {
                mode = null;
                return false;
            }

            return factory.TryGetMode(modeKey, out mode);
        }

        #endregion

        /// <summary>
        /// Private, so only nested types can derive from this class; Factory builds every instance
        /// through FolderMode.
        /// </summary>
        private GenericUserTaskFolderMode(string blockName, string key, bool visible, string description, GenericUserTaskIcon icon)
        {
            Icon = icon;
            BlockName = blockName;
            Key = key;
            Visible = visible;
            Description = description;
        }

        internal string BlockName { get; }

        internal string Key { get; }

        internal GenericUserTaskIcon Icon { get; }

        internal bool Visible { get; }

        internal string Description { get; }

        public sealed class Factory
        {
            private readonly GenericUserTaskIcon enableIcon;
            private readonly GenericUserTaskIcon disableIcon;

            /// <summary>
            /// Keys are compared with OrdinalIgnoreCase, so "DefaultMode" and "defaultmode" reach
            /// the same mode.
            /// </summary>
            private readonly ConcurrentDictionary<string, FolderMode> modes;

            #region .ctor

            internal Factory(string blockName, string defaultKey, bool defaultCanExecute, bool defaultVisible, string defaultDescription, GenericUserTaskIcon enableIcon, GenericUserTaskIcon disableIcon)
            {
                if (defaultKey == null)
                    throw new ArgumentNullException(nameof(defaultKey));

                BlockName = blockName ?? throw new ArgumentNullException(nameof(blockName));

                modes = new ConcurrentDictionary<string, FolderMode>(StringComparer.OrdinalIgnoreCase);

                this.enableIcon = enableIcon;
                this.disableIcon = disableIcon;

                // Folder modes do not store canExecute; the flag only chooses between the enable
                // and disable icons.
                var defaultNode = new FolderMode(BlockName, defaultKey, defaultVisible, defaultDescription, defaultCanExecute ? this.enableIcon : this.disableIcon);
                // The map is new and empty here, so GetOrAdd always stores defaultNode and Default
                // is that same instance.
                Default = modes.GetOrAdd(defaultKey, defaultNode);
            }


            #endregion

            #region Properties

            public string BlockName { get; }

            public GenericUserTaskFolderMode Default { get; }

            #endregion

            #region [ Interface ]


            /// <summary>
            /// The first call for a key fixes its properties: GetOrCreate("Edit", true, ...)
            /// followed by GetOrCreate("EDIT", false, ...) returns the first mode with the enable
            /// icon. TryGetValue skips building a node when the key exists, and GetOrAdd makes
            /// racing callers all receive the one instance that was stored.
            /// </summary>
            public GenericUserTaskFolderMode GetOrCreate(string key, bool canExecute, bool visible, string description)
            {
                if (modes.TryGetValue(key, out var node))
                    return node;

                var newNode = new FolderMode(BlockName, key, visible, description, canExecute ? enableIcon : disableIcon);
                node = modes.GetOrAdd(key, newNode);
                return node;
            }

            /// <summary>
            /// Here the icon is taken as given instead of being chosen from canExecute; an existing
            /// key still returns the stored mode unchanged.
            /// </summary>
            public GenericUserTaskFolderMode GetOrCreate(string key, bool canExecute, bool visible, string description, GenericUserTaskIcon icon)
            {
                if (modes.TryGetValue(key, out var node))
                    return node;

                var newNode = new FolderMode(BlockName, key, visible, description, icon);
                node = modes.GetOrAdd(key, newNode);
                return node;
            }

            public bool TryGetMode(string key, out GenericUserTaskFolderMode mode)
            {
                var isFound = modes.TryGetValue(key, out var node);
                mode = node;
                return isFound;
            }


            #endregion

        }

        private class FolderMode : GenericUserTaskFolderMode
        {
            public FolderMode(string blockName, string key, bool visible, string description, GenericUserTaskIcon icon)
                : base(blockName, key, visible, description, icon)
            {
            }
        }
    }
}
