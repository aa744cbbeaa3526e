namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Представление словаря объектов, которые имеют формат пары ключ/значение.
    /// </summary>
    public interface IRealtimeMonitoringDictionary : IRealtimeMonitoringNamedItem
    {
        /// <summary>
        /// Добавляет новое значение в словарь.
        /// </summary>
        /// <param name="snapshotKeyValuePair">Описание значения.</param>
        void Add(IRealtimeMonitoringKeyValuePair snapshotKeyValuePair);
    }
}
