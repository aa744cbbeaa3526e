/*
 * Marks strategy classes for catalog indexing and later finds them again by name alone.
 * BeforeMakeIndex puts an empty list of name and type pairs in the indexation context. MakeIndex
 * then adds one pair for each marked unit, and AfterMakeIndex logs one error that lists names
 * claimed by more than one type. Unlike providers, no contract is checked. GetStrategiesTypes
 * searches the logical catalog by item type and returns a map from each strategy name to its type.
 */
namespace LorreNor.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using LorreNor.Catalog;
    using LorreNor.Catalog.Units;

    /// <summary>
    /// Атрибут, определяющий что класс является стратегией.
    /// </summary>
    /// <example>
    /// Атрибут класса, реализующий стратегию:
    /// <code> 
    /// [GenericStrategy("StrategyName")]
    /// public sealed class StrategyClass : IStrategy
    /// {
    /// }
    /// </code>
    /// </example>
    [UnitMarkerAttributeDefinition(new[] { GroupName }, new[] { ItemTypeName })]
    public sealed class GenericStrategyAttribute : UnitMarkerAttribute
    {
        private const string ItemTypeName = "ComposableStrategy";
        private const string GroupName = "ComposableStrategies";

        private readonly string name;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="GenericStrategyAttribute"/> указывая в параметрах имя через которое можно получить стратегию.
        /// </summary>
        /// <param name="name">Название стратегии.</param>
        public GenericStrategyAttribute(string name)
        {
            // Only null and empty names are rejected here, so a whitespace-only name passes.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            this.name = name;
        }

        internal static void BeforeMakeIndex(
            UnitMarkerAttributeIndexationContext context,
            IUnitIndexationLog log)
        {
            // MakeIndex and AfterMakeIndex read this list back by the exact type
            // List<KeyValuePair<string, Type>>.
            context.SetValue(new List<KeyValuePair<string, Type>>());
        }

        internal static void AfterMakeIndex(
            UnitMarkerAttributeIndexationContext context,
            IUnitIndexationLog log)
        {
            var items = context.GetValue<List<KeyValuePair<string, Type>>>();

            var sb = new StringBuilder();
            var msgCounter = 1;
            // Names are grouped ignoring case, so "Sort" and "SORT" are reported as duplicates
            // whatever types carry them.
            foreach (var g in items.GroupBy(p => p.Key, StringComparer.OrdinalIgnoreCase).Where(g => g.Skip(1).Any()))
            {
                sb.Append(Environment.NewLine);
                sb.Append(msgCounter++);
                sb.Append(". Имя стратегии [");
                sb.Append(g.Key);
                sb.Append("] дублируется для следующих типов: ");
                sb.Append(Environment.NewLine);

                foreach (var type in g)
                {
                    sb.Append("  - тип [");
                    sb.Append(type.Value.AssemblyQualifiedName);
                    sb.Append("];");
                    sb.Append(Environment.NewLine);
                }
            }

            // Nothing is logged when no group had two or more entries.
            if (sb.Length > 0)
            {
                // The three inserts at position 0 run in reverse, so the final message starts with
                // newline, heading, newline.
                sb.Insert(0, Environment.NewLine);
                sb.Insert(0, "Обнаружено дублирование стратегий по имени: ");
                sb.Insert(0, Environment.NewLine);

                log.AddErrorMessage(sb.ToString());
            }
        }

        internal override void MakeIndex(
            UnitMarkerAttributeIndexationContext context,
            IUnitIndexationLog log,
            UnitRecord unit)
        {
            // The unit name is the bare strategy name, with no contract prefix as providers have.
            unit.UnitName = this.name;
            var items = context.GetValue<List<KeyValuePair<string, Type>>>();
            // Every marked unit is added, because nothing checks which interface its type
            // implements.
            items.Add(new KeyValuePair<string, Type>(unit.UnitName, unit.UnitType)); 
        }

        internal static IDictionary<string, Type> GetStrategiesTypes(ICatalogService catalogService)
        {
            var address = new CatalogAddress(CatalogAddressSchemas.LogicalCatalog) { QueryTypeFilter = ItemTypeName };
            
            var searchResult = catalogService.Search(address);

            if (!searchResult.Success)
            {
                throw new InvalidOperationException("Не удалось найти стратегии в каталогах. Ошибка: '" + searchResult.GetErrorMessage() + "'.");
            }

            var found = searchResult.FoundFactories;
            // This dictionary uses the default case-sensitive comparer. Add throws on an exact
            // repeat of a name, while names that differ only in case are both stored.
            var strategies = new Dictionary<string, Type>();

            foreach (var f in found)
            {
                Type tp;
                Exception ex;
                // Any factory that fails to build its type stops the whole lookup.
                if (!f.TryCreate(out tp, out ex))
                {
                    throw new InvalidOperationException("Не удалось сформировать тип стратегии из фабрики с типом '" + f.GetType().AssemblyQualifiedName + "', ошибка: '" + ex.Message + "'. " + Environment.NewLine);
                }

                // Inherited attributes are not looked at, so a type that only inherits the marker
                // counts as lacking it.
                var genericStrategyAttr = tp.GetCustomAttributes(typeof(GenericStrategyAttribute), false).SingleOrDefault() as GenericStrategyAttribute;
                if (genericStrategyAttr == null)
                {
                    throw new InvalidOperationException("Тип стратегии '"
                        + tp.AssemblyQualifiedName
                        + "' найденный по ItemTypeName = '"
                        + ItemTypeName
                        + "' не использует 'GenericStrategyAttribute'. " + Environment.NewLine);
                }

                strategies.Add(genericStrategyAttr.name, tp);
            }

            return strategies;
        }
    }
}
