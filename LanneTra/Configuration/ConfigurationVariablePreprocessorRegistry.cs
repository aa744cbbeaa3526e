using System;
using System.Collections.Generic;

namespace LanneTra.Configuration
{
	/// <summary>
	/// Реестр предопределённых обработчиков переменных конфигурации 
	/// </summary>
	internal sealed class ConfigurationVariablePreprocessorRegistry
	{
		/// <summary>
		/// Keys are compared ordinally and case-sensitively, as the default string comparer does.
		/// The dictionary has no lock, so registration must not overlap with lookups.
		/// </summary>
		private readonly Dictionary<string, IConfigurationVariablePreprocessor> processors;
		
		public ConfigurationVariablePreprocessorRegistry()
		{
			this.processors = new Dictionary<string, IConfigurationVariablePreprocessor>();
		}

		/// <summary>
		/// Зарегистрировать обработчик переменных конфигурации с заданным определением
		/// </summary>
		/// <param name="name">Определение</param>
		/// <param name="preprocessor">Обработчик</param>
		public void Register(string name, IConfigurationVariablePreprocessor preprocessor)
		{
			// Null, empty or white-space-only names are rejected. Registering an existing name
			// again replaces the earlier processor without an error.
			if (string.IsNullOrWhiteSpace(name)) throw new ArgumentException(nameof(name));
			processors[name] = preprocessor ?? throw new ArgumentNullException(nameof(preprocessor));
		}
		
		/// <summary>
		/// Попытаться получить обработчик по заданному определению
		/// </summary>
		/// <param name="name">Определение</param>
		/// <param name="preprocessor">Обработчик</param>
		/// <returns>Результат попытки</returns>
		public bool TryGet(string name, out IConfigurationVariablePreprocessor preprocessor)
		{
			// A null name throws ArgumentNullException from the dictionary.
			return processors.TryGetValue(name, out preprocessor);
		}
		
		/// <summary>
		/// Попытаться получить обработчик типа <typeparamref name="TValue"/> по заданному определению
		/// </summary>
		/// <param name="name">Определение</param>
		/// <param name="preprocessor">Обработчик</param>
		/// <returns>Результат попытки</returns>
		public bool TryGet<TValue>(string name, out IConfigurationVariablePreprocessor<TValue> preprocessor)
		{
			// A processor registered under the name whose type does not implement the interface
			// for TValue is reported as absent, just as a missing name is; the exists flag is not
			// read.
			var exists = processors.TryGetValue(name, out var rawPreprocessor);
			if (rawPreprocessor is IConfigurationVariablePreprocessor<TValue> typedPreprocessor)
			{
				preprocessor = typedPreprocessor;
				return true;
			}

			preprocessor = null;
			return false;
		}
	}
}
