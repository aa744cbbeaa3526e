/*
 * Covariant converter yielding a typed time zone for an object at a date.
 */
using System;

namespace LorreNor.TimeService
{
    interface ITimeZoneConverter<out TTimeZone> : ITimeZoneConverter
    {
        TTimeZone Convert(string objectId, DateTime referenceDate, TimeZoneMap timeZoneMap);
    }
}
