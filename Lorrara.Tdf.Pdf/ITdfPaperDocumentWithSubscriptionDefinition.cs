using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf
{
    /// <summary>
    /// Implemented by documents that list other documents depending on them.
    /// </summary>
    public interface ITdfPaperDocumentWithSubscriptionDefinition
    {
        /// <summary>
        /// In the sample, the head document lists the child and the attachment.
        /// </summary>
        DocumentRecordNumber[] DependenciesRecordNumbers { get; } //массив идентификаторов документов, зависимых от родительского документа. Используется на Подтвердительной квитанции
    }
}
