/*
 * Carries a description of a named context instance (its source, name, instance name, default flag
 * and description text), set once in the constructor and exposed through read-only properties.
 */
using System;
using System.Diagnostics;

namespace LorreNor.Communication
{
    [Serializable]
    [DebuggerDisplay("Name = {this.Name} Source={"+nameof(Source)+"}")]
    public sealed class ContextDescription
    {
        /// <summary>
        /// These private fields are what Serializable serialization stores, so renaming them can
        /// break reading data serialized earlier.
        /// </summary>
        private readonly string source;
        private readonly string name;
        private readonly string instanceName;
        private readonly bool isDefault;
        private readonly string description;

        public ContextDescription(string source,string name, string instanceName, bool isDefault, string  description)
        {
            // Both names are checked before any field is assigned; source and description are
            // stored without checks and may be null.
            name.NotNullOrEmpty(nameof(name));
            instanceName.NotNullOrEmpty(nameof(instanceName));
            this.source = source;
            this.name = name;
            this.instanceName = instanceName;
            this.isDefault = isDefault;
            this.description = description;
        }

        public string Name => name;

        public string InstanceName => instanceName;

        public bool IsDefault => isDefault;

        public string Description => description;

        /// <summary>
        /// Internal, so code outside this assembly cannot read the source, though the debugger
        /// display still shows it.
        /// </summary>
        internal string Source => source;
    }
}
