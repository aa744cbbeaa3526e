namespace LorreNor.Script
{
    /// <summary>
    /// Маркер атрибутов, объявляющих класс контейнером команд сценариев.
    /// </summary>
    public interface IScriptCommandsContainerAttribute
    {
    }
}
