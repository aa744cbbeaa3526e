namespace LorreNor.GenericPlatform
{
    using System;

    /// <summary>
    /// Владелец элементов команд (активаторов и обработчиков), зарегистрированный в брокере.
    /// </summary>
    public interface IGenericCommandOwner : IDisposable
    {
        /// <summary>
        /// Порядковый номер владельца в брокере.
        /// </summary>
        Int64 Index { get; }

        /// <summary>
        /// Тип объекта-владельца.
        /// </summary>
        Type ObjectType { get; }

        /// <summary>
        /// Признак того, что владелец не разрушен и объект еще жив.
        /// </summary>
        Boolean IsAlive { get; }

        /// <summary>
        /// Брокер, в котором зарегистрирован владелец.
        /// </summary>
        GenericCommandBroker Broker { get; }
    }
}
