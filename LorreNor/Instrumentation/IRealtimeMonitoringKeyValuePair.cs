namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Описывает структуру объекта ключ/значение.
    /// </summary>
    public interface IRealtimeMonitoringKeyValuePair : IRealtimeMonitoringNamedItem
    {
        /// <summary>
        /// Возвращает ключ объекта.
        /// </summary>
        IRealtimeMonitoringNamedItem Key { get;  }

        /// <summary>
        /// Возвращает значение объекта.
        /// </summary>
        IRealtimeMonitoringNamedItem Value { get; }
    }
}
