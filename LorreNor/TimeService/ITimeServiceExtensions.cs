using System;

namespace LorreNor.TimeService
{
    /// <summary>
    /// Every method builds a fixed-offset zone with no daylight rules. ObjectTimeZone returns the
    /// same offset whatever time it is given, so DateTime.Now does not change the result for it.
    /// CreateCustomTimeZone throws ArgumentException unless the offset is whole minutes within ±14
    /// hours.
    /// </summary>
    public static class ITimeServiceExtensions
    {
        /// <summary>
        /// Конвертация локальной даты и времени, между таймзонами
        /// </summary>
        /// <param name="dateTime">Локальная(а) дата(а) и время, которого(ых) необходимо конвертировать</param>
        /// <param name="sourceTimeZone">Начальная зона</param>
        /// <param name="destinationTimeZone">Искомая зона</param>
        /// <returns>Дату(ы) и время указанное(ых) в конечной таймзоне</returns>
        public static DateTime ConvertLocalTime(this ITimeService timeservice, DateTime dateTime, ObjectTimeZone sourceTimeZone, ObjectTimeZone destinationTimeZone)
        {
            var start = TimeZoneInfo.CreateCustomTimeZone("id", sourceTimeZone.GetUtcOffset(DateTime.Now), "id", "id");
            var end = TimeZoneInfo.CreateCustomTimeZone("id", destinationTimeZone.GetUtcOffset(DateTime.Now), "id", "id");

            // Rebuilding the value drops sub-second parts and sets Kind to Unspecified, which
            // ConvertTime requires when the source zone is neither Local nor UTC. For example,
            // 10:00:30.750 converted from +03:00 to +05:00 gives 12:00:30.
            var convertingDate = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, DateTimeKind.Unspecified);
            return TimeZoneInfo.ConvertTime(convertingDate, start, end);
        }

        /// <summary>
        /// Конвертация локальной даты и времени, в определенную таймзону
        /// </summary>
        /// <param name="dateTime">Локальная(а) дата(а) и время, которого(ых) необходимо конвертировать</param>
        /// <param name="destinationTimeZone">Искомая зона</param>
        /// <returns>Дату(ы) и время указанное(ых) в конечной таймзоне</returns>
        public static DateTime ConvertLocalTime(this ITimeService timeservice, DateTime dateTime, ObjectTimeZone destinationTimeZone)
        {
            var end = TimeZoneInfo.CreateCustomTimeZone("id", destinationTimeZone.GetUtcOffset(DateTime.Now), "id", "id");

            // An Unspecified value is read as the machine's local time, including its daylight
            // rules.
            var convertingDate = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, DateTimeKind.Unspecified);
            return TimeZoneInfo.ConvertTime(convertingDate, TimeZoneInfo.Local, end);
        }

        /// <summary>
        /// Конвертация Utc даты и времени, в определенную таймзону
        /// </summary>
        /// <param name="dateTime">Utc дата(ы) и время, которого(ых) необходимо конвертировать</param>
        /// <param name="destinationTimeZone">Искомая зона</param>
        /// <returns>Дату(ы) и время указанное(ых) в конечной таймзоне</returns>
        public static DateTime ConvertUtcTime(this ITimeService timeservice, DateTime dateTime, ObjectTimeZone destinationTimeZone)
        {
            var end = TimeZoneInfo.CreateCustomTimeZone("id", destinationTimeZone.GetUtcOffset(DateTime.Now), "id", "id");

            // Kind is forced to Utc whatever it was on input, and milliseconds are dropped.
            var convertingDate = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, DateTimeKind.Utc);
            return TimeZoneInfo.ConvertTimeFromUtc(convertingDate, end);
        }

        /// <summary>
        /// Конвертация времени с учетом таймзоны, к определенной таймзоне
        /// </summary>
        /// <param name="dateTime">Utc дата(ы) и время, которого(ых) необходимо конвертировать</param>
        /// <param name="destinationTimeZone">Искомая зона</param>
        /// <returns>Дату(ы) и время указанное(ых) в конечной таймзоне</returns>
        public static DateTimeOffset ConvertFullTime(this ITimeService timeservice, DateTimeOffset dateTime, ObjectTimeZone destinationTimeZone)
        {
            var end = TimeZoneInfo.CreateCustomTimeZone("id", destinationTimeZone.GetUtcOffset(DateTime.Now), "id", "id");
            // The instant is kept and only the offset changes: 12:00 +00:00 into a +03:00 zone
            // gives 15:00 +03:00. Sub-second parts are kept here.
            return TimeZoneInfo.ConvertTime(dateTime, end);
        }
    }
}
