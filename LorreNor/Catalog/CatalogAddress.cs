/*
 * Models a logical catalog address as a schema plus up to four path segments and a query of type
 * and property filters, and converts between that object and its string form. Parse calls the
 * private TryParse, which checks the schema, then the path, then the query, and returns a parse
 * code with the position of the failing part. Parse turns any failure into a CatalogException.
 * ToString rebuilds the string, and Validate, Equals and GetHashCode all work through that string.
 * Every public setter checks IsReadOnly, which Parse sets by default and Clone leaves cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using LorreNor.Shared;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Адрес элемента логического каталога: <c>logicalCatalog://Catalog/Domain/Group/Item?type=ItemType&amp;name=value</c>.
	/// </summary>
	/// <remarks>
	/// <para>Сегменты задаются слева направо: каталог, домен, группа, элемент. Все, что следует за группой, относится к элементу
	/// (элемент может содержать '/': <c>Folder/SubFolder</c>).</para>
	/// <para>Адрес может быть неполным (для поиска): <c>logicalCatalog://Catalog/Domain</c>, но без пропусков сегментов.</para>
	/// <para>Запрос после '?' - фильтры по свойствам юнитов: пары <c>имя=значение</c>, разделенные '&amp;'; значение может быть
	/// заключено в одинарные кавычки. Свойство <c>type</c> - фильтр по типу элемента (<see cref="QueryTypeFilter"/>).</para>
	/// <para>Замена устаревшего <see cref="CatalogUri"/>.</para>
	/// </remarks>
	[Serializable]
	public sealed class CatalogAddress : IEquatable<CatalogAddress>
	{
		/// <summary>
		/// Имя схемы <see cref="CatalogAddressSchemas.LogicalCatalog"/> в строке адреса.
		/// </summary>
		public const string LogicalCatalogSchemaName = "logicalCatalog";

		/// <summary>
		/// Имя свойства запроса, задающего фильтр по типу элемента.
		/// </summary>
		public const string TypeFilterPropertyName = "type";

		private const string SchemaSeparator = "://";

		/// <summary>
		/// Characters rejected in any path segment and in the type filter value; '/' is not among
		/// them because it separates segments and may appear inside the item.
		/// </summary>
		private static readonly char[] InvalidSegmentSymbols = { ':', '?', '*', '"', '<', '>', '|', '\\', '&', '=', '\'' };

		private CatalogAddressSchemas schema;
		private string catalog;
		private string domain;
		private string group;
		private string item;
		private string queryTypeFilter;
		/// <summary>
		/// Kept in the order read from the query; outside this class it is exposed only as a
		/// read-only wrapper, so only parsing and Clone fill it.
		/// </summary>
		private readonly List<KeyValuePair<string, string>> queryPropertyFilters = new List<KeyValuePair<string, string>>();

		/// <summary>
		/// Создает пустой адрес указанной схемы (адрес поиска по всем каталогам).
		/// </summary>
		public CatalogAddress(CatalogAddressSchemas schema)
		{
			this.schema = schema;
		}

		/// <summary>
		/// Создает адрес из сегментов.
		/// </summary>
		public CatalogAddress(CatalogAddressSchemas schema, string catalog, string domain, string group, string item)
			: this(schema)
		{
			this.catalog = catalog;
			this.domain = domain;
			this.group = group;
			this.item = item;
		}

		/// <summary>
		/// Признак, что адрес нельзя изменять.
		/// </summary>
		public bool IsReadOnly { get; private set; }

		/// <summary>
		/// Schema and all the segment and type filter setters go through CheckWritable, so any
		/// assignment after MakeReadOnly throws.
		/// </summary>
		public CatalogAddressSchemas Schema
		{
			get { return this.schema; }
			set { this.CheckWritable(); this.schema = value; }
		}

		public string Catalog
		{
			get { return this.catalog; }
			set { this.CheckWritable(); this.catalog = value; }
		}

		public string Domain
		{
			get { return this.domain; }
			set { this.CheckWritable(); this.domain = value; }
		}

		public string Group
		{
			get { return this.group; }
			set { this.CheckWritable(); this.group = value; }
		}

		public string Item
		{
			get { return this.item; }
			set { this.CheckWritable(); this.item = value; }
		}

		/// <summary>
		/// Фильтр по типу элемента (свойство <c>type</c> запроса).
		/// </summary>
		public string QueryTypeFilter
		{
			get { return this.queryTypeFilter; }
			set { this.CheckWritable(); this.queryTypeFilter = value; }
		}

		/// <summary>
		/// Фильтры по свойствам юнитов (кроме <see cref="QueryTypeFilter"/>), в порядке записи в адресе.
		/// </summary>
		public IList<KeyValuePair<string, string>> QueryPropertyFilters => this.queryPropertyFilters.AsReadOnly();

		/// <summary>
		/// Делает адрес неизменяемым.
		/// </summary>
		public void MakeReadOnly()
		{
			this.IsReadOnly = true;
		}

		/// <summary>
		/// Разбирает строку адреса. Возвращаемый адрес неизменяем.
		/// </summary>
		/// <exception cref="CatalogException">Строка не является адресом каталога.</exception>
		public static CatalogAddress Parse(string address)
		{
			return Parse(address, true);
		}

		/// <summary>
		/// Разбирает строку адреса.
		/// </summary>
		/// <param name="address">Строка адреса.</param>
		/// <param name="isReadOnly">Сделать ли возвращаемый адрес неизменяемым.</param>
		/// <exception cref="CatalogException">Строка не является адресом каталога.</exception>
		public static CatalogAddress Parse(string address, bool isReadOnly)
		{
			if (address == null)
				throw new ArgumentNullException(nameof(address));

			CatalogAddress result;
			CatalogAddressItemErrorPosition position;
			// TryParse leaves result null on every failure code, so the code must be checked
			// before result is used.
			var code = TryParse(address, out result, out position);
			if (code != CatalogAddressParseCode.Success)
			{
				// The reported position chooses the error code: a failure tagged Schema, which
				// includes empty input and a leading '/', becomes InvalidScheme, and any later
				// failure becomes InvalidAddress.
				var errorCode = position == CatalogAddressItemErrorPosition.Schema ? CatalogErrorCode.InvalidScheme : CatalogErrorCode.InvalidAddress;
				throw new CatalogException(errorCode,
					"Ошибка разбора адреса каталога [" + address + "]: " + code + " (сегмент " + position + "). " + CatalogException.GetDefaultErrorCodeMessage(errorCode));
			}

			// Passing false keeps the result writable, as the Uri conversion does.
			if (isReadOnly)
				result.MakeReadOnly();
			return result;
		}

		/// <summary>
		/// Returns Success with a filled result, or a failure code with result null and position
		/// set to the part being checked; position starts at Schema, so the early checks report
		/// that position.
		/// </summary>
		private static CatalogAddressParseCode TryParse(string address, out CatalogAddress result, out CatalogAddressItemErrorPosition position)
		{
			result = null;
			position = CatalogAddressItemErrorPosition.Schema;

			if (address.Length == 0)
				return CatalogAddressParseCode.EmptyPath;
			if (address[0] == '/')
				return CatalogAddressParseCode.CouldNotSlashStarted;

			// Схема
			var colon = address.IndexOf(':');
			// Input with no colon has no schema separator at all and is reported as a missing
			// slash.
			if (colon < 0)
				return CatalogAddressParseCode.LostSlashAfterSchema;
			var schemaName = address.Substring(0, colon);
			// The text before the colon may contain only letters and must equal logicalCatalog
			// ignoring case; both failures give InvalidSchemaSymbol.
			if (schemaName.Length == 0 || !schemaName.All(char.IsLetter))
				return CatalogAddressParseCode.InvalidSchemaSymbol;
			if (!string.Equals(schemaName, LogicalCatalogSchemaName, StringComparison.OrdinalIgnoreCase))
				return CatalogAddressParseCode.InvalidSchemaSymbol;
			// Compares the three characters starting at the colon with "://", so for example
			// "logicalCatalog:/A" fails here.
			if (string.CompareOrdinal(address, colon, SchemaSeparator, 0, SchemaSeparator.Length) != 0)
				return CatalogAddressParseCode.LostSlashAfterSchema;

			var parsed = new CatalogAddress(CatalogAddressSchemas.LogicalCatalog);

			// Путь и запрос
			var rest = address.Substring(colon + SchemaSeparator.Length);
			string query = null;
			var queryStart = rest.IndexOf('?');
			if (queryStart >= 0)
			{
				query = rest.Substring(queryStart + 1);
				rest = rest.Substring(0, queryStart);
			}

			// An empty path is allowed and yields an address with no segments, which is the search
			// over all catalogs.
			if (rest.Length > 0)
			{
				if (rest[0] == '/')
				{
					position = CatalogAddressItemErrorPosition.Catalog;
					return CatalogAddressParseCode.ManySlashSuccession;
				}

				// Один завершающий '/' допустим: "logicalCatalog://Catalog/Domain/".
				if (rest[rest.Length - 1] == '/')
					rest = rest.Substring(0, rest.Length - 1);

				// For example, "A/B/C/F/S" gives five segments, while "A//B" gives an empty second
				// segment and ManySlashSuccession at the domain position.
				var segments = rest.Split('/');
				for (var i = 0; i < segments.Length; i++)
				{
					position = SegmentPosition(i);
					if (segments[i].Length == 0)
						return CatalogAddressParseCode.ManySlashSuccession;
					// A blank segment or one with an invalid symbol gets the format error for its
					// position, so "A/B:C" gives InvalidDomainNameFormat.
					if (segments[i].Trim().Length == 0 || segments[i].IndexOfAny(InvalidSegmentSymbols) >= 0)
						return SegmentFormatError(i);
				}

				parsed.catalog = segments[0];
				if (segments.Length > 1) parsed.domain = segments[1];
				if (segments.Length > 2) parsed.group = segments[2];
				// Everything from the fourth segment on is joined back with '/', so "A/B/C/F/S"
				// gives the item "F/S".
				if (segments.Length > 3) parsed.item = string.Join("/", segments, 3, segments.Length - 3);
			}

			if (query != null)
			{
				position = CatalogAddressItemErrorPosition.Query;
				var code = ParseQuery(query, parsed);
				if (code != CatalogAddressParseCode.Success)
					return code;
			}

			result = parsed;
			return CatalogAddressParseCode.Success;
		}

		/// <summary>
		/// Maps a segment index to its error position; every index of 3 or more counts as the item.
		/// </summary>
		private static CatalogAddressItemErrorPosition SegmentPosition(int index)
		{
			switch (index)
			{
				case 0: return CatalogAddressItemErrorPosition.Catalog;
				case 1: return CatalogAddressItemErrorPosition.Domain;
				case 2: return CatalogAddressItemErrorPosition.Group;
				default: return CatalogAddressItemErrorPosition.Item;
			}
		}

		/// <summary>
		/// Uses the same indexing as SegmentPosition to pick the name-format error code for that
		/// segment.
		/// </summary>
		private static CatalogAddressParseCode SegmentFormatError(int index)
		{
			switch (index)
			{
				case 0: return CatalogAddressParseCode.ViolatedEntireCatalogNameFormat;
				case 1: return CatalogAddressParseCode.InvalidDomainNameFormat;
				case 2: return CatalogAddressParseCode.InvalidGroupNameFormat;
				default: return CatalogAddressParseCode.InvalidItemNameFormat;
			}
		}

		/// <summary>
		/// Fills the type filter and property filters of parsed from name=value pairs separated by
		/// '&amp;'. It stops at the first bad pair and returns its code, leaving parsed partly
		/// filled, and TryParse then discards it.
		/// </summary>
		private static CatalogAddressParseCode ParseQuery(string query, CatalogAddress parsed)
		{
			if (query.Length == 0)
				return CatalogAddressParseCode.FilterNotFoundInQueryFilter;

			// Names are compared ignoring case, so "type=A&TYPE=B" is a duplicate.
			var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (var pair in query.Split('&'))
			{
				// The first '=' splits the pair, so "a=b=c" gives the name "a" and the value
				// "b=c".
				var separator = pair.IndexOf('=');
				if (separator < 0)
					return CatalogAddressParseCode.NameValueSeparatorInQueryFilterNotFound;

				var name = pair.Substring(0, separator);
				if (name.Length == 0)
					return CatalogAddressParseCode.InvalidPropertyNameInQueryFilter;
				// A name must start with a letter and may contain only letters, digits, '_' and
				// '.'.
				if (!char.IsLetter(name[0]) || !name.All(ch => char.IsLetterOrDigit(ch) || ch == '_' || ch == '.'))
					return CatalogAddressParseCode.InvalidSymbolInPropertyNameInQueryFilter;
				if (!names.Add(name))
					return CatalogAddressParseCode.DuplicatePropertyNameInQueryFilter;

				var value = pair.Substring(separator + 1);
				if (value.Length == 0)
					return CatalogAddressParseCode.UndefinedValueInQueryFilter;
				// Quotes are checked only when the value starts or ends with one; it must then be
				// wrapped in exactly one pair with no quote inside. For example, "'abc'" gives
				// abc, while "'abc" and "'a'b'" fail.
				if (value[0] == '\'' || value[value.Length - 1] == '\'')
				{
					if (value.Length < 2 || value[0] != '\'' || value[value.Length - 1] != '\'' || value.IndexOf('\'', 1, value.Length - 2) >= 0)
						return CatalogAddressParseCode.InvalidValueQuoteBalanceInQueryFilter;
					value = value.Substring(1, value.Length - 2);
				}

				// The type property name matches ignoring case; after unquoting, its value must be
				// non-empty with no whitespace or invalid segment symbol, so "type=''" fails.
				if (string.Equals(name, TypeFilterPropertyName, StringComparison.OrdinalIgnoreCase))
				{
					if (value.Length == 0 || value.IndexOfAny(InvalidSegmentSymbols) >= 0 || value.Any(char.IsWhiteSpace))
						return CatalogAddressParseCode.InvalidTypeFilterValueInQueryFilter;
					parsed.queryTypeFilter = value;
				}
				else
				{
					// Any other property keeps its name as written, and an empty value from "''"
					// is accepted here.
					parsed.queryPropertyFilters.Add(new KeyValuePair<string, string>(name, value));
				}
			}

			return CatalogAddressParseCode.Success;
		}

		/// <summary>
		/// Проверяет, что адрес записывается в строку, которая разбирается без ошибок.
		/// </summary>
		public bool Validate()
		{
			// Checks the round trip through ToString rather than the fields themselves, so
			// segments after the first empty one are not examined.
			return TryParse(this.ToString(), out _, out _) == CatalogAddressParseCode.Success;
		}

		/// <summary>
		/// Создает изменяемую копию адреса.
		/// </summary>
		public CatalogAddress Clone()
		{
			// Sets fields directly to bypass CheckWritable; the copy starts writable because
			// IsReadOnly defaults to false.
			var copy = new CatalogAddress(this.schema, this.catalog, this.domain, this.group, this.item) { queryTypeFilter = this.queryTypeFilter };
			copy.queryPropertyFilters.AddRange(this.queryPropertyFilters);
			return copy;
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append(LogicalCatalogSchemaName).Append(SchemaSeparator);

			// Сегменты пишутся до первого незаданного.
			var segments = new[] { this.catalog, this.domain, this.group, this.item };
			for (var i = 0; i < segments.Length && !string.IsNullOrEmpty(segments[i]); i++)
			{
				if (i > 0)
					sb.Append('/');
				sb.Append(segments[i]);
			}

			var separator = '?';
			if (!string.IsNullOrEmpty(this.queryTypeFilter))
			{
				sb.Append(separator).Append(TypeFilterPropertyName).Append('=').Append(this.queryTypeFilter);
				separator = '&';
			}
			foreach (var filter in this.queryPropertyFilters)
			{
				sb.Append(separator).Append(filter.Key).Append("='").Append(filter.Value).Append('\'');
				separator = '&';
			}

			return sb.ToString();
		}

		public bool Equals(CatalogAddress other)
		{
			// Two addresses are equal when their strings match ignoring case, so the case of
			// segments and filters does not matter.
			return other != null && string.Equals(this.ToString(), other.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as CatalogAddress);
		}

		/// <summary>
		/// Hashes the same string with the same comparer as Equals, so equal addresses get equal
		/// hashes.
		/// </summary>
		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(this.ToString());
		}

		public static explicit operator string(CatalogAddress address)
		{
			return address?.ToString();
		}

		/// <summary>
		/// Parses OriginalString and returns a writable address; a string that does not parse
		/// throws CatalogException.
		/// </summary>
		public static explicit operator CatalogAddress(Uri address)
		{
			return address == null ? null : Parse(address.OriginalString, false);
		}

		/// <summary>
		/// Every public setter calls this before changing a field.
		/// </summary>
		private void CheckWritable()
		{
			if (this.IsReadOnly)
				throw new ReadOnlyException("Адрес каталога [{0}] доступен только для чтения.", this.ToString());
		}
	}
}
