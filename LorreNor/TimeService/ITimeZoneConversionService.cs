/*
 * Registers converters per time zone type and converts an object id at a date with a zone map.
 */
using System;

namespace LorreNor.TimeService
{
    interface ITimeZoneConversionService
    {
        void AddConverter<TTimeZone>(ITimeZoneConverter<TTimeZone> converter);
        TTimeZone Convert<TTimeZone>(string objectId, DateTime referenceDate, TimeZoneMap timeZoneMap);
    }
}
