/*
 * Wraps a typed configuration variable as two parts: an origin holding the key and the source
 * item, and a value item of type TValue. Identity properties come from the origin's key, and the
 * origin messages come from the origin's source item. The conversions and dependent factories
 * build a new ConfigurationVariable of another type that reuses the same origin. A chain of
 * conversions therefore keeps pointing at the first key and source, and only the value item
 * changes, becoming either a defined value or an undefined one with a message. Conversion failures
 * never propagate as exceptions; they become undefined variables instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LanneTra.Configuration
{
    [DebuggerDisplay("{Name}")]
    internal sealed class ConfigurationVariable<TValue> : IConfigurationVariable<TValue>
    {
        /// <summary>
        /// Passed unchanged to every variable derived through Convert or the Create methods.
        /// </summary>
        private readonly ConfigurationValueOrigin origin;

        private readonly IConfigurationVariableValue<TValue> variableItem;

        public ConfigurationVariable(IConfigurationVariableKey variableKey)
        {
            if (variableKey is null)
            {
                throw new ArgumentNullException(nameof(variableKey));
            }

            this.origin = new ConfigurationValueOrigin(variableKey);
            // A key with no definition gets an undefined item that carries a fixed message, rather
            // than a null item.
            this.variableItem = new ConfigurationVariableUndefinedValue<TValue>(this.origin, "параметр с данным ключом не определен");
        }

        public ConfigurationVariable(ConfigurationValueOrigin origin, IConfigurationVariableValue<TValue> variableItem)
        {
            this.origin = origin ?? throw new ArgumentNullException("origin");
            this.variableItem = variableItem ?? throw new ArgumentNullException("variableItem");
        }

        public string Name
        {
            get
            {
                return this.origin.VariableKey.Name;
            }
        }

        public ApplicationScope Application
        {
            get
            {
                return this.origin.VariableKey.Application;
            }
        }

        public ExtensionScope Extension
        {
            get
            {
                return this.origin.VariableKey.Extension;
            }
        }

        public BlockScope Block
        {
            get
            {
                return this.origin.VariableKey.Block;
            }
        }

        public IReadOnlyList<IConfigurationAttribute> Attributes
        {
            get
            {
                return this.origin.VariableKey.Attributes;
            }
        }

        public IReadOnlyList<IConfigurationAttribute> Metadatas
        {
            get
            {
                return this.origin.VariableKey.Metadatas;
            }
        }

        public IReadOnlyList<IConfigurationAttribute> Dimensions
        {
            get
            {
                return this.origin.VariableKey.Dimensions;
            }
        }

        public string OriginMessage
        {
            get
            {
                // Reports the source item's message, not this variable's. After a failed Convert,
                // the error text therefore stays in the new value item. The result is null if the
                // origin has no source item.
                return this.origin.VariableItem?.AssociatedMessage;
            }
        }

        public string FromFileSourceName
        {
            get
            {
                return this.origin.VariableItem?.FromFileSourceName;
            }
        }

        public IConfigurationVariable<TNewValue> CreateSuccessDependent<TNewValue>(TNewValue newValue)
        {
            var operationValue = new ConfigurationVariableDefinedValue<TNewValue>(this.origin, newValue);
            return new ConfigurationVariable<TNewValue>(this.origin, operationValue);
        }

        public IConfigurationVariable<TNewValue> CreateFailedDependent<TNewValue>(string errorMessage)
        {
            // Null, empty or whitespace text falls back to the default message; for example, "  "
            // becomes the fixed text, while any non-blank message is kept as given.
            var message = string.IsNullOrWhiteSpace(errorMessage) ? "не удалось выполнить преобразование" : errorMessage;
            var operationValue = new ConfigurationVariableUndefinedValue<TNewValue>(this.origin, message);
            return new ConfigurationVariable<TNewValue>(this.origin, operationValue);
        }

        /// <summary>
        /// Reading the value and running converter share one try block. Any exception from either,
        /// including the one raised by invoking a null converter, yields an undefined variable
        /// holding the exception message.
        /// </summary>
        public IConfigurationVariable<TNewValue> Convert<TNewValue>(Func<TValue, TNewValue> converter)
        {
            try
            {
                var fromValue = this.GetValue().Value;
                var newValue = converter.Invoke(fromValue);
                var operationValue = new ConfigurationVariableDefinedValue<TNewValue>(this.origin, newValue);
                return new ConfigurationVariable<TNewValue>(this.origin, operationValue);
            }
            catch (Exception ex)
            {
                var operationValue = new ConfigurationVariableUndefinedValue<TNewValue>(this.origin, ex.Message);
                return new ConfigurationVariable<TNewValue>(this.origin, operationValue);
            }
        }

        public IConfigurationVariable<TNewValue> Convert<TNewValue>(TryParseVariableValueHandler<TValue, TNewValue> converter)
        {
            try
            {
                var fromValue = this.GetValue().Value;
                // A false result carries no reason, so the same fixed message used by
                // CreateFailedDependent is attached.
                if (converter.Invoke(fromValue, out var newValue))
                {
                    var operationValue = new ConfigurationVariableDefinedValue<TNewValue>(this.origin, newValue);
                    return new ConfigurationVariable<TNewValue>(this.origin, operationValue);
                }
                else
                {
                    var operationValue = new ConfigurationVariableUndefinedValue<TNewValue>(this.origin, "не удалось выполнить преобразование");
                    return new ConfigurationVariable<TNewValue>(this.origin, operationValue);
                }
            }
            catch (Exception ex)
            {
                var operationValue = new ConfigurationVariableUndefinedValue<TNewValue>(this.origin, ex.Message);
                return new ConfigurationVariable<TNewValue>(this.origin, operationValue);
            }
        }

        /// <summary>
        /// Both methods build a fresh ConfigurationValue over the same item on each call;
        /// GetValueOrDefault also passes defaultValue along.
        /// </summary>
        public ConfigurationValue<TValue> GetValue()
        {
            return new ConfigurationValue<TValue>(this.variableItem);
        }

        public ConfigurationValue<TValue> GetValueOrDefault(TValue defaultValue)
        {
            return new ConfigurationValue<TValue>(this.variableItem, defaultValue);
        }
    }
}
