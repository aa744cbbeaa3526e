namespace LorreNor.TimeService
{
    /// <summary>
    /// Общий (необобщенный) тип конвертеров часовых поясов: по нему конвертеры разных типов поясов хранятся вместе.
    /// </summary>
    interface ITimeZoneConverter
    {
    }
}
