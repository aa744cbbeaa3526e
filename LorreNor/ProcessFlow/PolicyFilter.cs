using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Фильтр для политик операционной модели - сохраняет пары имя-значение.
    /// Используется для извлечения политик для соответствующей модели операционной модели - к примеру,
    /// "Субъект=Микропредприятие&Регион=Москва".
    /// Этой строкой квалифицируется порция бизнес-правил. При задании указанная часть алгоритмов будет
    /// использоваться при исполнении цепочек. Последующая установка новых фильтров не оказывает влияние
    /// на уже извлеченные правила - значения возвращаются по ссылке.
    /// Таким образом, можно иметь различные фильтры для одной и той же операционной модели для различных
    /// сегментов ЖЦ.
    /// </summary>
    sealed class PolicyFilter
    {
        /// <summary>
        /// Регулярное выражение к наименованиям аттрибутов
        /// </summary>
        static readonly Regex FilterRegex = new Regex(@"(?<Expr>(?<Name>[^&=]+)=(?<Value>[^&=#]*))");

        /// <summary>
        /// Словарь аттрибутов фильтра. Отображает имя аттрибута в набор значений для него.
        /// </summary>
        readonly Dictionary<string, List<string>> attributes;

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        /// <param name="attributes"></param>
        PolicyFilter(IDictionary<string, List<string>> attributes)
        {
            // The dictionary is copied, but the value lists are still shared with the caller.
            this.attributes = new Dictionary<string, List<string>>(attributes ?? new Dictionary<string, List<string>>());
        }

        /// <summary>
        /// Возвращает массив имен аттрибутов политики.
        /// </summary>
        public IEnumerable<string> AttributeNames
        {
            get
            {
                return attributes.Keys;
            }
        }

        /// <summary>
        /// Возвращает значения аттрибута по его имени.
        /// </summary>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        public IEnumerable<string> this[string attributeName]
        {
            get
            {
                if (string.IsNullOrWhiteSpace(attributeName))
                    throw new ArgumentNullException(nameof(attributeName));

                // The name is lower-cased and trimmed before lookup. A missing attribute gives an
                // empty sequence, not null, and a present one returns the stored list itself
                // rather than a copy.
                attributeName = attributeName.ToLower().Trim();

                return attributes.TryGetValue(attributeName, out var collection) ? collection : new string[0];
            }
        }

        /// <summary>
        /// Производит проверку того, что значение атрибута корректно для этого фильтра.
        /// </summary>
        /// <param name="attributeName">Имя аттрибута.</param>
        /// <param name="attributeValue">Значение аттрибута.</param>
        /// <param name="comparer">Сравнитель строк.</param>
        /// <returns>True - если значение атрибута игнорируется фильтром или оно проходит фильтр, в противном случае - false.</returns>
        public bool CheckAttributeValue(string attributeName, string attributeValue, StringComparer comparer = null)
        {
            if (string.IsNullOrWhiteSpace(attributeName))
                throw new ArgumentNullException(nameof(attributeName));

            if (attributeValue == null)
                throw new ArgumentNullException(nameof(attributeValue));

            comparer = comparer ?? StringComparer.OrdinalIgnoreCase;
            attributeName = attributeName.ToLower().Trim();

            // An attribute the filter does not mention imposes no restriction. With the filter
            // 'region=Moscow', ('Region', 'moscow') passes under the default case-insensitive
            // comparer, ('Region', 'Kazan') fails, and ('Size', 'S') passes.
            bool result = !attributes.TryGetValue(attributeName, out var collection) ||
                          collection.Contains(attributeValue, comparer);

            return result;
        }

        /// <summary>
        /// Извлекает параметры фильтрации из строки
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static PolicyFilter Parse(string filter)
        {
            // A null or blank filter holds no attributes, so CheckAttributeValue passes every
            // value.
            if (string.IsNullOrWhiteSpace(filter))
                return new PolicyFilter(null);

            // Each match is Name=Value. The name is any run without '&' or '=', and the value
            // stops at '&', '=' or '#'. 'Region=Moscow&Region=Kazan' gives region→[Moscow, Kazan].
            // Segments without '=' produce no match and are dropped.
            MatchCollection matches = FilterRegex.Matches(filter);
            var attributes = new Dictionary<string, List<string>>();

            foreach (Match match in matches.Cast<Match>())
            {
                // Names are lower-cased so lookups ignore case. Values keep their case and are
                // compared later with the caller's comparer.
                string name = match.Groups["Name"].Value.ToLower();
                string value = match.Groups["Value"].Value;

                // A repeated name adds to its list instead of replacing it.
                if (!attributes.TryGetValue(name, out var collection))
                {
                    collection = new List<string>();
                    attributes.Add(name, collection);
                }

                collection.Add(value);
            }

            return new PolicyFilter(attributes);
        }
    }
}
