namespace LorreNor.GenericHost
{
    /// <summary>
    /// Сервис песочниц платформы, публикуемый в сервисах корневого окружения подсистем.
    /// </summary>
    public interface ISandboxService
    {
    }
}
