/*
 * Carries a value of type TValue that was produced successfully for a variable. Everything else,
 * meaning the key, the preprocessing attributes, the source item and the file source name, is read
 * through the shared origin. HasValue is always true and no message, exception or preprocessor is
 * reported, which makes this the success branch of the conversions.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Configuration
{
    internal readonly struct ConfigurationVariableDefinedValue<TValue> : IConfigurationVariableValue<TValue>
    {
        private readonly ConfigurationValueOrigin origin;
        private readonly TValue definedValue;
        internal ConfigurationVariableDefinedValue(ConfigurationValueOrigin origin,
                                                   TValue definedValue)
        {
            // The origin is required because every property other than DefinedValue reads through
            // it.
            this.origin = origin ?? throw new ArgumentNullException(nameof(origin));
            this.definedValue = definedValue;
        }

        public string Name { get { return this.origin.VariableKey.Name; } }
        public IConfigurationVariableKey VariableKey { get { return this.origin.VariableKey; } }
        public ApplicationScope Application { get { return this.origin.VariableKey.Application; } }
        public ExtensionScope Extension { get { return this.origin.VariableKey.Extension; } }
        public BlockScope Block { get { return this.origin.VariableKey.Block; } }
        public IReadOnlyList<IConfigurationAttribute> Attributes { get { return this.origin.VariableKey.Attributes; } }
        public IReadOnlyList<IConfigurationAttribute> Metadatas { get { return this.origin.VariableKey.Metadatas; } }
        public IReadOnlyList<IConfigurationAttribute> Dimensions { get { return this.origin.VariableKey.Dimensions; } }
        /// <summary>
        /// These three come from the origin's source string item, so a converted value still
        /// reports the preprocessing attributes and file source of the value it was derived from.
        /// </summary>
        public IReadOnlyList<IConfigurationAttribute> Preprocessings { get { return this.origin.VariableItem.Preprocessings; } }
        public IConfigurationVariableValue<string> Source { get { return origin.VariableItem; } }
        public TValue DefinedValue { get { return definedValue; } }
        public bool HasValue { get { return true; } }
        public IValuePreprocessor<TValue> Preprocessor { get { return null; } }
        public bool HasPreprocessor { get { return false; } }
        public string AssociatedMessage { get { return string.Empty; } }
        public Exception AssociatedException { get { return null; } }
        public string FromFileSourceName { get { return origin.VariableItem.FromFileSourceName; } }
    }
}
