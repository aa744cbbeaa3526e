/*
 * Holds one appointed string value for a variable key, together with its attribute set and the
 * name of the file source it came from. It is a root value item: its Source property returns the
 * instance itself, no preprocessor is attached, and no message or exception is reported. Identity
 * properties forward to the key, while Preprocessings comes from the attribute set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LanneTra.Configuration
{
    [DebuggerDisplay("(Appointment) {variableKey}  (A:{Application})  (B:{Block})  (E:{Extension})")]
    internal sealed class ConfigurationVariableAppointment : IConfigurationVariableValue<string>
    {
        /// <summary>
        /// Stored as given, possibly null; whether a value counts as present is decided by hasValue
        /// alone, not by checking this field for null.
        /// </summary>
        private readonly string variableValue;
        private readonly bool hasValue;
        private readonly IConfigurationVariableKey variableKey;
        private readonly ConfigurationVariableAttributes attributes;
        private readonly string fromFileSourceName;

        internal ConfigurationVariableAppointment(IConfigurationVariableKey variableKey,
                                                  ConfigurationVariableAttributes attributes,
                                                  string value,
                                                  bool hasValue,
                                                  string fromFileSourceName)
        {
            // The key and the attributes are required; value and fromFileSourceName may be null.
            this.variableKey = variableKey ?? throw new ArgumentNullException(nameof(variableKey));
            this.attributes = attributes ?? throw new ArgumentNullException(nameof(attributes));
            this.variableValue = value;
            this.hasValue = hasValue;
            this.fromFileSourceName = fromFileSourceName;
        }

        /// <summary>
        /// This explicit implementation returns this, which makes the item the end of the Source
        /// chain that ConfigurationVariableDefinedValue exposes through its origin.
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
        /// Returns the whole attribute set as a read-only list; the preprocessing subset is also
        /// available through Preprocessings.
        /// </summary>
        public IReadOnlyList<IConfigurationAttribute> AllAttributes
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
        public string DefinedValue { get { return this.variableValue; } }
        public bool HasValue { get { return this.hasValue; } }
        public IValuePreprocessor<string> Preprocessor { get { return null; } }
        public bool HasPreprocessor { get { return false; } }
        public string AssociatedMessage { get { return string.Empty; } }
        public Exception AssociatedException { get { return null; } }
        public string FromFileSourceName { get { return this.fromFileSourceName; } }
    }
}
