namespace LorreNor.GenericHost
{
    /// <summary>
    /// Инфраструктура песочниц платформы, публикуемая в сервисах корневого окружения подсистем.
    /// </summary>
    public sealed class SandboxInfrastructure
    {
    }
}
