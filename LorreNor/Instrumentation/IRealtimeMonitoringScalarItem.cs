namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Метод мониторинга.
    /// </summary>
    public interface IRealtimeMonitoringScalarItem : IRealtimeMonitoringNamedItem
    {
        /// <summary>
        /// Value
        /// </summary>
        object Value { get; }
    }
}
