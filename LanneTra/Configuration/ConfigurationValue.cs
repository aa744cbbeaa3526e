/*
 * Wraps a typed configuration variable so callers read its value without checking definition state
 * first. Each constructor decides once which getter Value will call: the defined value, a supplied
 * default, or a throw carrying the variable's message. A preprocessor, when the variable has one,
 * is applied on every read to whichever value is returned.
 */
namespace LanneTra.Configuration
{
    using System;
    using System.Diagnostics;

    [DebuggerDisplay("{variableValue}")]
    public sealed class ConfigurationValue<TValueType>
    {
        private readonly IConfigurationVariableValue<TValueType> variableValue;
        private readonly Func<TValueType> getValueHandler;
        private readonly TValueType defaultValue;
        private readonly bool hasValue;

        internal ConfigurationValue(IConfigurationVariableValue<TValueType> variableValue)
        {
            this.variableValue = variableValue;

            hasValue = variableValue.HasValue;

            // Without a default an undefined variable gets GetValueAsError, so reading Value or
            // converting implicitly throws InvalidOperationException.
            getValueHandler = variableValue.HasValue ? new Func<TValueType>(GetValueFromVariable) : GetValueAsError;
        }

        internal ConfigurationValue(IConfigurationVariableValue<TValueType> variableValue, TValueType defaultValue)
        {
            this.variableValue = variableValue;
            this.defaultValue = defaultValue;

            // With a default there is always a value, so HasValue is true even when the variable
            // itself is undefined.
            hasValue = true;

            if (variableValue.HasValue)
            {
                getValueHandler = new Func<TValueType>(GetValueFromVariable);
            }
            else
                getValueHandler = new Func<TValueType>(GetValueFromDefault);
        }

        /// <summary>
        /// Goes through Value, so the conversion throws for an undefined variable that has no
        /// default.
        /// </summary>
        public static implicit operator TValueType(ConfigurationValue<TValueType> configurationValue) => configurationValue.Value;

        public IConfigurationVariableKey VariableKey => variableValue.VariableKey;

        /// <summary>
        /// The handler runs on each access, so a preprocessor is invoked again every time Value is
        /// read.
        /// </summary>
        public TValueType Value => getValueHandler.Invoke();

        public bool HasValue => hasValue;

        public string ErrorMessage => variableValue.AssociatedMessage;

        private TValueType GetValueFromDefault()
        {
            // The preprocessor is applied to the default too, so a default of 5 comes back
            // transformed, not as 5.
            if (!variableValue.HasPreprocessor)
            {
                return defaultValue;
            }
            else
            {
                var preprocessor = variableValue.Preprocessor;
                return preprocessor.GetValue(defaultValue);
            }
        }

        private TValueType GetValueFromVariable()
        {
            if (!variableValue.HasPreprocessor)
            {
                return variableValue.DefinedValue;
            }
            else
            {
                var preprocessor = variableValue.Preprocessor;
                return preprocessor.GetValue(variableValue.DefinedValue);
            }
        }

        private TValueType GetValueAsError()
        {
            throw new InvalidOperationException(variableValue.AssociatedMessage);
        }

        /// <summary>
        /// Reports failure through the return value instead of throwing; false only happens for an
        /// undefined variable constructed without a default.
        /// </summary>
        public bool TryGetValue(out TValueType value, out string error)
        {
            if (hasValue)
            {
                value = getValueHandler.Invoke();
                error = null;
                return true;
            }
            else
            {
                error = variableValue.AssociatedMessage;
                value = default;
                return false;
            }
        }

        public void RegisterError(string message)
        {
        }

        public void RegisterWarning(string message)
        {
        }

        public void RegisterUse(string message)
        {
        }
    }
}
