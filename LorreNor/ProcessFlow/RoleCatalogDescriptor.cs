namespace LorreNor.ProcessFlow
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    ///   Описание каталога(папки) доменов доступа для процесса.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("//{Name}/")]
    public sealed class RoleCatalogDescriptor : MetadataElement
    {
        /// <summary>
        ///   Имя каталога доменов доступа.
        /// </summary>
        public string CatalogName
        {
            // CatalogName equals Name, and DomainGroupDescriptor.Path builds on it.
            get { return Name; }
        }

        /// <summary>
        ///   Коллекция доменов.
        /// </summary>
        public IEnumerable<DomainDescriptor> DomainList
        {
            // Only domains found with ScanScope.InCurrent are returned; other child kinds are
            // filtered out.
            get { return GetTypedChilds<DomainDescriptor>(ScanScope.InCurrent); }
        }
    }
}
