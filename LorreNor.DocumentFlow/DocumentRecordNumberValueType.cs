using System;
using LorreNor.GenericPlatform.Entities;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Тип значения атрибута экземпляра типа <see cref="Entity" />, хранящий экземпляр типа <see cref="DocumentRecordNumber">DocumentRecordNumber</see>.
    /// </summary>
    [PublishedType("DocumentRecordNumber", "1.0", DisplayName = @"учетный номер документа")]
    [Serializable]
    public class DocumentRecordNumberValueType : AbstractObjectValueType<DocumentRecordNumber>
    {
        /// <inheritdoc />
        public DocumentRecordNumberValueType() { }

        /// <inheritdoc />
        public DocumentRecordNumberValueType(DocumentRecordNumber value) : base(value) { }
    }
}
