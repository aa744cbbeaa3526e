/*
 * An audit entry that records nothing: every builder method returns the same instance unchanged,
 * and the write methods do nothing. ShouldWrite is false, yet TryWrite still reports success.
 * Attribute lookups and declarations each build a new settings object named after the attribute
 * and store nothing, so repeated calls never return the same instance.
 */
using System;
using System.Collections.Generic;


namespace LanneTra.Security.Audit
{
    public sealed class SecurityAuditEntryStub : ISecurityAuditEntry
    {
        internal readonly static string Name = "stub";

        /// <summary>
        /// Empty dictionary that DeclareAttributes returns whatever it is passed, so callers see no
        /// declared columns.
        /// </summary>
        private readonly IReadOnlyDictionary<string, ISecurityAuditAttributeSettings> columnSettings =
            new Dictionary<string, ISecurityAuditAttributeSettings>(0);

        /// <summary>
        /// Each read builds a new token with a fresh random Guid, so two reads of Token never share
        /// an id.
        /// </summary>
        public SecurityAuditEntryToken Token => new SecurityAuditEntryToken(Guid.NewGuid(), TypeOf<SecurityAuditEntryStub>.FullName, Name, "empty", "empty", null, "empty");

        public bool ShouldWrite => false;

        public ISecurityAuditAttributeSettings GetAttributeSettings(string attribute) => new SecurityAuditAttributeSettings(attribute, attribute, false);

        public bool TryGetAttributeSettings(string attribute, out ISecurityAuditAttributeSettings setting)
        {
            // Always succeeds: any attribute name, known or not, gets settings whose display name
            // equals the name and whose flag is false.
            setting = new SecurityAuditAttributeSettings(attribute, attribute, false);
            return true;
        }

        public ISecurityAuditEntry AddAttributeValue(ISecurityAuditAttributeSettings attribute, object value) => this;

        public ISecurityAuditEntry AddAttributeValue(ISecurityAuditAttributeSettings attribute, IEnumerable<object> values) => this;

        public ISecurityAuditEntry AddAttributeValue(ISecurityAuditAttributeSettings attribute, params object[] values) => this;

        public ISecurityAuditEntry AddRelatedAuditEntryToken(SecurityAuditEntryToken entryToken) => this;

        public ISecurityAuditEntry AddRelatedAuditEntryId(Guid entryId) => this;

        public ISecurityAuditEntry AddRelatedSessionId(string sessionId) => this;

        public ISecurityAuditEntry AddRelatedUser(string userToken, string principalName) => this;

        public ISecurityAuditEntry AddTrackId(ICollection<string> values) => this;

        /// <summary>
        /// Reports success although nothing is written, so retry or error paths in callers are not
        /// taken.
        /// </summary>
        public bool TryWrite(
            bool final = true,
            [System.Runtime.CompilerServices.CallerMemberName]
            string callerMemberName = null
            ) => true;

        public void Write(
            bool final = true,
            [System.Runtime.CompilerServices.CallerMemberName]
            string callerMemberName = null
            )
        { }

        /// <summary>
        /// The only settings built here with the flag set to true, using the TrackId name for both
        /// name and display name.
        /// </summary>
        public ISecurityAuditAttributeSettings GetTrackAttributeSettings() => new SecurityAuditAttributeSettings(SecurityAuditFormatParameterName.TrackId.Name, SecurityAuditFormatParameterName.TrackId.Name, true);

        public IReadOnlyDictionary<string, ISecurityAuditAttributeSettings> DeclareAttributes(ICollection<SecurityAuditAttribute> attributes) => columnSettings;

        /// <summary>
        /// Reads attribute.Name directly, so a null attribute throws NullReferenceException.
        /// </summary>
        public ISecurityAuditAttributeSettings DeclareAttribute(SecurityAuditAttribute attribute) => new SecurityAuditAttributeSettings(attribute.Name, attribute.Name, false);

        public ISecurityAuditAttributeSettings DeclareAttribute(string attributeName,
                                                                string attributeDisplayName,
                                                                SecurityAuditParameterType type
            )
        {
            // Delegates to the attribute overload so both DeclareAttribute forms produce identical
            // settings.
            SecurityAuditAttribute attribute = new SecurityAuditAttribute(type, attributeName, attributeDisplayName);
            return DeclareAttribute(attribute);
        }

        public bool TryDeclareAttribute(
            SecurityAuditAttribute attribute,
            out ISecurityAuditAttributeSettings setting)
        {
            setting = DeclareAttribute(attribute);
            // Returns false even though setting is filled with a non-null value, so callers that
            // branch on the result treat the declaration as failed.
            return false;
        }

        public bool TryDeclareAttribute(
            string attributeName,
            string attributeDisplayName,
            SecurityAuditParameterType type,
            out ISecurityAuditAttributeSettings setting
            )
        {
            setting = DeclareAttribute(attributeName, attributeDisplayName, type);
            return false;
        }

        /// <summary>
        /// The event time is discarded; the entry is returned unchanged for chaining.
        /// </summary>
        public ISecurityAuditEntry SetEventTime(DateTimeOffset eventTime) => this;
    }
}
