namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Вид счетчика мониторинга.
    /// </summary>
    public enum RealtimeMonitoringCounterKind
    {
        /// <summary>
        /// Zero, the default value, is Counter. The other kinds follow the usual metric kind names.
        /// </summary>
        Counter = 0,
        Gauge = 1,
        Histogram = 2,
        Summary = 3,
    }

    /// <summary>
    /// Режим раскрытия детальной информации мониторинга.
    /// </summary>
    public enum RealtimeMonitoringExpandDetailsSetting
    {
        /// <summary>
        /// Default, zero, leaves the details mode to the receiver. The other two values force
        /// details to be shown or hidden.
        /// </summary>
        Default = 0,
        ExpandDetails = 1,
        HideDetails = 2,
    }
}
