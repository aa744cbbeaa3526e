/*
 * Checks the time service's conversion of a local time from a UTC+3 object zone to a UTC+5 zone,
 * and of a UTC offset time into the UTC+3 zone.
 */
using System;
using LorreNor.TimeService;
using Xunit;

namespace Tests.TimeService
{
    public class TimeServiceTests
    {
        [Fact]
        public void LocalTimeIsConvertedBetweenObjectTimeZones()
        {
            ITimeService timeService = null;
            var moscow = new ObjectTimeZone(TimeSpan.FromHours(3));
            var yekaterinburg = new SounTimeZone(TimeSpan.FromHours(5), "6600");

            // 10:00:30.750 at UTC+3 is 12:00:30.750 at UTC+5; the expected value has no
            // milliseconds, so the result is cut to whole seconds.
            var converted = timeService.ConvertLocalTime(new DateTime(2026, 3, 1, 10, 0, 30, 750), moscow, yekaterinburg);

            Assert.Equal(new DateTime(2026, 3, 1, 12, 0, 30), converted);
            // 12:00 UTC is 15:00 at UTC+3.
            Assert.Equal(new DateTimeOffset(2026, 3, 1, 15, 0, 0, TimeSpan.FromHours(3)),
                timeService.ConvertFullTime(new DateTimeOffset(2026, 3, 1, 12, 0, 0, TimeSpan.Zero), moscow));
        }
    }
}
