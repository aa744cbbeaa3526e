/*
 * Gathers declared audit parameters and system key/value pairs into two case-insensitive
 * dictionaries, which code in the same assembly reads through the internal Parameters and
 * SystemParameters properties. Each Add method returns the builder for chaining and silently skips
 * null or empty input. The first value added for a name is kept: a later duplicate is ignored,
 * even one that differs only in case.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Security.Audit
{
    using static SecurityAuditActivity;

    public sealed class SecurityAuditParameterBuilder
    {
        private readonly Dictionary<string, SecurityAuditActivity.SecurityAuditParameter> parameters = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> systemParameters = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Only code in this assembly can create a builder.
        /// </summary>
        internal SecurityAuditParameterBuilder()
        {
        }

        internal Dictionary<string, SecurityAuditParameter> Parameters => parameters;

        internal Dictionary<string, string> SystemParameters => systemParameters;

        public SecurityAuditParameterBuilder AddParameter(SecurityAuditParameterType type, string name, string description)
        {
            if (string.IsNullOrEmpty(name))
                return this;
            if (string.IsNullOrEmpty(description))
                return this;

            if (!parameters.TryGetValue(name, out _))
            {
                parameters.Add(name, new SecurityAuditParameter(type, name, description));
            }

            return this;
        }

        public SecurityAuditParameterBuilder AddSystemParameter(string name, string value)
        {
            if (string.IsNullOrEmpty(name))
                return this;
            if (string.IsNullOrEmpty(value))
                return this;
            
            if (!systemParameters.TryGetValue(name, out _))
            {
                systemParameters.Add(name, value);
            }

            return this;
        }

        public SecurityAuditParameterBuilder SetSourceName(string value)
        {
            if (string.IsNullOrEmpty(value))
                return this;

            // The "kind" entry follows AddSystemParameter's first-wins rule, so a second
            // SetSourceName call leaves the first value in place.
            return AddSystemParameter(SecurityAuditFormatParameterName.SourceName.Name, value);
        }
    }
}
