using System;
using LanneTra.Security.Audit.Internal;

namespace LanneTra.Security.Audit.Integration
{
    /// <summary>
    /// Реализует подсистему конкретизации события системы аудита в конкретной сборке.
    /// </summary>
    public interface ISecurityAuditEventBuilder
    {
        /// <summary>
        /// Регистрирует событие системы аудита в конкретной сборке.
        /// </summary>
        void RegisterActivity<TSource>(SecurityAuditActivity activity);

        /// <summary>
        /// Вызывается на подготовительном этапе отправки события системы аудита.
        /// </summary>
        void PrepareCreateEntry<TSource>(IServiceProvider serviceProvider, SecurityAuditActivity securityAuditActivity,
            string eventName, SecurityAuditParameterCollector parameterCollector, string callerMemberName);

        /// <summary>
        /// Вызывается после создания записи. Активность взята из параметра eventName или securityAuditActivity#AuditAttribute.
        /// </summary>
        void AfterCreateEntry<TSource>(IServiceProvider serviceProvider, ISecurityAuditEntry entry);

        /// <summary>
        /// Вызывается на подготовительном этапа записи события системы аудита.
        /// </summary>
        void PrepareWriteEntry(ISecurityAuditEntry entry, string callerMemberName = null);
    }
}
