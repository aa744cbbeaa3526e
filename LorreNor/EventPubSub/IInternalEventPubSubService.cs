namespace LorreNor.EventPubSub
{
    /// <summary>Этот класс описывает внутренний универсальный сервис организации подписок на события, сигнализирующие изменения в системе.</summary>
    internal interface IInternalEventPubSubService
    {
        /// <summary>
        /// Null when no distributor is attached; callers must check before use.
        /// </summary>
        IEventMessageDistributor? Distributor { get; }
    }
}
