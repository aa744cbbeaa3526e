/*
 * Holds two navigation node source identifiers, for tasks and help, as string constants.
 */
namespace LorreNor.Uc.Infrastructure.Interface.Constants
{
    public sealed class NavigationNodeSourceNames
    {
        public const string TaskSource = "NavigationNodeSource: LorreNor.UnifiedClient.TaskSource";
        public const string HelpSource = "NavigationNodeSource: LorreNor.UnifiedClient.HelpSource";
    }
}
