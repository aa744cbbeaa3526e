/*
 * Marks provider classes for catalog indexing and later finds them again by contract and name.
 * BeforeMakeIndex must run first, since it puts an empty ProviderInfo list in the indexation
 * context. MakeIndex then runs for each marked unit: it checks the unit against the contract,
 * names the unit and appends to that list. AfterMakeIndex reads the same list and logs one error
 * that lists every contract and name pair claimed by more than one type. At run time
 * GetProvidersInfo searches the logical catalog by item type, builds each type from its factory
 * and reads this attribute back to get the contract and name.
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
    /// Атрибут, определяющий что класс является провайдером.
    /// </summary>
    /// <example>
    /// Атрибут класса, реализующий провайдер:
    /// <code> 
    /// [GenericProvider(typeof(IProvider), "ProviderName")]
    /// public sealed class ProviderClass : IProvider
    /// {
    /// }
    /// </code>
    /// </example>
    [UnitMarkerAttributeDefinition(new[] { GroupName }, new[] { ItemTypeName })]
    public sealed class GenericProviderAttribute : UnitMarkerAttribute
    {
        // Used both in the marker definition above and as the catalog query filter in
        // GetProvidersInfo, so indexed providers are only found while the two agree.
        private const string ItemTypeName = "ComposableProvider";
        private const string GroupName = "ComposableProviders";

        private readonly Type contract;
        private readonly string name;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="GenericProviderAttribute"/> указывая в параметрах контракт провайдера и имя через которое можно получить провайдер.
        /// </summary>
        /// <param name="contract">Контракт провайдера.</param>
        /// <param name="name">Название провайдера.</param>
        public GenericProviderAttribute(Type contract, string name)
        {
            // A whitespace-only name is rejected too, and it raises ArgumentNullException even
            // though the value is not null.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException("name");
            }

            this.name = name;
            // The name is checked first, so when both arguments are bad the error names "name".
            this.contract = contract ?? throw new ArgumentNullException("contract");
        }

        internal static void BeforeMakeIndex(
            UnitMarkerAttributeIndexationContext context,
            IUnitIndexationLog log)
        {
            // MakeIndex and AfterMakeIndex fetch this list by its exact type List<ProviderInfo>,
            // so the type argument must match in all three places.
            context.SetValue(new List<ProviderInfo>());
        }

        internal static void AfterMakeIndex(
            UnitMarkerAttributeIndexationContext context,
            IUnitIndexationLog log)
        {
            var items = context.GetValue<List<ProviderInfo>>();

            var sb = new StringBuilder();
            var msgCounter = 1;
            // Skip(1).Any() keeps only groups of two or more. For example, two types under
            // contract IFoo named "Main" and "main" form one group, because the comparer ignores
            // case, and produce entry 1.
            foreach (var g in items.GroupBy(p => p, ProviderInfoByKeyComparer.Instance).Where(g => g.Skip(1).Any()))
            {
                sb.Append(Environment.NewLine);
                sb.Append(msgCounter++);
                sb.Append(". Имя провайдера [");
                sb.Append(g.Key.Name);
                sb.Append("] с контрактом провайдера [");
                sb.Append(g.Key.ProviderContract.AssemblyQualifiedName);
                sb.Append("] дублируется для следующих типов: ");
                sb.Append(Environment.NewLine);

                foreach (var type in g)
                {
                    sb.Append("  - тип [");
                    sb.Append(type.ProviderType.AssemblyQualifiedName);
                    sb.Append("];");
                    sb.Append(Environment.NewLine);
                }
            }

            // An empty builder means no duplicates were found, so nothing is logged.
            if (sb.Length > 0)
            {
                // Each insert goes to position 0, so they are applied in reverse. The text ends up
                // as newline, heading, newline, then the numbered entries.
                sb.Insert(0, Environment.NewLine);
                sb.Insert(0, "Обнаружено дублирование провайдеров по имени: ");
                sb.Insert(0, Environment.NewLine);

                log.AddErrorMessage(sb.ToString());
            }
        }

        internal static IList<ProviderInfo> GetProvidersInfo(ICatalogService catalogService)
        {
            var address = new CatalogAddress(CatalogAddressSchemas.LogicalCatalog) { QueryTypeFilter = ItemTypeName };

            var searchResult = catalogService.Search(address);

            if (!searchResult.Success)
            {
                // A failed search throws instead of returning an empty or partial list.
                throw new InvalidOperationException("Не удалось найти провайдеры в каталогах. Ошибка: '" + searchResult.GetErrorMessage() + "'.");
            }

            var found = searchResult.FoundFactories;
            var providers = new List<ProviderInfo>();

            foreach (var f in found)
            {
                Type tp;
                Exception ex;
                // One factory that cannot build its type aborts the whole lookup; its exception is
                // kept as the inner exception.
                if (!f.TryCreate(out tp, out ex))
                {
                    throw new InvalidOperationException("Не удалось сформировать тип провайдера из фабрики с типом '" + f.GetType().AssemblyQualifiedName + "', ошибка: '" + ex?.Message + "'. " + Environment.NewLine, ex);
                }

                var genericProviderAttr = tp.GetCustomAttributes(typeof(GenericProviderAttribute), false).SingleOrDefault();
                var typedAttribute = genericProviderAttr as GenericProviderAttribute;
                if (typedAttribute == null)
                {
                    throw new InvalidOperationException("Тип провайдера '"
                        + tp.AssemblyQualifiedName
                        + "' найденный по ItemTypeName = '"
                        + ItemTypeName
                        + "' не использует 'GenericProviderAttribute'. " + Environment.NewLine);
                }

                // Private fields of another instance can be read here because the code is inside
                // the same class.
                var name = typedAttribute.name;
                var contract = typedAttribute.contract;

                // No duplicate check is done here; duplicates are only reported while the index is
                // built.
                providers.Add(new ProviderInfo(tp, contract, name));
            }

            return providers;
        }

        internal struct ProviderInfo
        {
            public ProviderInfo(Type providerType, Type providerContract, string name)
            {
                this.ProviderType = providerType;
                this.ProviderContract = providerContract;
                this.Name = name;
            }

            public Type ProviderType { get; }

            public Type ProviderContract { get; }

            public string Name { get; }
        }

        internal override void MakeIndex(
            UnitMarkerAttributeIndexationContext context,
            IUnitIndexationLog log,
            UnitRecord unit)
        {
            // A unit whose type cannot be assigned to the contract gets an error and is left out
            // of the list, so it also takes no part in the duplicate check.
            if (!this.contract.IsAssignableFrom(unit.UnitType))
            {
                unit.AddErrorMessage("Провайдер не наследует тип передаваемого контракта '" + this.contract.FullName + "'.");
            }
            else
            {
                // For example, contract Ns.IFoo with name "Main" gives the unit name
                // "Ns.IFoo+Main".
                unit.UnitName = this.contract.FullName + "+" + this.name;

                var items = context.GetValue<List<ProviderInfo>>();
                items.Add(new ProviderInfo(unit.UnitType, this.contract, this.name));
            }
        }

        private class ProviderInfoByKeyComparer : IEqualityComparer<ProviderInfo>
        {
            internal static readonly ProviderInfoByKeyComparer Instance = new ProviderInfoByKeyComparer();

            public bool Equals(ProviderInfo x, ProviderInfo y)
            {
                // Two entries are the same key when they have the same contract Type and names
                // that are equal ignoring case. ProviderType is not compared.
                return x.ProviderContract == y.ProviderContract
                    && string.Equals(x.Name, y.Name, StringComparison.OrdinalIgnoreCase);
            }

            public int GetHashCode(ProviderInfo obj)
            {
                // Hashes the name case-insensitively, as Equals compares it, so "Main" and "MAIN"
                // under one contract land in the same group.
                return obj.ProviderContract.GetHashCode() * 397
                    ^ StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Name);
            }
        }
    }
}
