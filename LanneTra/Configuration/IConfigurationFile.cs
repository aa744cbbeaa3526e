using System;
using System.Collections.Generic;

namespace LanneTra.Configuration
{

	/// <summary>
	/// definē datus par projekta konfigurācijas dienesta failu ar šablona datiem. 
	/// </summary>
	public interface IConfigurationFile
	{
		/// <summary>
		/// šī faila ID vārds, šis vārds tiek izmantots konfigurācijas XML failos, kas ģenerēti pēc konfigurāciju ģeneratoriem
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The scopes the file is defined for; together with the name and the attributes they form
		/// its identity.
		/// </summary>
		ApplicationScope Application { get; }

		ExtensionScope Extension { get; }

		BlockScope Block { get; }

		IReadOnlyList<IConfigurationAttribute> Attributes { get; }

		IReadOnlyList<IConfigurationAttribute> Metadatas { get; }

		IReadOnlyList<IConfigurationAttribute> Dimensions { get; }

		string OriginMessage { get; }

		/// <summary>
		/// attieksmētā ziņa
		/// </summary>
		string AssociatedMessage { get; }

		/// <summary>
		/// šī faila saturā lietotie mainīgie. 
		/// </summary>
		IReadOnlyList<IConfigurationFileVariable> Variables { get; }

		/// <summary>
		/// <see langword="true "/> nozīmē, ka konfigurācijas faila noformēšana ir korekta un pēc nepieciešamības ar šo failu var strādāt
		/// </summary>
		bool CanUse { get; }

		/// <summary>
		/// Returns the file produced for the given directory, wrapped with its configuration
		/// status.
		/// </summary>
		ConfigurationValue<string> GetFile(IConfigurationDirectory directory);

		/// <summary>
		/// Opens the file content as a stream and maps it through the convertor; this overload
		/// takes an explicit directory.
		/// </summary>
		ConfigurationValue<TValue> GetValue<TValue>(Func<System.IO.Stream, TValue> convertor, IConfigurationDirectory directory);

		ConfigurationValue<TValue> GetValue<TValue>(Func<System.IO.Stream, TValue> convertor);
	}

	interface IConfigurationFileDefinition: IConfigurationFile
	{
		ConfigurationFileAttributes DefinitionAttributes { get; }
	}


	/// <summary>
	/// The identity used to look up a template file.
	/// </summary>
	public interface IConfigurationFileKey
	{
		string Name { get; }

		ApplicationScope Application { get; }

		ExtensionScope Extension { get; }

		BlockScope Block { get; }

		IReadOnlyList<IConfigurationAttribute> Attributes { get; }

		IReadOnlyList<IConfigurationAttribute> Metadatas { get; }

		IReadOnlyList<IConfigurationAttribute> Dimensions { get; }

		bool ContainsAttribute(string namespaceName, string localName);

		/// <summary>
		/// Matches the value as well, using the given string comparison.
		/// </summary>
		bool ContainsAttribute(string namespaceName, string localName, string value, StringComparison comparison);
	}

	/// <summary>
	/// The resolved value of a file. HasValue is false when the definition failed; the message and
	/// exception then say why.
	/// </summary>
	interface IConfigurationFileValue<out TValue>
	{
		string Name { get; }

		IConfigurationFileKey FileKey { get; }

		ApplicationScope Application { get; }

		ExtensionScope Extension { get; }

		BlockScope Block { get; }

		IReadOnlyList<IConfigurationAttribute> Attributes { get; }

		IReadOnlyList<IConfigurationAttribute> Metadatas { get; }

		IReadOnlyList<IConfigurationAttribute> Dimensions { get; }

		TValue DefinedValue { get; }

		bool HasValue { get; }

		string AssociatedMessage { get; }

		Exception AssociatedException { get; }
	}
}
