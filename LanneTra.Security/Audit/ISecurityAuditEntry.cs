using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace LanneTra.Security.Audit
{
    /// <summary>
    /// Представляет запись в системе аудита
    /// </summary>
    public interface ISecurityAuditEntry
    {
        /// <summary>
        /// Токен записи
        /// </summary>
        SecurityAuditEntryToken Token { get; }

        /// <summary>
        /// Нужно ли выполнять запись
        /// </summary>
        bool ShouldWrite { get; }

        /// <summary>
        /// Добавляет ссылку на сессию пользователя
        /// </summary>
        /// <param name="sessionId">Сессия</param>
        ISecurityAuditEntry AddRelatedSessionId(string sessionId);

        /// <summary>
        /// Добавляет ссылку на предыдущие записи
        /// </summary>
        ISecurityAuditEntry AddRelatedAuditEntryToken(SecurityAuditEntryToken entryToken);

        /// <summary>
        /// Добавляет ссылку на предыдущие записи
        /// </summary>
        /// <param name="entryId">Идентификатор записи</param>
        ISecurityAuditEntry AddRelatedAuditEntryId(Guid entryId);

        /// <summary>
        /// Добавляет ссылку на пользователя, по инициативе которого выполняется действие
        /// </summary>
        /// <param name="userToken">Токен</param>
        /// <param name="principalName">Имя пользователя</param>
        ISecurityAuditEntry AddRelatedUser(string userToken, string principalName);

        /// <summary>
        /// Получает настройки атрибута TrackId
        /// </summary>
        ISecurityAuditAttributeSettings GetTrackAttributeSettings();

        /// <summary>
        /// Добавляет описания множества атрибутов
        /// </summary>
        IReadOnlyDictionary<string, ISecurityAuditAttributeSettings> DeclareAttributes(
            ICollection<SecurityAuditAttribute> attributes);

        /// <summary>
        /// Добавляет описания атрибута
        /// </summary>
        ISecurityAuditAttributeSettings DeclareAttribute(SecurityAuditAttribute attribute);

        /// <summary>
        /// Добавляет описания атрибута
        /// </summary>
        ISecurityAuditAttributeSettings DeclareAttribute(string attributeName, string attributeDisplayName,
            SecurityAuditParameterType type);

        /// <summary>
        /// Пытается добавить описания атрибута. Возвращает false, если запись не разрешена
        /// </summary>
        bool TryDeclareAttribute(SecurityAuditAttribute attribute,
            out ISecurityAuditAttributeSettings setting);

        /// <summary>
        /// Пытается добавить описания атрибута. Возвращает false, если запись не разрешена
        /// </summary>
        bool TryDeclareAttribute(string attributeName, string attributeDisplayName,
            SecurityAuditParameterType type, out ISecurityAuditAttributeSettings setting);

        /// <summary>
        /// Добавляет значение атрибута
        /// </summary>
        ISecurityAuditEntry AddAttributeValue(ISecurityAuditAttributeSettings attribute, object value);

        /// <summary>
        /// Добавляет значения атрибута
        /// </summary>
        ISecurityAuditEntry AddAttributeValue(ISecurityAuditAttributeSettings attribute,
            IEnumerable<object> values);

        /// <summary>
        /// Добавляет значения атрибута
        /// </summary>
        ISecurityAuditEntry AddAttributeValue(ISecurityAuditAttributeSettings attribute, params object[] values);

        /// <summary>
        /// Добавляет значения в атрибут TrackId
        /// </summary>
        ISecurityAuditEntry AddTrackId(ICollection<string> values);

        /// <summary>
        /// Добавляет время события
        /// </summary>
        ISecurityAuditEntry SetEventTime(DateTimeOffset eventTime);

        /// <summary>
        /// Пытается записать запись. Возвращает ложь, если нельзя записать.
        /// </summary>
        bool TryWrite(bool final = true, [CallerMemberName] string callerMemberName = null);

        /// <summary>
        /// Записывает запись
        /// </summary>
        void Write(bool final = true, [CallerMemberName] string callerMemberName = null);
    }
}
