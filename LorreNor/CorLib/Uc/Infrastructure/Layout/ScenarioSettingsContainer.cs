using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.CorLib.Uc.Infrastructure.Layout
{
    sealed class ScenarioSettingsContainer : PanelSettingsContainer
    {
        /// <summary>
        /// Settings key; another key would not find settings stored under this one.
        /// </summary>
        public ScenarioSettingsContainer()
            : base("ScenarioSettings")
        {
        }
    }
}
