using System;
using LorreNor.GenericPlatform.Entities;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Тип значения атрибута экземпляра типа <see cref="Entity" />, хранящий экземпляр типа <see cref="DocumentToken">DocumentToken</see>.
    /// </summary>
    [PublishedType("DocumentToken", "1.0", DisplayName = @"описатель документа")]
    [Serializable]
    public class DocumentTokenValueType : AbstractObjectValueType<DocumentToken>
    {
        /// <inheritdoc />
        public DocumentTokenValueType() { }

        /// <inheritdoc />
        public DocumentTokenValueType(DocumentToken value) : base(value) { }
    }
}
