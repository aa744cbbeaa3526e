/*
 * Identity of a configuration variable: a name, three scopes and three attribute lists. It can
 * check whether an attribute exists by namespace and local name, optionally also matching its
 * value under a chosen string comparison.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Configuration
{
	public interface IConfigurationVariableKey
	{
		string Name { get; }

		ApplicationScope Application { get; }

		ExtensionScope Extension { get; }

		BlockScope Block { get; }

		IReadOnlyList<IConfigurationAttribute> Attributes { get; }

		IReadOnlyList<IConfigurationAttribute> Metadatas { get; }

		IReadOnlyList<IConfigurationAttribute> Dimensions { get; }

		bool ContainsAttribute(string namespaceName, string localName);

		bool ContainsAttribute(string namespaceName, string localName, string value, StringComparison comparison);
	}
}
