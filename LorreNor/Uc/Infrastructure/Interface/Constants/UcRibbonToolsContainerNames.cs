/*
 * Holds ribbon tool container identifiers, each the FixedPart text followed by a suffix equal to
 * the field name, written out in full.
 */
namespace LorreNor.Uc.Infrastructure.Interface.Constants
{
    public class UcRibbonToolsContainerNames
    {
        private const string FixedPart = "UcRibbonToolsContainer: LorreNor.UnifiedClient.";

        /// <summary>
        /// Three application menu areas: footer, left and right.
        /// </summary>
        public const string ApplicationMenuFooter = "UcRibbonToolsContainer: LorreNor.UnifiedClient.ApplicationMenuFooter";
        public const string ApplicationMenuLeft = "UcRibbonToolsContainer: LorreNor.UnifiedClient.ApplicationMenuLeft";
        public const string ApplicationMenuRight = "UcRibbonToolsContainer: LorreNor.UnifiedClient.ApplicationMenuRight";

        /// <summary>
        /// The quick access toolbar and its context menu are separate containers with distinct
        /// identifiers.
        /// </summary>
        public const string QuickAccessToolBar = "UcRibbonToolsContainer: LorreNor.UnifiedClient.QuickAccessToolBar";

        public const string QuickAccessToolBarContextMenu = "UcRibbonToolsContainer: LorreNor.UnifiedClient.QuickAccessToolBarContextMenu";


        public const string TabItemToolBar = "UcRibbonToolsContainer: LorreNor.UnifiedClient.TabItemToolBar";

        public UcRibbonToolsContainerNames()
        {
        }

    }
}
