using System;
using System.Collections.Generic;

namespace LanneTra.Configuration
{
	/// <summary>
	/// interfeiss, ar ko apraksta no konfigurācijas failsistēmā pieejamiem avotiem iegūto mainīgā vērtību. 
	/// </summary>
	/// <see cref="ConfigurationEngine.GetVariable(string)"/>
	public interface IConfigurationVariable<TValue>
	{
		/// <summary>
		/// šī mainīgā lietotājam zināmais vārds, kas izmantots definēšanā. 
		/// </summary>
		string Name { get; }

		/// <summary>
		/// šī arfiemnta lietotājam zināmā vērtība, kas izmantota definēšanā. 
		/// </summary>
		ApplicationScope Application { get; }

		/// <summary>
		/// The extension and block scopes narrow where the variable applies, along with the
		/// application.
		/// </summary>
		ExtensionScope Extension { get; }

		BlockScope Block { get; }

		/// <summary>
		/// šī arfiemnta lietotājam zināmā vērtība, kas neietekmē mainīgā definēšanu, bet var papildināt mainīgā izmantojumu lietotāja algoritmos. 
		/// </summary>
		IReadOnlyList<IConfigurationAttribute> Attributes { get; }

		/// <summary>
		/// metadatas, kuras savienotas ar šo mainīgo aksiomā. 
		/// </summary>
		IReadOnlyList<IConfigurationAttribute> Metadatas { get; }

		/// <summary>
		/// dimensijas, kuras savienotas ar šo mainīgo aksiomā. 
		/// </summary>
		IReadOnlyList<IConfigurationAttribute> Dimensions { get; }

		/// <summary>
		/// A text describing where the definition came from, for diagnostics.
		/// </summary>
		string OriginMessage { get; }

		/// <summary>
		/// šī mainīgā datu definīcijā minētais resursa avota vārds, no kura ir iegūta šī mainīgā vērtība.
		/// </summary>
		string FromFileSourceName { get; }

		/// <summary>
		/// nolasa aktuālos datus un izgāžas, ja mainīgā vērtība nav korekta vai konfigurācijā nav definēts mainīgais.
		/// </summary>
		/// <exception cref="InvalidOperationException">konfigurācijā nav obligāti nepieciešamā mainīgā informācijas vai tā ir nekorekta</exception>
		ConfigurationValue<TValue> GetValue();

		/// <summary>
		/// Returns defaultValue instead of failing when the variable is missing or invalid.
		/// </summary>
		ConfigurationValue<TValue> GetValueOrDefault(TValue defaultValue);

		/// <summary>
		/// Creates a variable with the same identity that already carries newValue, as the result
		/// of a successful derivation.
		/// </summary>
		IConfigurationVariable<TNewValue> CreateSuccessDependent<TNewValue>(TNewValue newValue);

		/// <summary>
		/// Creates a variable with the same identity that fails with errorMessage when it is read.
		/// </summary>
		IConfigurationVariable<TNewValue> CreateFailedDependent<TNewValue>(string errorMessage);

		/// <summary>
		/// Derives a variable of another type by converting the current value.
		/// </summary>
		IConfigurationVariable<TNewValue> Convert<TNewValue>(Func<TValue, TNewValue> converter);

		/// <summary>
		/// A variant for parsers: a false return marks the derived value as invalid instead of
		/// throwing.
		/// </summary>
		IConfigurationVariable<TNewValue> Convert<TNewValue>(TryParseVariableValueHandler<TValue, TNewValue> converter);
	}

	/// <summary>
	/// Returns true and sets outValue on success, in the usual TryParse style.
	/// </summary>
	public delegate bool TryParseVariableValueHandler<in TValue, TNewValue>(TValue inValue, out TNewValue outValue);

	/// <summary>
	/// Internal resolved value. Source points at the raw string value it came from; Preprocessings
	/// lists the preprocessing steps applied.
	/// </summary>
	interface IConfigurationVariableValue<TValue>
	{
		string Name { get; }

		IConfigurationVariableKey VariableKey { get; }

		ApplicationScope Application { get; }

		ExtensionScope Extension { get; }

		BlockScope Block { get; }

		IReadOnlyList<IConfigurationAttribute> Attributes { get; }

		IReadOnlyList<IConfigurationAttribute> Metadatas { get; }

		IReadOnlyList<IConfigurationAttribute> Dimensions { get; }

		IReadOnlyList<IConfigurationAttribute> Preprocessings { get; }

		IConfigurationVariableValue<string> Source { get; }

		string FromFileSourceName { get; }

		TValue DefinedValue { get; }

		bool HasValue { get; }

		IValuePreprocessor<TValue> Preprocessor { get; }

		bool HasPreprocessor { get; }

		string AssociatedMessage { get; }

		Exception AssociatedException { get; }
	}
}
