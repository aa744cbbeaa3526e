/*
 * Marks a class as a record provider with the given name, always passing false as the base's
 * canBeNotRecordProvider flag.
 */
using System;

namespace LorreNor.RecordProviderInfrastructure
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class RecordProviderAttribute : RecordProviderCandidateAttribute
    {
        public RecordProviderAttribute(string name)
            : base(name, false)
        {
        }
    }
}
