namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Базовый класс политик платформы.
    /// </summary>
    public abstract class GenericPolicy
    {
    }

    /// <summary>
    /// Политика задания, по которой задания публикуются (их можно выбрать через сервис заданий).
    /// </summary>
    public interface IPublishedGenericUserTaskPolicy
    {
    }

    /// <summary>
    /// Политика задания, которая попадает в список опубликованных политик узла.
    /// </summary>
    public interface IPublishedGenericUserTaskFilterPolicy
    {
    }
}
