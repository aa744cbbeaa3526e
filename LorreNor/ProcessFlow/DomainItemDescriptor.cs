/*
 * Wraps another metadata element as an entry of a domain group. It copies that element's id and
 * name and registers itself among that element's internal children.
 */
namespace LorreNor.ProcessFlow
{
    using System;
    using System.Diagnostics;

    /// <summary>
    ///   Описание ролевой единицы
    /// </summary>
    [Serializable]
    [DebuggerDisplay("//{DomainGroupDescriptor.DomainDescriptor.CatalogDescriptor.Name}/{DomainGroupDescriptor.DomainDescriptor.Name}/{DomainGroupDescriptor.GroupName}/[{ReferenceElement.Name}]")]
    public sealed class DomainItemDescriptor : MetadataElement
    {
        public DomainItemDescriptor(MetadataElement referenceElement)
        {
            if (referenceElement == null) throw new ArgumentNullException("referenceElement");
            ReferenceElement = referenceElement;

            // A null element is rejected before this line. The item is added to the referenced
            // element's InternalChildren, and it takes that element's Id, so it shares the id of
            // the element it stands for.
            ReferenceElement.InternalChildren.Add(this);

            Id = referenceElement.Id;
            Name = referenceElement.Name;
        }

        public DomainGroupDescriptor DomainGroupDescriptor
        {
            get { return (DomainGroupDescriptor)Parent; }
        }

        /// <summary>
        ///   Ссылка на элемент операционной модели, использующий данный элемент.
        /// </summary>
        public MetadataElement ReferenceElement { get; private set; }
    }
}
