namespace LorreNor.Regulations
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// Каталог метаданных, определённых в регламенте.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("//{Name}/")]
    public sealed class RoleCatalogDescriptor : MetadataElement
    {
        /// <summary>
        /// Имя каталога.
        /// </summary>
        public string CatalogName
        {
            // Alias for Name, used as the first segment of group paths.
            get { return Name; }
        }

        /// <summary>
        /// Домены метаданных.
        /// </summary>
        public IEnumerable<DomainDescriptor> DomainList
        {
            // Direct domain children of this catalog only.
            get { return GetTypedChilds<DomainDescriptor>(ScanScope.InCurrent); }
        }
    }
}
