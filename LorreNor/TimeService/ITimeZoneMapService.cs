namespace LorreNor.TimeService
{
    /// <summary>
    /// Internal, so only this assembly can request maps by classifier.
    /// </summary>
    interface ITimeZoneMapService
    {
        /// <summary>
        /// Возвращает карту времянных зон для указанного справочника
        /// </summary>
        TimeZoneMap GetMap(string classifier);
    }
}
