namespace LorreNor.Regulations
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// Группа метаданных домена.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("://{DomainDescriptor.CatalogDescriptor.Name}/{DomainDescriptor.Name}/{GroupName}/")]
    public sealed class DomainGroupDescriptor : MetadataElement
    {
        /// <summary>
        /// Домен метаданных, с которыми связана данная группа метаданных.
        /// </summary>
        public DomainDescriptor DomainDescriptor
        {
            // Throws InvalidCastException if the parent is not a DomainDescriptor.
            get { return (DomainDescriptor)Parent; }
        }

        /// <summary>
        /// Имя группы метаданных.
        /// </summary>
        public string GroupName
        {
            get { return Name; }
        }

        /// <summary>
        /// Путь до данного элемента.
        /// </summary>
        public string Path
        {
            // Builds a path like "://catalog/domain/group"; it throws if the parent chain is
            // incomplete.
            get { return string.Format("://{0}/{1}/{2}", DomainDescriptor.CatalogDescriptor.CatalogName, DomainDescriptor.Name, GroupName); }
        }

        /// <summary>
        /// Перечень метаданных группы.
        /// </summary>
        public IEnumerable<DomainItemDescriptor> DomainItemList
        {
            // Only the group's direct item children are listed.
            get { return GetTypedChilds<DomainItemDescriptor>(ScanScope.InCurrent); }
        }
    }
}
