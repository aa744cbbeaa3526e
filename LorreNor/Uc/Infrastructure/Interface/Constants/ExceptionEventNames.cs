/*
 * Holds exception event identifiers as string constants, each the FixedPart text followed by a
 * suffix equal to the field name. They cover shell closing, localization and style loading,
 * subsystem setup, scenario and tree loading, favorites edits, node drawing, and the window and
 * window lifecycle service stages.
 */
namespace LorreNor.Uc.Infrastructure.Interface.Constants
{
    public class ExceptionEventNames
    {
        /// <summary>
        /// Public values spell this prefix out in full rather than building on it, so a change here
        /// does not reach them.
        /// </summary>
        private const string FixedPart = "ExceptionEventName: UnifiedClient.";

        public const string CloseShellWindow = "ExceptionEventName: UnifiedClient.CloseShellWindow";

        public const string LoadLocalizationFile = "ExceptionEventName: UnifiedClient.LoadLocalizationFile";

        public const string LoadLocalizationResource = "ExceptionEventName: UnifiedClient.LoadLocalizationResource";

        public const string LoadStyleLibrary = "ExceptionEventName: UnifiedClient.LoadStyleLibrary";

        /// <summary>
        /// This value differs from ExceptionPolicyNames.InitializeSubsystem, which has the same
        /// field name but holds a catalog path; the two are not interchangeable.
        /// </summary>
        public const string InitializeSubsystem = "ExceptionEventName: UnifiedClient.InitializeSubsystem";

        public const string PrepareApplicationWindowTitle = "ExceptionEventName: UnifiedClient.PrepareApplicationWindowTitle";


        public const string SelectScenario = "ExceptionEventName: UnifiedClient.SelectScenario";
        public const string LoadNavigationTree = "ExceptionEventName: UnifiedClient.LoadNavigationTree";
        public const string LoadFavoritesTree = "ExceptionEventName: UnifiedClient.LoadFavoritesTree";


        public const string ConnectToSubsystem = "ExceptionEventName: UnifiedClient.ConnectToSubsystem";
        public const string TryLaunchScenario = "ExceptionEventName: UnifiedClient.TryLaunchScenario";

        /// <summary>
        /// Favorites add and remove failures get separate identifiers.
        /// </summary>
        public const string TryAddNavigationNodeToFavorite = "ExceptionEventName: UnifiedClient.TryAddNavigationNodeToFavorite";
        public const string TryRemoveNavigationNodeFromFavorite = "ExceptionEventName: UnifiedClient.TryRemoveNavigationNodeFromFavorite";

        public const string NavigationNodeDrawing = "ExceptionEventName: UnifiedClient.NavigationNodeDrawing";


        /// <summary>
        /// Twelve window stage identifiers follow, in load, activate/deactivate and close/unload
        /// groups; each is a distinct string even where stage names are close, such as OnLoad,
        /// OnLoading and OnLoaded.
        /// </summary>
        public const string WindowOnLoad = "ExceptionEventName: UnifiedClient.WindowOnLoad";
        public const string WindowOnLoaded = "ExceptionEventName: UnifiedClient.WindowOnLoaded";
        public const string WindowOnLoading = "ExceptionEventName: UnifiedClient.WindowOnLoading";
        public const string WindowOnActivate = "ExceptionEventName: UnifiedClient.WindowOnActivate";
        public const string WindowOnDeactivate = "ExceptionEventName: UnifiedClient.WindowOnDeactivate";
        public const string WindowOnBeforeClosing = "ExceptionEventName: UnifiedClient.WindowOnBeforeClosing";
        public const string WindowOnChildClosed = "ExceptionEventName: UnifiedClient.WindowOnChildClosed";
        public const string WindowOnClosing = "ExceptionEventName: UnifiedClient.WindowOnClosing";
        public const string WindowOnClosed = "ExceptionEventName: UnifiedClient.WindowOnClosed";
        public const string WindowOnUnload = "ExceptionEventName: UnifiedClient.WindowOnUnload";
        public const string WindowOnUnloading = "ExceptionEventName: UnifiedClient.WindowOnUnloading";
        public const string WindowOnUnloaded = "ExceptionEventName: UnifiedClient.WindowOnUnloaded";

        /// <summary>
        /// Lifecycle service stages carry WindowLifecycleService in their suffix, so none of them
        /// equals a window identifier above.
        /// </summary>
        public const string WindowLifecycleServiceOnLoading = "ExceptionEventName: UnifiedClient.WindowLifecycleServiceOnLoading";
        public const string WindowLifecycleServiceOnLoaded = "ExceptionEventName: UnifiedClient.WindowLifecycleServiceOnLoaded";
        public const string WindowLifecycleServiceOnUnloading = "ExceptionEventName: UnifiedClient.WindowLifecycleServiceOnUnloading";
        public const string WindowLifecycleServiceOnUnloaded = "ExceptionEventName: UnifiedClient.WindowLifecycleServiceOnUnloaded";

        public const string WindowShow = "ExceptionEventName: UnifiedClient.WindowShow";

        /// <summary>
        /// The empty public constructor does nothing; the constants are read through the type name.
        /// </summary>
        public ExceptionEventNames()
        {
        }
    }
}
