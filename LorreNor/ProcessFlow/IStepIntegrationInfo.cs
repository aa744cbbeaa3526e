namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Элемент модели, который может быть вложенным шагом (шаг или операция).
    /// </summary>
    public interface IStepIntegrationInfo
    {
        /// <summary>
        /// Сам элемент метаданных.
        /// </summary>
        MetadataElement ThisElement { get; }
    }
}
