using System;
using System.Collections.Generic;

namespace LanneTra.Configuration
{
	/// <summary>
	/// A value that failed to resolve. Its metadata is read from origin, but reading DefinedValue
	/// always throws with the stored error message.
	/// </summary>
	internal readonly struct ConfigurationVariableUndefinedValue<TValue> : IConfigurationVariableValue<TValue>
	{
		private readonly ConfigurationValueOrigin origin;
		private readonly string errorMessage;
		
		public ConfigurationVariableUndefinedValue(ConfigurationValueOrigin origin, string errorMessage)
		{
			// A missing error message becomes an empty string, so AssociatedMessage is never null.
			this.origin = origin ?? throw new ArgumentNullException(nameof(origin));
			this.errorMessage = errorMessage ?? string.Empty;
		}
		
		/// <summary>
		/// Наименование переменной
		/// </summary>
		public string Name => origin.VariableKey.Name;
		
		/// <summary>
		/// Код переменной
		/// </summary>
		public IConfigurationVariableKey VariableKey => origin.VariableKey;
		
		/// <summary>
		/// Ссылка на область приложения
		/// </summary>
		public ApplicationScope Application => origin.VariableKey.Application;
		
		/// <summary>
		/// Ссылка на область расширения
		/// </summary>
		public ExtensionScope Extension => origin.VariableKey.Extension;

		/// <summary>
		/// Ссылка на область внутреннего блока
		/// </summary>
		public BlockScope Block => origin.VariableKey.Block;
		
		/// <summary>
		/// Список атрибутов переменной
		/// </summary>
		public IReadOnlyList<IConfigurationAttribute> Attributes => origin.VariableKey.Attributes;
		
		/// <summary>
		/// Список метаданных переменной
		/// </summary>
		public IReadOnlyList<IConfigurationAttribute> Metadatas => origin.VariableKey.Metadatas;
		
		/// <summary>
		/// Список измерений переменной
		/// </summary>
		public IReadOnlyList<IConfigurationAttribute> Dimensions => origin.VariableKey.Dimensions;
		
		/// <summary>
		/// Список обработчиков переменной
		/// </summary>
		public IReadOnlyList<IConfigurationAttribute> Preprocessings => Array.Empty<IConfigurationAttribute>();
		
		/// <summary>
		/// Исходное значение
		/// </summary>
		public IConfigurationVariableValue<string> Source => origin.VariableItem;
		
		/// <summary>
		/// Конечное значение переменной
		/// </summary>
		public TValue DefinedValue => throw new ConfigurationValueException(errorMessage);
		
		/// <summary>
		/// Последний обработчик переменной
		/// </summary>
		public IValuePreprocessor<TValue> Preprocessor => null;
		
		/// <summary>
		/// Существует ли последний обработчик
		/// </summary>
		public bool HasPreprocessor => false;
		
		/// <summary>
		/// Задано ли значение переменной
		/// </summary>
		public bool HasValue => false;
		
		/// <summary>
		/// Сообщение, описывающее ошибку (если значения был получен из переменной с ошибкой)
		/// </summary>
		public string AssociatedMessage => errorMessage;
		
		/// <summary>
		/// Ошибка, возникшая при получении значения (если значения был получен из переменной с ошибкой)
		/// </summary>
		public Exception AssociatedException => null;

		/// <summary>
		/// Имя файла, указанного в ссылке на файл, добавившего достигнутое значение
		/// </summary>
		public string FromFileSourceName => origin.VariableItem?.FromFileSourceName;
	}
}
