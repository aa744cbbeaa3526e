/*
 * Holds the definition of a string variable for a key: the text passed as defaultValue, a presence
 * flag, the attribute set and the name of the file source. Like ConfigurationVariableAppointment,
 * it is a root value item whose Source is itself, with no preprocessor, message or exception.
 * Unlike that class, AllAttributes here exposes the concrete ConfigurationVariableAttributes type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LanneTra.Configuration
{
    [DebuggerDisplay("(Definition) {variableKey}  (A:{Application})  (B:{Block})  (E:{Extension})")]
    internal sealed class ConfigurationVariableDefinition : IConfigurationVariableValue<string>
    {
        /// <summary>
        /// Exposed through DefinedValue and may be null; presence is governed by hasValue rather
        /// than by this field.
        /// </summary>
        private readonly string defaultValue;
        private readonly bool hasValue;
        private readonly IConfigurationVariableKey variableKey;
        private readonly ConfigurationVariableAttributes attributes;
        private readonly string fromFileSourceName;

        internal ConfigurationVariableDefinition(IConfigurationVariableKey variableKey,
                                                 ConfigurationVariableAttributes attributes,
                                                 string defaultValue,
                                                 bool hasValue,
                                                 string fromFileSourceName)
        {
            // The key and the attributes must be non-null; the other arguments are stored without
            // checks.
            this.variableKey = variableKey ?? throw new ArgumentNullException(nameof(variableKey));
            this.attributes = attributes ?? throw new ArgumentNullException(nameof(attributes));
            this.defaultValue = defaultValue;
            this.hasValue = hasValue;
            this.fromFileSourceName = fromFileSourceName;
        }

        /// <summary>
        /// Returning this ends the Source chain at the definition itself.
        /// </summary>
        IConfigurationVariableValue<string> IConfigurationVariableValue<string>.Source
        {
            get
            {
                return this;
            }
        }

        public IConfigurationVariableKey VariableKey
        {
            get
            {
                return this.variableKey;
            }
        }

        /// <summary>
        /// Typed as the concrete attribute class, so callers can reach members such as
        /// PreprocessingAttributes directly; Preprocessings returns that same list.
        /// </summary>
        public ConfigurationVariableAttributes AllAttributes
        {
            get
            {
                return this.attributes;
            }
        }

        public string Name { get { return this.variableKey.Name; } }
        public ApplicationScope Application { get { return this.variableKey.Application; } }
        public ExtensionScope Extension { get { return this.variableKey.Extension; } }
        public BlockScope Block { get { return this.variableKey.Block; } }
        public IReadOnlyList<IConfigurationAttribute> Attributes { get { return this.variableKey.Attributes; } }
        public IReadOnlyList<IConfigurationAttribute> Metadatas { get { return this.variableKey.Metadatas; } }
        public IReadOnlyList<IConfigurationAttribute> Dimensions { get { return this.variableKey.Dimensions; } }
        public IReadOnlyList<IConfigurationAttribute> Preprocessings { get { return this.attributes.PreprocessingAttributes; } }
        public string DefinedValue { get { return this.defaultValue; } }
        /// <summary>
        /// Taken from the constructor flag; for example, hasValue false with defaultValue "5" still
        /// reports no value.
        /// </summary>
        public bool HasValue { get { return this.hasValue; } }
        public IValuePreprocessor<string> Preprocessor { get { return null; } }
        public bool HasPreprocessor { get { return false; } }
        public string AssociatedMessage { get { return string.Empty; } }
        public Exception AssociatedException { get { return null; } }
        public string FromFileSourceName { get { return this.fromFileSourceName; } }
    }
}
