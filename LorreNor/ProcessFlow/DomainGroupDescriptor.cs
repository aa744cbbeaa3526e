/*
 * Describes an access-domain group as a child of a DomainDescriptor. It exposes its name, a path
 * built from the catalog, domain and group names, and its direct DomainItemDescriptor children.
 */
namespace LorreNor.ProcessFlow
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    ///   Описание доменной группы.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("://{DomainDescriptor.CatalogDescriptor.Name}/{DomainDescriptor.Name}/{GroupName}/")]
    public sealed class DomainGroupDescriptor : MetadataElement
    {
        /// <summary>
        ///   Родительский домен доменной группы.
        /// </summary>
        public DomainDescriptor DomainDescriptor
        {
            get { return (DomainDescriptor)Parent; }
        }

        /// <summary>
        ///   Имя доменной группы.
        /// </summary>
        public string GroupName
        {
            get { return Name; }
        }

        public string Path
        {
            // Example: catalog "Ops", domain "Main" and group "Readers" give
            // "://Ops/Main/Readers". The casts in DomainDescriptor and CatalogDescriptor throw
            // when the parent chain holds other types.
            get { return string.Format("://{0}/{1}/{2}", DomainDescriptor.CatalogDescriptor.CatalogName, DomainDescriptor.Name, GroupName); }
        }

        /// <summary>
        ///   Коллекция доменных элементов.
        /// </summary>
        public IEnumerable<DomainItemDescriptor> DomainItemList
        {
            get { return GetTypedChilds<DomainItemDescriptor>(ScanScope.InCurrent); }
        }
    }
}
