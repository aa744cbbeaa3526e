/*
 * Wraps a variable preprocessor, its attribute and a variable value into one runtime step.
 * GetValue runs this step first and then hands the result to the preprocessor exposed by the
 * variable value, so the steps form a chain that is applied in order.
 */
namespace LanneTra.Configuration
{
	/// <summary>
	/// Обработчик переменной конфигурации обёрнутый в рантайм
	/// </summary>
	/// <typeparam name="TValue">Тип значения переменной</typeparam>
	internal sealed class ConfigurationVariableValuePreprocessor<TValue> : IValuePreprocessor<TValue>
	{
		private readonly IConfigurationAttribute attribute;
		private readonly IConfigurationVariableValue<TValue> variableValue;
		private readonly IConfigurationVariablePreprocessor<TValue> preprocessor;
		
		public ConfigurationVariableValuePreprocessor(
			IConfigurationAttribute attribute,
			IConfigurationVariableValue<TValue> variableValue, 
			IConfigurationVariablePreprocessor<TValue> preprocessor)
		{
			this.attribute = attribute;
			this.variableValue = variableValue;
			this.preprocessor = preprocessor;
		}

		public TValue GetValue(TValue value)
		{
			var nextPreprocessedValue = preprocessor.ProcessValue(attribute, variableValue, value);
			// The chain ends at a value whose HasPreprocessor is false; the last step's result is
			// returned unchanged.
			if (!variableValue.HasPreprocessor)
				return nextPreprocessedValue;

			var nextPreprocessor = variableValue.Preprocessor;
			nextPreprocessedValue = nextPreprocessor.GetValue(nextPreprocessedValue);
			
			return nextPreprocessedValue;
		}
	}
}
