using System;
using System.Diagnostics;

namespace LanneTra.Configuration
{
    /// <summary>
    /// Configuration variable value.
    /// </summary>
    /// <typeparam name="TValueType">Value type.</typeparam>
    [DebuggerDisplay("{variableValue}")]
    public sealed class ConfigurationFileValue<TValueType>
    {
        readonly IConfigurationFileValue<TValueType> variableValue;
        readonly Func<TValueType> getValueHandler;
        readonly TValueType defaultValue;
        readonly bool hasValue;

        internal ConfigurationFileValue(IConfigurationFileValue<TValueType> variableValue)
        {
            this.variableValue = variableValue;
            // hasValue and the handler are fixed from the value's state at construction. Later
            // changes to variableValue do not switch between throwing and returning.
            hasValue = variableValue.HasValue;
            getValueHandler = variableValue.HasValue ? new Func<TValueType>(GetValueFromVariable) : new Func<TValueType>(GetValueAsError);
        }

        /// <summary>
        /// With a default supplied, HasValue is always true even when the underlying value is
        /// missing. ErrorMessage still reports the underlying message.
        /// </summary>
        internal ConfigurationFileValue(IConfigurationFileValue<TValueType> variableValue, TValueType defaultValue)
        {
            this.variableValue = variableValue;
            this.defaultValue = defaultValue;
            hasValue = true;
            if (variableValue.HasValue)
                getValueHandler = new Func<TValueType>(GetValueFromVariable);
            else
                getValueHandler = new Func<TValueType>(GetValueFromDefault);
        }

        /// <summary>
        /// Convert to the value of the stored variable or throw an exception if the value does not exist.
        /// </summary>
        /// <param name="configurationValue">Configuration value.</param>
        public static implicit operator TValueType(ConfigurationFileValue<TValueType> configurationValue)
        {
            // Throws InvalidOperationException when there is no value and no default. A null
            // wrapper throws NullReferenceException.
            return configurationValue.Value;
        }

        /// <summary>
        /// The key of the variable that has been queried for a value.
        /// </summary>
        /// <returns>The variable key.</returns>
        public IConfigurationFileKey VariableKey
        {
            get { return variableValue.FileKey; }
        }

        /// <summary>
        /// Property retrieving stored value or throwing an exception if no value exists.
        /// </summary>
        public TValueType Value
        {
            get { return getValueHandler.Invoke(); }
        }

        /// <summary>
        /// Value is defined.
        /// </summary>
        public bool HasValue
        {
            get { return hasValue; }
        }

        /// <summary>
        /// Associated error variable value.
        /// </summary>
        public string ErrorMessage
        {
            get { return variableValue.AssociatedMessage; }
        }

        TValueType GetValueFromDefault()
        {
            return defaultValue;
        }

        TValueType GetValueFromVariable()
        {
            return variableValue.DefinedValue;
        }

        TValueType GetValueAsError()
        {
            // The exception message is the associated message of the value, so it may be null or
            // empty.
            throw new InvalidOperationException(variableValue.AssociatedMessage);
        }

        /// <summary>
        /// Try get value.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="error">Error.</param>
        /// <returns>True if value exists otherwise false.</returns>
        public bool TryGetValue(out TValueType value, out string error)
        {
            // Never throws. When there is no value it returns false, together with the associated
            // message and default(TValueType).
            if (hasValue)
            {
                value = getValueHandler.Invoke();
                error = null;
                return true;
            }

            error = variableValue.AssociatedMessage;
            value = default;
            return false;
        }

        /// <summary>
        /// Register an error event associated with this variable.
        /// </summary>
        /// <param name="message">Message describing the error.</param>
        public void RegisterError(string message)
        {
        }

        /// <summary>
        /// Register a warning event associated with this variable.
        /// </summary>
        /// <param name="message">Message describing the warning.</param>
        public void RegisterWarning(string message)
        {
        }

        /// <summary>
        /// Register a use event associated with this variable.
        /// </summary>
        /// <param name="message">Message describing the use.</param>
        public void RegisterUse(string message)
        {
        }
    }
}
