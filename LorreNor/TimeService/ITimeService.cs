using System;

namespace LorreNor.TimeService
{
    /// <summary>
    /// Сервис, который предоставляет унифицированный интерфейс доступа ко времени
    /// </summary>
    public interface ITimeService
    {
        /// <summary>
        /// Стартовое UTC время
        /// </summary>
        DateTime StartServiceUtcTime { get; }
        /// <summary>
        /// Стартововое системное время
        /// </summary>
        DateTime StartServiceSystemTime { get; }
        /// <summary>
        /// Стартовое время вычислилтеля
        /// </summary>
        DateTime StartServiceLocalComputerTime { get; }
        /// <summary>
        /// DateTime results carry no offset; check each value's Kind rather than assuming UTC or
        /// local.
        /// </summary>
        DateTime GetUtcTime();
        DateTime GetSystemTime();
        DateTime GetUserTime();
        DateTime GetLocalComputerTime();
        /// <summary>
        /// Takes System.TimeZone and returns DateTimeOffset, so the result carries its offset from
        /// UTC.
        /// </summary>
        DateTimeOffset GetLocalTime(TimeZone zone);
    }
}
