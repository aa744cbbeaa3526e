namespace LorreNor.TimeService
{
    /// <summary>
    /// Необобщенная часть конвертера часовых поясов: позволяет держать конвертеры разных типов
    /// поясов в одном списке.
    /// </summary>
    interface ITimeZoneConverter
    {
    }

    /// <summary>
    /// Необобщенная часть поставщика часовых поясов объектов.
    /// </summary>
    public interface ITimeZoneCreatorProvider
    {
    }
}
