namespace LorreNor.GenericHost
{
    /// <summary>
    /// Маркер сервиса, публикуемого хостом (доступного через <see cref="IPublishedServices"/>).
    /// </summary>
    public interface IPublishedService
    {
    }
}
