/*
 * Preprocessor that turns a typed variable value into a new value, given the attribute that asked
 * for the processing.
 */
using LanneTra.Configuration.FileLoader;
using LanneTra.Configuration.Inventory;
using LanneTra.SharedConfig.Configuration.Tracking;

namespace LanneTra.Configuration
{
	interface IConfigurationVariablePreprocessor<TValue> : IConfigurationVariablePreprocessor
	{
		TValue ProcessValue(IConfigurationAttribute attribute, IConfigurationVariableValue<TValue> variableValue, TValue value); 
	}
}
