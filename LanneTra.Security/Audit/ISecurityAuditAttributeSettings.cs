namespace LanneTra.Security.Audit
{
    /// <summary>
    /// Описывает атрибут в системе аудита
    /// </summary>
    public interface ISecurityAuditAttributeSettings
    {
        /// <summary>
        /// Атрибут источника
        /// </summary>
        string SourceAttribute { get; }
        /// <summary>
        /// Атрибут аудита
        /// </summary>
        string AuditAttribute { get; }
        /// <summary>
        /// Нужно ли писать атрибут
        /// </summary>
        bool NeedWrite { get; }
    }

}
