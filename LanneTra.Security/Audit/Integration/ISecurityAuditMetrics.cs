namespace LanneTra.Security.Audit.Integration
{
    /// <summary>
    /// Обеспечивает сбор метрик для системы аудита.
    /// </summary>
    public interface ISecurityAuditMetrics
    {
        /// <summary>
        /// Увеличивает счетчик успешно отправленных записей в перехватчик.
        /// </summary>
        void SentCounterIncrement();

        /// <summary>
        /// Увеличивает счетчик потерянных записей. В случае, если запись не удается отправить в перехватчик,
        /// в случае переполнения внутреннего буфера исходящих записей или в случае отсутствия перехватчика.
        /// </summary>
        void LostCounterIncrement();
    }
}
