/*
 * Configuration attributes as namespace, local name and value triples. ConfigurationAttributeData
 * stores and compares the triple; ConfigurationAttribute wraps it and adds ordinal ordering and
 * text form; ConfigurationAllAttributes pairs a lookup table with the attribute list.
 * VariableKeyBuilder and FileKeyBuilder each turn a single name into one "name" attribute through
 * KeyAttributes.Get, which parses it through the global name table and obtains the attribute from
 * ConfigurationContext.Global.GetOrAddAttribute.
 */
using System;
using System.Diagnostics;

namespace LanneTra.Configuration
{
    /// <summary>
    ///     Данные атрибута: пространство имён, локальное имя и значение; сравнение по значению.
    /// </summary>
    internal readonly struct ConfigurationAttributeData : IEquatable<ConfigurationAttributeData>
    {
        public ConfigurationAttributeData(string namespaceName, string localName, string value)
        {
            // A null namespace becomes empty, so "no namespace" and "empty namespace" compare
            // equal and hash the same; the local name and value keep null as given.
            NamespaceName = namespaceName ?? string.Empty;
            LocalName = localName;
            Value = value;
        }

        public string NamespaceName { get; }

        public string LocalName { get; }

        public string Value { get; }

        /// <summary>
        ///     Хэш тройки; сравнивается первым как самый дешёвый признак неравенства.
        /// </summary>
        public int Code => GetHashCode();

        public bool Equals(ConfigurationAttributeData other) =>
            string.Equals(NamespaceName, other.NamespaceName, StringComparison.Ordinal) &&
            string.Equals(LocalName, other.LocalName, StringComparison.Ordinal) &&
            string.Equals(Value, other.Value, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is ConfigurationAttributeData other && Equals(other);

        /// <summary>
        /// A triple of empty namespace, null name and null value hashes to 0; wrapping arithmetic
        /// keeps the 397 multiplications from throwing on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int code = NamespaceName?.GetHashCode() ?? 0;
                code = (code * 397) ^ (LocalName?.GetHashCode() ?? 0);
                code = (code * 397) ^ (Value?.GetHashCode() ?? 0);
                return code;
            }
        }
    }

    /// <summary>
    ///     Атрибут конфигурации (один экземпляр на тройку в ConfigurationContext). Упорядочивается по
    ///     пространству имён, имени и значению.
    /// </summary>
    [DebuggerDisplay("{{{Namespace}}}{LocalName}={Value}")]
    public sealed class ConfigurationAttribute : IConfigurationAttribute, IEquatable<ConfigurationAttribute>, IComparable<ConfigurationAttribute>, IComparable
    {
        private readonly ConfigurationAttributeData data;

        internal ConfigurationAttribute(ConfigurationAttributeData data)
        {
            this.data = data;
        }

        public string Namespace => data.NamespaceName;

        public string LocalName => data.LocalName;

        public string Value => data.Value;

        internal ConfigurationAttributeData Data => data;

        /// <summary>
        /// A null other gives false instead of throwing.
        /// </summary>
        public bool Equals(ConfigurationAttribute other) => other is not null && data.Equals(other.data);

        public override bool Equals(object obj) => obj is ConfigurationAttribute other && Equals(other);

        public override int GetHashCode() => data.GetHashCode();

        /// <summary>
        /// Orders by namespace, then local name, then value, each ordinally, so uppercase sorts
        /// before lowercase ("B" before "a"). A null other sorts before this instance (result 1).
        /// </summary>
        public int CompareTo(ConfigurationAttribute other)
        {
            if (other is null) return 1;
            int result = string.CompareOrdinal(Namespace, other.Namespace);
            if (result != 0) return result;
            result = string.CompareOrdinal(LocalName, other.LocalName);
            if (result != 0) return result;
            return string.CompareOrdinal(Value, other.Value);
        }

        /// <summary>
        /// An object that is not an attribute becomes null and is handled like null, so it returns
        /// 1 instead of throwing.
        /// </summary>
        public int CompareTo(object obj) => CompareTo(obj as ConfigurationAttribute);

        /// <summary>
        /// For example namespace "urn:x", name "n", value "v" gives "{urn:x}n=v"; with an empty
        /// namespace the same attribute gives "n=v".
        /// </summary>
        public override string ToString() => string.IsNullOrEmpty(Namespace) ? $"{LocalName}={Value}" : $"{{{Namespace}}}{LocalName}={Value}";
    }

    /// <summary>
    ///     Все атрибуты элемента: разобранная таблица (для поиска по имени) и список атрибутов.
    /// </summary>
    internal sealed class ConfigurationAllAttributes : IItemAttributes, System.Collections.Generic.IReadOnlyList<ConfigurationAttribute>
    {
        /// <summary>
        /// Shared instance over a new ReadWriteItemAttributes on the global name table and an empty
        /// list; creating it reads ConfigurationContext.Global when the type is first initialised.
        /// </summary>
        public static readonly ConfigurationAllAttributes Empty =
            new ConfigurationAllAttributes(new ReadWriteItemAttributes(ConfigurationContext.Global.NameTable), new System.Collections.Generic.List<ConfigurationAttribute>());

        private readonly IItemAttributes attributes;
        private readonly System.Collections.Generic.IReadOnlyList<ConfigurationAttribute> list;

        /// <summary>
        /// Both arguments are required. The list is stored by reference, not copied, so later
        /// changes made by the caller show through Count, the indexer and enumeration.
        /// </summary>
        public ConfigurationAllAttributes(IItemAttributes attributes, System.Collections.Generic.List<ConfigurationAttribute> list)
        {
            this.attributes = attributes ?? throw new ArgumentNullException(nameof(attributes));
            this.list = list ?? throw new ArgumentNullException(nameof(list));
        }

        /// <summary>
        /// Returns the same list this object enumerates.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<ConfigurationAttribute> Attributes => list;

        public int Count => list.Count;

        public ConfigurationAttribute this[int index] => list[index];

        public System.Collections.Generic.IEnumerator<ConfigurationAttribute> GetEnumerator() => list.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Forwards to the lookup table only; the list is not updated, so Count and enumeration do
        /// not include the added attribute.
        /// </summary>
        public InternalNameTable.StoredAttribute Add(string regionName, string localName, string value) =>
            attributes.Add(regionName, localName, value);

        /// <summary>
        /// This and the lookups below read the lookup table, not the list.
        /// </summary>
        public bool TryGetNameVersionAttribute(out string name, out string version) => attributes.TryGetNameVersionAttribute(out name, out version);

        public bool TryGetNamespace(string rawValue, out IItemNamespaceAttributes value) => attributes.TryGetNamespace(rawValue, out value);

        public bool TryGetByFullName(string fullName, out string value) => attributes.TryGetByFullName(fullName, out value);

        public bool TryGet(string namespaceName, string localName, out string value) => attributes.TryGet(namespaceName, localName, out value);

        public string GetValueOrDefault(string namespaceName, string localName) => attributes.GetValueOrDefault(namespaceName, localName);
    }

    /// <summary>
    ///     Ключ переменной по имени: атрибут "name" без пространства имён.
    /// </summary>
    public sealed class VariableKeyBuilder
    {
        private readonly string name;

        private VariableKeyBuilder(string name)
        {
            // Null, empty or whitespace-only names throw ArgumentException; the constructor is
            // private, so Name is the only way to create an instance.
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));
            this.name = name;
        }

        public static VariableKeyBuilder Name(string name) => new VariableKeyBuilder(name);

        /// <summary>
        /// The builder is shared and reused by the caller, so it is cleared first to keep earlier
        /// attributes out of this key; the result holds exactly one attribute.
        /// </summary>
        internal ConfigurationVariableAttributes ToVariableAttributes(ConfigurationVariableAttributes.Builder builder)
        {
            builder.Clear();
            // Empty namespace plus the "name" local name; KeyAttributes.Get normalises it the same
            // way attributes loaded from XML are normalised.
            builder.AddAttribute(KeyAttributes.Get(string.Empty, "name", name));
            return builder.Create();
        }
    }

    /// <summary>
    ///     Ключ файла-шаблона по имени: атрибут "name" без пространства имён.
    /// </summary>
    public sealed class FileKeyBuilder
    {
        private readonly string name;

        private FileKeyBuilder(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));
            this.name = name;
        }

        public static FileKeyBuilder Name(string name) => new FileKeyBuilder(name);

        internal ConfigurationFileAttributes ToFileAttributes(ConfigurationFileAttributes.Builder builder)
        {
            // Cleared for the same reason as in VariableKeyBuilder: the builder is reused between
            // calls.
            builder.Clear();
            builder.AddAttribute(KeyAttributes.Get(string.Empty, "name", name));
            return builder.Create();
        }
    }

    internal static class KeyAttributes
    {
        /// <summary>
        ///     Атрибут через таблицу имён глобального контекста, как при загрузке из XML.
        /// </summary>
        public static ConfigurationAttribute Get(string ns, string localName, string value)
        {
            // Each call adds to a fresh ReadWriteItemAttributes table over the global name table
            // and then asks the context for the stored attribute, so keys built here go through
            // the same GetOrAddAttribute step as loaded ones.
            var ctx = ConfigurationContext.Global;
            IItemAttributes attributes = new ReadWriteItemAttributes(ctx.NameTable);
            return ctx.GetOrAddAttribute(attributes.Add(ns, localName, value));
        }
    }

    /// <summary>
    ///     Каталог конфигурации (кэширующая папка).
    /// </summary>
    public interface IConfigurationDirectory
    {
    }

    /// <summary>
    ///     Обработчик значений переменных (регистрируется по имени атрибута предобработки).
    /// </summary>
    interface IConfigurationVariablePreprocessor
    {
    }
}
