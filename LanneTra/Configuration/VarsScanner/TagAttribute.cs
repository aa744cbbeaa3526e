/*
 * Attributes read from a declaration file. Each attribute added to a TagAttributeCollection gets
 * its namespace from that collection's own TagAttributeNamespaceCollection, which reuses an entry
 * for a known namespace name and otherwise gives it a new prefix. VarsFileVariableElement holds a
 * variable's name, source and value together with such a collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LanneTra.Configuration.VarsScanner
{
	/// <summary>
	/// Пространство имён атрибута тэга и его префикс; пустое имя - пространство по умолчанию.
	/// </summary>
	internal sealed class TagAttributeNamespace
	{
		public static readonly TagAttributeNamespace Default = new TagAttributeNamespace(string.Empty, string.Empty);

		/// <summary>
		/// Compares name and prefix ordinally; both are never null because the constructor turns
		/// null into empty, though GetHashCode expects a non-null object.
		/// </summary>
		public static readonly IEqualityComparer<TagAttributeNamespace> NamePrefixComparer = new NamePrefixEqualityComparer();

		public TagAttributeNamespace(string name, string prefix)
		{
			Name = name ?? string.Empty;
			Prefix = prefix ?? string.Empty;
		}

		public string Name { get; }

		public string Prefix { get; }

		/// <summary>
		/// Depends only on the name, so an empty name with a non-empty prefix still counts as
		/// default.
		/// </summary>
		public bool IsDefault => Name.Length == 0;

		private sealed class NamePrefixEqualityComparer : IEqualityComparer<TagAttributeNamespace>
		{
			public bool Equals(TagAttributeNamespace x, TagAttributeNamespace y)
			{
				if (ReferenceEquals(x, y)) return true;
				if (x is null || y is null) return false;
				return string.Equals(x.Name, y.Name, StringComparison.Ordinal) && string.Equals(x.Prefix, y.Prefix, StringComparison.Ordinal);
			}

			public int GetHashCode(TagAttributeNamespace obj)
			{
				unchecked
				{
					return (obj.Name.GetHashCode() * 397) ^ obj.Prefix.GetHashCode();
				}
			}
		}
	}

	/// <summary>
	/// Набор пространств имён; префикс - первая буква имени, с числовым суффиксом при совпадении.
	/// </summary>
	internal sealed class TagAttributeNamespaceCollection : IEnumerable<TagAttributeNamespace>
	{
		private readonly List<TagAttributeNamespace> items = new List<TagAttributeNamespace>();

		public TagAttributeNamespace Add(string name)
		{
			// Null or empty names return the shared Default, which is not stored in the list.
			if (string.IsNullOrEmpty(name))
				return TagAttributeNamespace.Default;
			var known = items.FirstOrDefault(n => n.Name.Equals(name, StringComparison.Ordinal));
			if (known != null)
				return known;
			// The prefix is the first character, with a numeric suffix from 1 upward while taken:
			// "alpha" gets "a", then "apple" gets "a1" and "avocado" gets "a2". The check is
			// case-sensitive, so "Beta" still gets "B".
			string first = name.Substring(0, 1);
			string prefix = first;
			int suffix = 1;
			while (items.Any(n => n.Prefix.Equals(prefix, StringComparison.Ordinal)))
				prefix = first + (suffix++).ToString();
			var ns = new TagAttributeNamespace(name, prefix);
			items.Add(ns);
			return ns;
		}

		public IEnumerator<TagAttributeNamespace> GetEnumerator() => items.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	/// <summary>
	/// Атрибут тэга из файла объявления.
	/// </summary>
	internal sealed class TagAttribute
	{
		public TagAttribute(string name, string value, TagAttributeNamespace attributeNamespace)
		{
			Name = name;
			Value = value;
			AttributeNamespace = attributeNamespace ?? TagAttributeNamespace.Default;
		}

		public string Name { get; }

		public string Value { get; }

		public TagAttributeNamespace AttributeNamespace { get; }

		/// <summary>
		/// Строка "{пространство}имя=значение" для хэша ключа переменной.
		/// </summary>
		public string GetNameAndValueId() =>
			AttributeNamespace.IsDefault ? $"{Name}={Value}" : $"{{{AttributeNamespace.Name}}}{Name}={Value}";
	}

	/// <summary>
	/// Атрибуты тэга в порядке чтения.
	/// </summary>
	internal sealed class TagAttributeCollection : IEnumerable<TagAttribute>
	{
		private readonly List<TagAttribute> items = new List<TagAttribute>();
		private readonly TagAttributeNamespaceCollection namespaces = new TagAttributeNamespaceCollection();

		public TagAttribute Add(string localName, string value, string namespaceName)
		{
			// The namespace table belongs to this collection, so prefix numbering starts fresh in
			// each collection.
			var attribute = new TagAttribute(localName, value, namespaces.Add(namespaceName));
			items.Add(attribute);
			return attribute;
		}

		public IEnumerator<TagAttribute> GetEnumerator() => items.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	/// <summary>
	/// Переменная файла подготовленных переменных: имя, источник, значение и атрибуты.
	/// </summary>
	internal sealed class VarsFileVariableElement
	{
		public VarsFileVariableElement(string name, string sourceName, string variableValue, TagAttributeCollection attributes)
		{
			Name = name;
			SourceName = sourceName;
			VariableValue = variableValue;
			// A null collection becomes an empty one, so Attributes is never null.
			Attributes = attributes ?? new TagAttributeCollection();
		}

		public string Name { get; }

		public string VariableValue { get; }

		public string SourceName { get; }

		public TagAttributeCollection Attributes { get; }
	}
}
