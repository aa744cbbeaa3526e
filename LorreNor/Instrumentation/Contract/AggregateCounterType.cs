namespace LorreNor.Instrumentation.Contract
{
    /// <summary>
    /// Тип агрегирующего счетчика.
    /// </summary>
    public enum AggregateCounterType
    {
        /// <summary>
        /// Минимум, максимум.
        /// </summary>
        MinMax,
        /// <summary>
        /// Минимум, максимум и среднее.
        /// </summary>
        Average,
    }
}
