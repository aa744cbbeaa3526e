/*
 * Internal source of a time zone map.
 */
namespace LorreNor.TimeService
{
    interface ITimeZoneMapProvider
    {
        TimeZoneMap GetTimeZoneMap();
    }
}
