/*
 * Returns a typed object time zone from a named provider for an object id, optionally at a
 * reference date.
 */
namespace LorreNor.TimeService
{
    public interface ITimeZoneCreatorService
    {
        TObjectType GetTimeZone<TObjectType>(string providerName, string objectId, System.DateTime referenceDate) 
            where TObjectType : ObjectTimeZone;

        TObjectType GetTimeZone<TObjectType>(string providerName, string objectId) 
            where TObjectType : ObjectTimeZone;
    }
}
