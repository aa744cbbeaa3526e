/*
 * Holds the single navigation node visualisation provider identifier as a string constant.
 */
namespace LorreNor.Uc.Infrastructure.Interface.Constants
{
    public sealed class NavigationNodeVisualisationProviderNames
    {
        public const string StandartProvider = "NavigationNodeVisualisationProvider: LorreNor.UnifiedClient.Standart";
    }
}
