namespace LorreNor.Regulations
{
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// Метаданные, описывающие элемент из определённой группы домена метаданных.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("//{DomainGroupDescriptor.DomainDescriptor.CatalogDescriptor.Name}/{DomainGroupDescriptor.DomainDescriptor.Name}/{DomainGroupDescriptor.GroupName}/[{ReferenceElement.Name}]")]
    public sealed class DomainItemDescriptor : MetadataElement
    {
        /// <summary>
        /// Создаёт экземпляр класса DomainItemDescriptor.
        /// </summary>
        public DomainItemDescriptor(MetadataElement referenceElement)
        {
            // A null reference element is rejected because the descriptor copies its Id and Name.
            if (referenceElement == null)
                throw new ArgumentNullException("referenceElement");

            ReferenceElement = referenceElement;
            // Registers this descriptor as a child of the referenced element, so the referenced
            // element lists it among its children.
            ReferenceElement.InternalChildren.Add(this);

            // The descriptor shares Id and Name with the referenced element, so lookups by either
            // find the same key.
            Id = referenceElement.Id;
            Name = referenceElement.Name;
        }

        /// <summary>
        /// Группа метаданных домена, с которой связан данный элемент метаданных.
        /// </summary>
        public DomainGroupDescriptor DomainGroupDescriptor
        {
            get { return (DomainGroupDescriptor)Parent; }
        }

        /// <summary>
        /// Метаданные, описываемые этим классом.
        /// </summary>
        public MetadataElement ReferenceElement
        { 
            get; private set; 
        }
    }
}
