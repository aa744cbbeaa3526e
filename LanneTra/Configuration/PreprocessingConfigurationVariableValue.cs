/*
 * Wraps an existing configuration variable value so that it reports a preprocessor, which is
 * looked up by name in a registry the first time it is asked for. Descriptive members such as
 * name, key, scopes, attribute lists, source and messages come from `origin`. `DefinedValue` comes
 * from `variableValue`. The preprocessor is built from the registry's converter, the stored
 * attribute and `variableValue`, then cached in a volatile field for later reads.
 */
namespace LanneTra.Configuration
{
    using System;
    using System.Collections.Generic;

    internal sealed class PreprocessingConfigurationVariableValue<TValue> : IConfigurationVariableValue<TValue>
    {
        private readonly ConfigurationVariablePreprocessorRegistry preprocessorRegistry;
        private readonly string processorName;

        /// <summary>
        /// Source of every descriptive member except `DefinedValue`, which is read from
        /// `variableValue`.
        /// </summary>
        private readonly IConfigurationVariableValue<TValue> origin;
        private readonly IConfigurationAttribute attribute;
        private readonly IConfigurationVariableValue<TValue> variableValue;

        /// <summary>
        /// Cache for the lazily built preprocessor; null until the first read of `Preprocessor`
        /// succeeds.
        /// </summary>
        private volatile IValuePreprocessor<TValue>? preprocessor;

        public PreprocessingConfigurationVariableValue(ConfigurationVariablePreprocessorRegistry preprocessorRegistry, string processorName, IConfigurationVariableValue<TValue> origin, IConfigurationAttribute attribute, IConfigurationVariableValue<TValue> variableValue)
        {
            this.preprocessorRegistry = preprocessorRegistry ??
                                        throw new ArgumentException(nameof(preprocessorRegistry));
            this.processorName = processorName ?? throw new ArgumentException(nameof(processorName));

            this.origin = origin ?? throw new ArgumentException(nameof(origin));
            this.attribute = attribute;
            this.variableValue = variableValue ?? throw new ArgumentException(nameof(variableValue));
        }

        public string Name => this.origin.Name;

        public IConfigurationVariableKey VariableKey => this.origin.VariableKey;

        public ApplicationScope Application => this.origin.Application;

        public ExtensionScope Extension => this.origin.Extension;

        public BlockScope Block => this.origin.Block;

        public IReadOnlyList<IConfigurationAttribute> Attributes => this.origin.Attributes;

        public IReadOnlyList<IConfigurationAttribute> Metadatas => this.origin.Metadatas;

        public IReadOnlyList<IConfigurationAttribute> Dimensions => this.origin.Dimensions;

        public IReadOnlyList<IConfigurationAttribute> Preprocessings => this.origin.Preprocessings;

        public IConfigurationVariableValue<string>? Source => this.origin.Source;

        public TValue DefinedValue => this.variableValue.DefinedValue;

        public bool HasValue => this.origin.HasValue;

        public string? FromFileSourceName => this.origin.FromFileSourceName;

        public IValuePreprocessor<TValue>? Preprocessor
        {
            get
            {
                // Reads the volatile field once into a local so the null check and the return see
                // the same instance. If two threads both find null, each builds its own
                // preprocessor, and whichever is stored last stays cached.
                IValuePreprocessor<TValue>? current = this.preprocessor;
                if (current == null)
                {
                    // The registry is searched by `processorName` only when nothing is cached, so
                    // a missing processor is reported on first access rather than at construction.
                    if (!this.preprocessorRegistry.TryGet(this.processorName,
                        out IConfigurationVariablePreprocessor<TValue>? converter))
                    {
                        throw new ArgumentException(
                            $"Не найден процессор {this.processorName} для переменной {this.variableValue.VariableKey}");
                    }

                    current = new ConfigurationVariableValuePreprocessor<TValue>(this.attribute,
                        this.variableValue, converter);
                    this.preprocessor = current;
                }

                return current;
            }
        }

        /// <summary>
        /// Reported as true unconditionally, even before `Preprocessor` has been resolved or when
        /// resolving it would throw.
        /// </summary>
        public bool HasPreprocessor => true;

        public string? AssociatedMessage => this.origin.AssociatedMessage;

        public Exception? AssociatedException => this.origin.AssociatedException;
    }
}
