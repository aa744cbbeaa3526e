/*
 * Covariant provider returning an ObjectTimeZone subtype for an object id, with or without a
 * reference date.
 */
namespace LorreNor.TimeService
{
    public interface ITimeZoneCreatorProvider<out TObjectType> : ITimeZoneCreatorProvider
        where TObjectType : ObjectTimeZone
    {
        TObjectType GetTimeZone(string objectId, System.DateTime referenceDate);
        TObjectType GetTimeZone(string objectId);
    }
}
