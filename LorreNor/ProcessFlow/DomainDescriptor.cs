namespace LorreNor.ProcessFlow
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    ///   Описание домена доступа для процесса.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("//{CatalogDescriptor.Name}/{Name}/")]
    public sealed class DomainDescriptor : MetadataElement
    {
        /// <summary>
        ///   Родительский каталог ролей.
        /// </summary>
        public RoleCatalogDescriptor CatalogDescriptor
        {
            // The cast throws InvalidCastException when the parent is some other element kind, and
            // yields null when there is no parent.
            get { return (RoleCatalogDescriptor)Parent; }
        }

        /// <summary>
        ///   Имя домена доступа.
        /// </summary>
        public string DomainName
        {
            get { return Name; }
        }

        /// <summary>
        /// Доменные группы.
        /// </summary>
        public IEnumerable<DomainGroupDescriptor> DomainItemList
        {
            // Only groups found with ScanScope.InCurrent are listed; other element kinds among the
            // children are skipped.
            get { return GetTypedChilds<DomainGroupDescriptor>(ScanScope.InCurrent); }
        }
    }
}
