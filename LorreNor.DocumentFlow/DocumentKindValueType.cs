using System;
using LorreNor.GenericPlatform.Entities;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Тип значения атрибута экземпляра типа <see cref="Entity" />, хранящий экземпляр типа <see cref="DocumentKind">DocumentKind</see>.
    /// </summary>
    [PublishedType("DocumentKind", "1.0", DisplayName = @"описатель типа документа")]
    [Serializable]
    public class DocumentKindValueType : AbstractObjectValueType<DocumentKind>
    {
        /// <inheritdoc />
        public DocumentKindValueType() { }

        /// <inheritdoc />
        public DocumentKindValueType(DocumentKind value) : base(value) { }
    }
}
