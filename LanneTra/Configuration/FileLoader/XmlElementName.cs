/*
 * Value-type identity of an XML element built from its local name, prefix and namespace. Equality
 * compares all three parts ordinally, and the hash is computed once at construction.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;

namespace LanneTra.Configuration.FileLoader
{
	/// <summary>
	/// Element XML name
	/// </summary>
	[PublicAPI]
	[DebuggerDisplay("{NamespaceName}:{PrefixName}:{LocalName}")]
	public readonly struct XmlElementName : IEquatable<XmlElementName>
	{
		private readonly int hashCode;

		/// <summary> prefixName:localName </summary>
		/// <param name="localName">element name</param>
		/// <param name="prefixName">element prefix</param>
		/// <param name="namespaceName">element namespace</param>
		public XmlElementName(string localName, string prefixName, string namespaceName)
		{
			PrefixName = prefixName;
			LocalName = localName;
			NamespaceName = namespaceName;

			// Multiplication binds before XOR, so this is (prefix*397) ^ (local*397) ^ namespace.
			// A null part throws here, so all three parts must be non-null.
			hashCode = PrefixName.GetHashCode() * 397 ^
			           LocalName.GetHashCode() * 397 ^
			           NamespaceName.GetHashCode();
		}

		/// <param name="localName">element name</param>
		public XmlElementName(string localName) : this(localName, string.Empty, string.Empty)
		{
		}

		/// <summary>
		/// Element prefix
		/// </summary>
		public string PrefixName { get; }

		/// <summary>
		/// Element name
		/// </summary>
		public string LocalName { get; }

		/// <summary>
		/// Element namespace
		/// </summary>
		public string NamespaceName { get; }

		/// <summary>
		/// Ordinal comparison, so the match is case-sensitive and independent of culture.
		/// </summary>
		public bool Equals(XmlElementName other)
		{
			return string.Equals(PrefixName, other.PrefixName, StringComparison.Ordinal) &&
			       string.Equals(LocalName, other.LocalName, StringComparison.Ordinal) &&
			       string.Equals(NamespaceName, other.NamespaceName, StringComparison.Ordinal);
		}

		public override bool Equals(object obj)
		{
			return obj is XmlElementName name && Equals(name);
		}

		public override int GetHashCode()
		{
			return hashCode;
		}
	}
}
