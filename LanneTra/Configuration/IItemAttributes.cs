/*
 * Attribute storage for an item. Values are added by region and local name, then read by namespace
 * and local name, by full name, or through a per-namespace view of key/value pairs. The name and
 * version pair can be read in a single call.
 */
using System.Collections.Generic;

namespace LanneTra.Configuration
{
	internal interface IItemAttributes
	{
		int Count { get; }

		InternalNameTable.StoredAttribute Add(string regionName, string localName, string value);

		bool TryGetNameVersionAttribute(out string name, out string version);

		bool TryGetNamespace(string rawValue, out IItemNamespaceAttributes value);

		bool TryGetByFullName(string fullName, out string value);

		bool TryGet(string namespaceName, string localName, out string value);

		string GetValueOrDefault(string namespaceName, string localName);
	}

	internal interface IItemNamespaceAttributes : IReadOnlyCollection<KeyValuePair<string, string>>
	{
		string NamespaceName { get; }

		bool TryGetNameVersionAttribute(out string nameValue, out string version);

		bool TryGet(string localName, out string value);

		string GetValueOrDefault(string localName);
	}
}
