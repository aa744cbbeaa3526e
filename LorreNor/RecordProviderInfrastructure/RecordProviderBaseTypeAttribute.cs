/*
 * Attribute carrying a name and a RecordProviderTargetMask, both fixed at construction and exposed
 * through read-only properties.
 */
using System;
using LorreNor.Catalog;

namespace LorreNor.RecordProviderInfrastructure
{
    /// <summary>
    /// Allowed once per class or interface, and derived types do not inherit it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    internal sealed class RecordProviderBaseTypeAttribute : LogicalCatalogTypeAttribute
    {
        private readonly string name;

        private readonly RecordProviderTargetMask target;

        public RecordProviderBaseTypeAttribute(string name, RecordProviderTargetMask target)
        {
            this.name = name;
            this.target = target;
        }

        public string Name { get { return this.name; } }

        public RecordProviderTargetMask Target { get { return this.target; } }
    }
}
