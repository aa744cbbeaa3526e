/*
 * Abstract base for class attributes naming a record provider candidate, holding a name, a flag
 * for whether the class may turn out not to be a record provider, and a Kind. Its internal
 * constructor limits derivation to code that can see internal members.
 */
using System;
using LorreNor.Catalog;

namespace LorreNor.RecordProviderInfrastructure
{
    [LogicalCatalogSearchable]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public abstract class RecordProviderCandidateAttribute : LogicalCatalogTypeAttribute
    {
        private readonly bool canBeNotRecordProvider;

        private readonly string name;

        /// <summary>
        /// Unlike name and the flag, kind is mutable and stays null until the internal Kind setter
        /// assigns it.
        /// </summary>
        private string kind;

        internal RecordProviderCandidateAttribute(string name, bool canBeNotRecordProvider)
        {
            this.name = name;
            this.canBeNotRecordProvider = canBeNotRecordProvider;
        }

        #region properties

        public string Name { get { return this.name; } }

        internal string Kind
        {
            get { return this.kind; }
            set { this.kind = value; }
        }

        internal bool CanBeNotRecordProvider { get { return this.canBeNotRecordProvider; } }

        #endregion properties
    }
}
