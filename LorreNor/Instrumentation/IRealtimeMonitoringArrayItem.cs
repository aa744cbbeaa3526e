using System;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// A named monitoring item holding an array. ElementType describes the items stored in Values.
    /// </summary>
    public interface IRealtimeMonitoringArrayItem : IRealtimeMonitoringNamedItem
    {
        /// <summary>
        /// Коллекция значений.
        /// </summary>
        Array Values { get; }

        /// <summary>
        /// Тип элементов хранящихся в коллекции.
        /// </summary>
        Type ElementType { get; }
    }
}
