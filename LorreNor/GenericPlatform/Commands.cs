/*
 * Holds the shared Exit and Print command definitions, each obtained from the current broker.
 */
namespace LorreNor.GenericPlatform
{
    public class Commands
    {
        public static readonly ExitCommand Exit = GenericCommandBroker.Current.EnsureCommand<ExitCommand>();
        public static readonly PrintCommand Print = GenericCommandBroker.Current.EnsureCommand<PrintCommand>();
    }
}
