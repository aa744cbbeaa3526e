/*
 * Wraps a configuration element's attribute set and reads its "type" and "message" values once, at
 * construction, so the debugger display can show them.
 */
using System.Diagnostics;

namespace LanneTra.Configuration
{
    [DebuggerDisplay("{type}: {message}")]
    internal sealed class ConfigurationAlert
    {
        private readonly ConfigurationAllAttributes attributes;
        private readonly string? type;
        private readonly string? message;

        internal ConfigurationAlert(ConfigurationAllAttributes attributes)
        {
            this.attributes = attributes;
            attributes.TryGetByFullName("type", out type);
            attributes.TryGetByFullName("message", out message);
        }
    }
}
