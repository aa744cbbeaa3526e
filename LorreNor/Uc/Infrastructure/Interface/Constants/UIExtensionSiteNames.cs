/*
 * Holds the main menu, toolbar and status UI extension site names, each equal to its field name.
 */
namespace LorreNor.Uc.Infrastructure.Interface.Constants
{
    public class UIExtensionSiteNames
    {
        public const string MainMenu = "MainMenu";
        public const string MainToolbar = "MainToolbar";
        public const string MainStatus = "MainStatus";

        public UIExtensionSiteNames()
        {
        }
    }
}
