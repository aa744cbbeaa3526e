namespace LorreNor.Regulations
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// Домен метаданных.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("//{CatalogDescriptor.Name}/{Name}/")]
    public sealed class DomainDescriptor : MetadataElement
    {
        /// <summary>
        /// Каталог метаданные для данного домена.
        /// </summary>
        public RoleCatalogDescriptor CatalogDescriptor
        {
            // A domain's parent is assumed to be a RoleCatalogDescriptor; any other parent makes
            // this cast throw InvalidCastException.
            get { return (RoleCatalogDescriptor)Parent; }
        }

        /// <summary>
        /// Имя домена метаданных.
        /// </summary>
        public string DomainName
        {
            get { return Name; }
        }

        /// <summary>
        /// Перечень групп, связанных с данным доменом.
        /// </summary>
        public IEnumerable<DomainGroupDescriptor> DomainItemList
        {
            // Direct children only, unlike the InParent scans used for activities.
            get { return GetTypedChilds<DomainGroupDescriptor>(ScanScope.InCurrent); }
        }
    }
}
