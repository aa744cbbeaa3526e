namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Узел обмена сообщениями платформы, публикуемый в сервисах корневого окружения подсистем.
    /// </summary>
    public sealed class GenericCommunicationHub
    {
    }
}
