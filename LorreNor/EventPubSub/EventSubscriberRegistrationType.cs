namespace LorreNor.EventPubSub
{
    /// <summary>Этот класс описывает тип регистрации подписчика на приём событий.</summary>
    public enum EventSubscriberRegistrationType
    {
        /// <summary>
        /// Registration kept for later deliveries.
        /// </summary>
        OnDemand    = 0,

        /// <summary>
        /// Registration made for a single call.
        /// </summary>
        PerCall     = 1
    }
}
