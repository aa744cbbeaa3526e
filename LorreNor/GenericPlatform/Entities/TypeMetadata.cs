/*
 * Describes one catalog type: catalog, domain, type name, display name, CLR type, version and
 * record index. Identity rests on Key, which is built once in the constructor. The operators and
 * static Equals compare the runtime class and then the key. Equals(TypeMetadata) and GetHashCode
 * use only the key, so instances for different CLR types with equal names and version are equal.
 */
using System;
using System.Diagnostics;

namespace LorreNor.GenericPlatform.Entities
{
	[Serializable]
	[DebuggerDisplay("TypeMetadata: {this.Key} Type:{this.type}")]
	public class TypeMetadata
	{
		private readonly int recordIndex;

		private readonly string catalogName;

		private readonly string domainName;

		private readonly string typeName;

		private readonly string displayName;

		private readonly Type type;

		private readonly Version version;

		private readonly bool isPublished;

		private readonly string key;

		public int RecordIndex => this.recordIndex;

		public string Key => this.key;

		public Type Type => this.type;

		public string CatalogName => this.catalogName;

		public string DomainName => this.domainName;

		public string TypeName => this.typeName;

		public string DisplayName => this.displayName;

		public Version Version => this.version;

		public bool IsPublished => this.isPublished;

		public TypeMetadata(int recordIndex, string catalogName, string domainName, string typeName, Version version, string displayName, Type type)
		{
			this.recordIndex = recordIndex;
			this.catalogName = catalogName;
			this.domainName = domainName;
			this.typeName = typeName;
			this.version = version;
			this.displayName = displayName;
			this.type = type;
			// Every instance this constructor builds is marked published.
			this.isPublished = true;
			// Dots in the version become underscores. Catalog "Cat", domain "Dom", type "Num" and
			// version 1.0 give Cat.Dom.Num.v1_0. A null version throws here.
			this.key = this.catalogName + "." + this.domainName + "." + this.typeName + ".v" + this.version.ToString().Replace(".", "_");
		}

		public static bool Equals(TypeMetadata x, TypeMetadata y)
		{
			// Reference equality first covers two nulls. Instances of different runtime classes
			// are never equal.
			if ((object) x == (object) y) return true;
			if ((object) x == null) return false;
			if ((object) y == null) return false;
			if (x.GetType() != y.GetType()) return false;
			return x.Equals(y);
		}

		public static bool operator ==(TypeMetadata left, TypeMetadata right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(TypeMetadata left, TypeMetadata right)
		{
			return !Equals(left, right);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if ((object) this == obj) return true;
			if (obj.GetType() != this.GetType()) return false;
			return this.Equals((TypeMetadata) obj);
		}

		public bool Equals(TypeMetadata other)
		{
			if ((object) other == null) return false;
			if ((object) this == (object) other) return true;
			return string.Equals(this.key, other.key);
		}

		public override int GetHashCode()
		{
			// Hashing the key matches the key-based equality. The key is never null, since
			// concatenation always yields a string.
			return this.key.GetHashCode();
		}
	}
}
