/*
 * Records where a string configuration value came from: its key, the chosen item, and the lists of
 * definitions and appointments it was picked from. The key-only constructor describes an undefined
 * key, with empty lists and an undefined-value item.
 */
namespace LanneTra.Configuration
{
    using System;
    using System.Collections.Generic;

    internal sealed class ConfigurationValueOrigin
    {
        public readonly IConfigurationVariableKey VariableKey;
        public readonly IConfigurationVariableValue<string> VariableItem;
        private readonly IReadOnlyList<IConfigurationVariableValue<string>> definitions;
        private readonly IReadOnlyList<IConfigurationVariableValue<string>> appointments;

        /// <summary>
        /// Unlike the file origin, no argument is null-checked here.
        /// </summary>
        public ConfigurationValueOrigin(IConfigurationVariableKey variableKey, IReadOnlyList<IConfigurationVariableValue<string>> definitions, IReadOnlyList<IConfigurationVariableValue<string>> appointments, IConfigurationVariableValue<string> variableItem)
        {
            VariableKey = variableKey;
            this.definitions = definitions;
            this.appointments = appointments;
            VariableItem = variableItem;
        }

        public ConfigurationValueOrigin(IConfigurationVariableKey variableKey)
        {
            VariableKey = variableKey;
            definitions = Array.Empty<IConfigurationVariableValue<string>>();
            appointments = Array.Empty<IConfigurationVariableValue<string>>();
            // The undefined value receives this origin while it is still being built; the key and
            // both empty lists are already assigned by this point.
            VariableItem = new ConfigurationVariableUndefinedValue<string>(this, "параметр с данным ключом не определен");
        }
    }
}
