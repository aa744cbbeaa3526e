/*
 * Holds the single window info message identifier as a string constant.
 */
namespace LorreNor.Uc.Infrastructure.Interface.Constants
{
    public class WindowInfoMessagesNames
    {
        public const string WindowInfoHasChilds = "WindowInfo: HasChilds";

    }
}
