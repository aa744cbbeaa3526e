/*
 * Models a time zone with one fixed UTC offset, which GetUtcOffset returns for every date. Local
 * conversion and daylight data use the adjustment rules of the system zone looked up by the id
 * "Russian Standard Time". That system zone is fetched lazily on first use and cached per
 * instance. SounTimeZone adds only a code string set at construction.
 */
using System;
using System.Linq;

namespace LorreNor.TimeService
{
    [Serializable]
    public class ObjectTimeZone : TimeZone
    {
        private TimeSpan utcOffset;
        /// <summary>
        /// Cache behind MoscowTimeZone; stays null until that property is first read.
        /// </summary>
        private TimeZoneInfo moscowTimeZone;
        public ObjectTimeZone(TimeSpan offset)
        {
            utcOffset = offset;
        }

        private TimeZoneInfo MoscowTimeZone
        {
            get
            {
                // The lookup runs once per instance, and later reads reuse the cached object.
                if (moscowTimeZone == null) 
                {
                    moscowTimeZone = TimeZoneInfo.FindSystemTimeZoneById("Russian Standard Time");
                }

                return moscowTimeZone;
            }
        }

        public override string StandardName
        {
            get { throw new NotImplementedException(); }
        }
        
        public override string DaylightName
        {
            get { throw new NotImplementedException(); }
        }

        public override TimeSpan GetUtcOffset(DateTime time)
        {
            return utcOffset;
        }

        public override DateTime ToLocalTime(DateTime time)
        {
            // Combines this instance's fixed offset with the system zone's adjustment rules. The
            // result applies those daylight shifts on top of utcOffset, not on the system zone's
            // own base offset.
            var convertTimeZone = TimeZoneInfo.CreateCustomTimeZone("Id", utcOffset, "Name", "Name", "Name", MoscowTimeZone.GetAdjustmentRules());
            return TimeZoneInfo.ConvertTime(time, convertTimeZone);
        }

        public override global::System.Globalization.DaylightTime GetDaylightChanges(int year)
        {
            // Takes the first rule whose start and end years bracket the requested year. If no
            // rule matches, the method returns null instead of a DaylightTime.
            var rule = MoscowTimeZone.GetAdjustmentRules().FirstOrDefault(r => r.DateStart.Year <= year && r.DateEnd.Year >= year);
            if (rule == null)
            {
                return null;
            }

            return new global::System.Globalization.DaylightTime(
                    new DateTime(year, rule.DaylightTransitionStart.Month, TransitionDay(rule.DaylightTransitionStart, year),
                        rule.DaylightTransitionStart.TimeOfDay.Hour, rule.DaylightTransitionStart.TimeOfDay.Minute,
                        rule.DaylightTransitionStart.TimeOfDay.Second),
                    new DateTime(year, rule.DaylightTransitionEnd.Month, TransitionDay(rule.DaylightTransitionEnd, year),
                        rule.DaylightTransitionEnd.TimeOfDay.Hour, rule.DaylightTransitionEnd.TimeOfDay.Minute,
                        rule.DaylightTransitionEnd.TimeOfDay.Second),
                    rule.DaylightDelta);
        }

        private static int TransitionDay(TimeZoneInfo.TransitionTime transition, int year)
        {
            if (transition.IsFixedDateRule)
            {
                return transition.Day;
            }

            var firstOfMonth = new DateTime(year, transition.Month, 1);
            // Finds the Week-th occurrence of DayOfWeek, and the +7 keeps the modulo non-negative.
            // Example: a month starting on Monday (1) with rule day Sunday (0) and Week 5 gives 1
            // + 6 + 28 = 35.
            int day = 1 + ((int)transition.DayOfWeek - (int)firstOfMonth.DayOfWeek + 7) % 7 + (transition.Week - 1) * 7;
            // Week 5 stands for the last occurrence: in a 31-day month, 35 overflows and drops
            // back to 28.
            if (day > DateTime.DaysInMonth(year, transition.Month))
            {
                day -= 7;
            }

            return day;
        }
    }

    [Serializable]
    public class SounTimeZone : ObjectTimeZone
    {
        public SounTimeZone(TimeSpan offset, string sounCode)
            : base(offset)
        {
            this.SounCode = sounCode;
        }

        public String SounCode { get; private set; }
    }
}
