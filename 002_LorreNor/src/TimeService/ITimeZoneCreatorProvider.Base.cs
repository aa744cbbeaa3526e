namespace LorreNor.TimeService
{
    /// <summary>
    /// Общий (необобщенный) тип поставщиков часовых поясов объектов.
    /// </summary>
    public interface ITimeZoneCreatorProvider
    {
    }
}
