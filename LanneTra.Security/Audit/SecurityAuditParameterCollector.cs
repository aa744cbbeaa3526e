/*
 * Records per-event parameter values into a dictionary handed in by the creator. Every setter goes
 * through SetParameterInternal, which ignores null, empty or whitespace names and values and
 * otherwise overwrites any existing entry, so the last call wins. Each entry stores the value with
 * a token flag and a needWrite flag, and every setter passes needWrite true except SetEventId. The
 * Is...Exists methods let callers check whether a key is already present.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Security.Audit
{
    using static SecurityAuditActivity;

    public sealed class SecurityAuditParameterCollector
    {
        private readonly Dictionary<string, SecurityAuditParameterOptions> parameters;

        internal SecurityAuditParameterCollector(Dictionary<string, SecurityAuditParameterOptions> securityAuditParameterOptionsMap)
        {
            // The map is stored as given, not copied, so the caller and this collector share it,
            // and its key comparer is whatever the caller built it with.
            parameters = securityAuditParameterOptionsMap;
        }

        internal Dictionary<string, SecurityAuditParameterOptions> Parameters => parameters;

        private SecurityAuditParameterCollector SetParameterInternal(string parameterName, string value, bool token, bool needWrite)
        {
            if (string.IsNullOrWhiteSpace(parameterName))
                return this;
            if (string.IsNullOrWhiteSpace(value))
                return this;
            
            // Both branches store a fresh options object, so a repeated name replaces value and
            // flags; SetSessionId("a") followed by SetSessionId("b") leaves "b".
            if (!parameters.TryGetValue(parameterName, out _))
            {
                parameters.Add(parameterName, new SecurityAuditParameterOptions(value, token, needWrite));
            }
            else
            {
                parameters[parameterName] = new SecurityAuditParameterOptions(value, token, needWrite);
            }

            return this;
        }

        /// <summary>
        /// token defaults to false, and this is the only setter that lets callers choose it.
        /// </summary>
        public SecurityAuditParameterCollector SetParameter(string parameterName, string value, bool token = false)
        {
            return SetParameterInternal(parameterName, value, token, true);
        }
        
        public SecurityAuditParameterCollector SetSessionId(string value)
        {
            return SetParameterInternal(SecurityAuditFormatParameterName.SessionId.Name, value, false, true);
        }

        public SecurityAuditParameterCollector SetRelatedSessionId(string value)
        {
            return SetParameterInternal(SecurityAuditFormatParameterName.RelatedSessionId.Name, value, false, true);
        }
        
        public SecurityAuditParameterCollector SetComputerName(string value)
        { 
            return SetParameterInternal(SecurityAuditFormatParameterName.ComputerName.Name, value, false, true);
        }

        public SecurityAuditParameterCollector SetEventId(Guid value)
        {
            // An empty Guid counts as absent and leaves the map unchanged; any other value is
            // stored in its default ToString form.
            if (value == Guid.Empty)
                return this;
            
            return SetParameterInternal(SecurityAuditFormatParameterName.Id.Name, value.ToString(), false, false);
        }

        public SecurityAuditParameterCollector SetUserToken(string userToken)
        { 
            return SetParameterInternal(SecurityAuditFormatParameterName.UserToken.Name, userToken, false, true);
        }

        public SecurityAuditParameterCollector SetUserPrincipalName(string principalName)
        { 
            return SetParameterInternal(SecurityAuditFormatParameterName.UserPrincipal.Name, principalName, false, true);
        }

        /// <summary>
        /// A null name makes ContainsKey throw ArgumentNullException, whereas the setters simply
        /// ignore a null name.
        /// </summary>
        public bool IsParameterExists(string parameterName)
        {
            return parameters.ContainsKey(parameterName);
        }

        public bool IsUserTokenExists()
        {
            return parameters.ContainsKey(SecurityAuditFormatParameterName.UserToken.Name);
        }

        public bool IsUserPrincipalNameExists()
        {
            return parameters.ContainsKey(SecurityAuditFormatParameterName.UserPrincipal.Name);
        }

        public bool IsSessionExists()
        {
            return parameters.ContainsKey(SecurityAuditFormatParameterName.SessionId.Name);
        }
    }
}
