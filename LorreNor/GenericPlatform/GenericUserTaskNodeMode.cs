/*
 * Keeps shared task-node modes grouped by block name, so a block and a mode key resolve to one
 * object that also records whether it can execute. Each Factory holds a case-insensitive
 * key-to-mode map seeded with a default mode, and later requests for a stored key return that
 * instance unchanged. The static constructor creates five factories but registers only "Regular",
 * "Widget", "Report" and "Analytic" in Blocks. The static TryGetMode therefore finds modes only
 * for those four block names.
 */
namespace LorreNor.GenericPlatform
{
    using System;
    using System.Collections.Concurrent;

    public abstract class GenericUserTaskNodeMode
    {
        #region Static members

        /// <summary>
        /// The static fields have no initializers, so their position below this constructor does
        /// not matter; it alone assigns them before the type is first used.
        /// </summary>
        static GenericUserTaskNodeMode()
        {
            Blocks = new ConcurrentDictionary<string, Factory>();
            // Each factory here uses one icon for both the enabled and disabled states, so
            // canExecute sets CanExecute but not the icon; "Report" reuses the Regular icon.
            RegularTask = new Factory("Regular", "DefaultMode", true, true, string.Empty, GenericUserTaskIcon.Regular, GenericUserTaskIcon.Regular);
            SingleTask = new Factory("Single", "DefaultMode", true, true, string.Empty, GenericUserTaskIcon.Single, GenericUserTaskIcon.Single);
            WidgetTask = new Factory("Widget", "DefaultMode", true, true, string.Empty, GenericUserTaskIcon.Widgets, GenericUserTaskIcon.Widgets);
            ReportTask = new Factory("Report", "DefaultMode", true, true, string.Empty, GenericUserTaskIcon.Regular, GenericUserTaskIcon.Regular);
            AnalyticTask = new Factory("Analytic", "DefaultMode", true, true, string.Empty, GenericUserTaskIcon.Analytic, GenericUserTaskIcon.Analytic);

            Blocks.TryAdd(RegularTask.BlockName, RegularTask);
            Blocks.TryAdd(WidgetTask.BlockName, WidgetTask);
            Blocks.TryAdd(ReportTask.BlockName, ReportTask);
            Blocks.TryAdd(AnalyticTask.BlockName, AnalyticTask);
        }

        private static readonly ConcurrentDictionary<string, Factory> Blocks;

        public static readonly Factory RegularTask;
        public static readonly Factory SingleTask;
        public static readonly Factory WidgetTask;
        public static readonly Factory ReportTask;
        public static readonly Factory AnalyticTask;

        /// <summary>
        /// Finds the factory by exact, case-sensitive block name, then the mode by case-insensitive
        /// key; a missing block gives false and a null mode.
        /// </summary>
        public static bool TryGetMode(string blockName, string modeKey, out GenericUserTaskNodeMode mode)
        {
            if (!Blocks.TryGetValue(blockName, out var factory))
            {
                mode = null;
                return false;
            }

            return factory.TryGetMode(modeKey, out mode);
        }

        #endregion

        private GenericUserTaskNodeMode(string blockName, string key, bool canExecute, bool visible, string description, GenericUserTaskIcon icon)
        {
            Icon = icon;
            BlockName = blockName;
            Key = key;
            CanExecute = canExecute;
            Visible = visible;
            Description = description;
        }

        internal string BlockName { get; }

        internal string Key { get; }

        internal GenericUserTaskIcon Icon { get; }

        /// <summary>
        /// Kept apart from Icon because the five-argument GetOrCreate takes the icon from the
        /// caller rather than deriving it from canExecute.
        /// </summary>
        internal bool CanExecute { get; }

        internal bool Visible { get; }

        internal string Description { get; }

        public sealed class Factory
        {
            private readonly GenericUserTaskIcon enableIcon;
            private readonly GenericUserTaskIcon disableIcon;

            private readonly ConcurrentDictionary<string, NodeMode> modes;

            #region .ctor

            internal Factory(string blockName, string defaultKey, bool defaultCanExecute, bool defaultVisible, string defaultDescription, GenericUserTaskIcon enableIcon, GenericUserTaskIcon disableIcon)
            {
                if (defaultKey == null)
                    throw new ArgumentNullException(nameof(defaultKey));

                BlockName = blockName ?? throw new ArgumentNullException(nameof(blockName));

                modes = new ConcurrentDictionary<string, NodeMode>(StringComparer.OrdinalIgnoreCase);

                this.enableIcon = enableIcon;
                this.disableIcon = disableIcon;

                // defaultCanExecute both sets the flag and picks the icon; on the new map GetOrAdd
                // always stores this node, so Default is this node.
                var defaultNode = new NodeMode(BlockName, defaultKey, defaultCanExecute, defaultVisible, defaultDescription, defaultCanExecute ? this.enableIcon : this.disableIcon);
                Default = modes.GetOrAdd(defaultKey, defaultNode);
            }


            #endregion

            #region Properties

            public string BlockName { get; }

            public GenericUserTaskNodeMode Default { get; }

            #endregion

            #region [ Interface ]


            /// <summary>
            /// Only the first call for a key decides canExecute, visible, description and icon.
            /// Later calls get that same instance, even with different values or different key
            /// case. GetOrAdd settles races, so concurrent creators share one stored mode.
            /// </summary>
            public GenericUserTaskNodeMode GetOrCreate(string key, bool canExecute, bool visible, string description)
            {
                if (modes.TryGetValue(key, out var node))
                    return node;

                var newNode = new NodeMode(BlockName, key, canExecute, visible, description, canExecute ? enableIcon : disableIcon);
                node = modes.GetOrAdd(key, newNode);
                return node;
            }

            public GenericUserTaskNodeMode GetOrCreate(string key, bool canExecute, bool visible, string description, GenericUserTaskIcon icon)
            {
                if (modes.TryGetValue(key, out var node))
                    return node;

                var newNode = new NodeMode(BlockName, key, canExecute, visible, description, icon);
                node = modes.GetOrAdd(key, newNode);
                return node;
            }

            /// <summary>
            /// A null key makes the dictionary throw ArgumentNullException instead of returning
            /// false.
            /// </summary>
            public bool TryGetMode(string key, out GenericUserTaskNodeMode mode)
            {
                var isFound = modes.TryGetValue(key, out var node);
                mode = node;
                return isFound;
            }


            #endregion

        }

        private class NodeMode : GenericUserTaskNodeMode
        {
            public NodeMode(string blockName, string key, bool canExecute, bool visible, string description, GenericUserTaskIcon icon)
                : base(blockName, key, canExecute, visible, description, icon)
            {
            }
        }
    }
}
