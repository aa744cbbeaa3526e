/*
 * Builds an in-memory catalog once, in the constructor, by reflecting over the given assemblies,
 * and then answers searches over that fixed list. Indexing makes three passes. First, types that
 * carry unit marker attributes are grouped by marker type and passed to the marker's MakeIndex,
 * between optional static BeforeMakeIndex and AfterMakeIndex stages. Second, concrete subclasses
 * of types tagged as group bases are added. Third, every manifest resource is added. Searches
 * compare address parts case-insensitively, and UnitItem.TryCreate turns a found entry into a
 * Type, an Assembly, a descriptor, a resource stream, or a new instance built from arguments or
 * environment services.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

using LorreNor.Catalog.Units;
using LorreNor.Ux.Catalog;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Логический каталог процесса, построенный по сборкам: индексирует юниты (типы с атрибутами-маркерами
	/// <see cref="UiUnitMarkerAttribute"/> / <see cref="UnitMarkerAttribute"/>) и производные типов, помеченных
	/// <see cref="LogicalCatalogGroupBaseItemAttribute"/>.
	/// </summary>
	/// <remarks>
	/// Адрес юнита: <c>logicalCatalog://{каталог}/{имя сборки}/{группа}/{имя юнита}</c>; группа - первая группа из
	/// <see cref="UnitMarkerAttributeDefinitionAttribute"/> (для UI-юнитов - тип элемента), тип элемента - первый тип из определения.
	/// Юниты с ошибками индексации в каталог не попадают, ошибки пишутся в журнал (<see cref="Trace"/>, категория Catalog).
	/// </remarks>
	public sealed class AssemblyCatalogService : IInternalCatalogService, ICatalogMetadata
	{
		/// <summary>
		/// Имя каталога по умолчанию.
		/// </summary>
		public const string DefaultCatalogName = "LocalCatalog";

		/// <summary>
		/// Группа и тип элементов - встроенных ресурсов сборок.
		/// </summary>
		public const string EmbeddedResourcesGroupName = "EmbeddedResources";

		public const string EmbeddedResourceItemTypeName = "EmbeddedResource";

		/// <summary>
		/// Items are added only by BuildIndex during construction; both Search methods scan this
		/// list from start to end.
		/// </summary>
		private readonly List<UnitItem> items = new List<UnitItem>();

		public AssemblyCatalogService(IEnumerable<Assembly> assemblies)
			: this(DefaultCatalogName, assemblies)
		{
		}

		public AssemblyCatalogService(string catalogName, IEnumerable<Assembly> assemblies)
		{
			if (string.IsNullOrEmpty(catalogName)) throw new ArgumentNullException(nameof(catalogName));
			if (assemblies == null) throw new ArgumentNullException(nameof(assemblies));
			this.CatalogName = catalogName;
			// Distinct keeps an assembly that is passed twice from being indexed twice and
			// producing duplicate items.
			this.BuildIndex(assemblies.Distinct().ToList());
		}

		public string CatalogName { get; }

		public ICatalogMetadata Metadata => this;

		#region Indexation

		private sealed class IndexRecord : UiUnitRecord
		{
			/// <summary>
			/// Only Errors decide whether a unit is rejected. Warnings and info go into Messages,
			/// which is not read anywhere else in this class.
			/// </summary>
			public readonly List<string> Errors = new List<string>();
			public readonly List<string> Messages = new List<string>();

			public IndexRecord(Type unitType, Type markerAttributeType)
				: base(unitType, markerAttributeType)
			{
			}

			public override void AddErrorMessage(string message) => this.Errors.Add(message);

			public override void AddWarningMessage(string message) => this.Messages.Add(message);

			public override void AddInfoMessage(string message) => this.Messages.Add(message);
		}

		/// <summary>
		/// Only errors reach the trace; warning and info messages from the shared stage log are
		/// dropped.
		/// </summary>
		private sealed class IndexLog : IUiUnitIndexationLog, IUnitIndexationLog
		{
			public void AddErrorMessage(string message) => IndexationError(message);

			public void AddWarningMessage(string message)
			{
			}

			public void AddInfoMessage(string message)
			{
			}
		}

		private static void IndexationError(string message) => Trace.WriteLine(message, "Catalog");

		private static Type[] GetTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				// When some types fail to load, their slots in Types are null. Filtering them out
				// keeps the loadable types instead of losing the whole assembly.
				return ex.Types.Where(t => t != null).ToArray();
			}
		}

		private void BuildIndex(IList<Assembly> assemblies)
		{
			var log = new IndexLog();
			// Each type is paired with its assembly so that later passes can build the domain part
			// of the address. Dynamic assemblies are excluded here and in the resource pass.
			var types = assemblies.Where(a => !a.IsDynamic).SelectMany(a => GetTypes(a).Select(t => new { Assembly = a, Type = t })).ToList();

			// Юниты: проход по каждому типу маркера с общим контекстом (BeforeMakeIndex - MakeIndex - AfterMakeIndex).
			var markedUnits = new List<KeyValuePair<Type, UiUnitMarkerAttribute>>();
			foreach (var entry in types)
			{
				object[] attributes;
				try
				{
					// With inherit set to false, only markers declared directly on the type count,
					// so a subclass of a marked unit is not indexed as a unit by itself. A type
					// that has two markers produces two entries.
					attributes = entry.Type.GetCustomAttributes(typeof(UiUnitMarkerAttribute), false);
				}
				catch (Exception ex)
				{
					IndexationError("Тип [" + entry.Type + "]: ошибка чтения атрибутов: " + ex.Message);
					continue;
				}

				foreach (UiUnitMarkerAttribute marker in attributes)
					markedUnits.Add(new KeyValuePair<Type, UiUnitMarkerAttribute>(entry.Type, marker));
			}

			// Grouping by the marker's concrete type gives each marker kind its own context and
			// its own stage calls. For example, three types marked X and two marked Y produce two
			// contexts, and X's stages run once around its three MakeIndex calls.
			foreach (var markerGroup in markedUnits.GroupBy(u => u.Value.GetType()))
			{
				var markerType = markerGroup.Key;
				string group;
				string itemType;
				// A marker without a definition causes all of its units to be skipped; the problem
				// is logged once.
				if (!TryGetDefinition(markerType, out group, out itemType))
				{
					IndexationError("Атрибут-маркер [" + markerType + "] не имеет определения групп и типов элементов.");
					continue;
				}

				var uiContext = new UiUnitMarkerAttributeIndexationContext { IndexedCatalogName = this.CatalogName };
				InvokeStage(markerType, "BeforeMakeIndex", uiContext, log);

				foreach (var unit in markerGroup)
				{
					// These are defaults. MakeIndex may overwrite the name or the item type, add
					// properties, or set SkipUnit.
					var record = new IndexRecord(unit.Key, markerType)
					{
						UnitName = unit.Key.Name,
						UnitItemType = itemType,
					};

					try
					{
						unit.Value.MakeIndex(uiContext, log, record);
					}
					catch (Exception ex)
					{
						// The exception becomes a record error, so one failing unit is logged and
						// dropped without stopping the rest of the pass.
						record.AddErrorMessage("Ошибка индексации: " + ex.Message);
					}

					// Errors are checked before SkipUnit, so a unit that is both skipped and
					// failing is still logged.
					if (record.Errors.Count > 0)
					{
						IndexationError("Юнит [" + unit.Key.FullName + "] (" + markerType.Name + "): " + string.Join(" ", record.Errors));
						continue;
					}

					if (record.SkipUnit)
						continue;

					// The address always uses the group from the definition, even when MakeIndex
					// changed the item type. A null item type falls back to the definition's
					// value, and null properties become an empty list.
					this.items.Add(new UnitItem(this, new CatalogAddress(CatalogAddressSchemas.LogicalCatalog, this.CatalogName, unit.Key.Assembly.GetName().Name, group, record.UnitName),
						record.UnitItemType ?? itemType, record.UnitName, unit.Key,
						(record.UnitProperties ?? new UiUnitProperty[0]).Select(p => new UnitProperty(p.Key, p.Value)).ToList()));
				}

				// The AfterMakeIndex stage runs even when every unit of this marker failed.
				InvokeStage(markerType, "AfterMakeIndex", uiContext, log);
			}

			// Производные базовых типов групп. Типы, которые не загружаются в этой среде (их сборки-зависимости недоступны), пропускаются.
			var groupBases = new List<KeyValuePair<Type, LogicalCatalogGroupBaseItemAttribute>>();
			foreach (var entry in types)
			{
				// TryLoad turns only type-load and missing-file failures into null; any other
				// exception propagates out of the constructor.
				var attribute = TryLoad(() => (LogicalCatalogGroupBaseItemAttribute)Attribute.GetCustomAttribute(entry.Type, typeof(LogicalCatalogGroupBaseItemAttribute), false));
				if (attribute != null)
					groupBases.Add(new KeyValuePair<Type, LogicalCatalogGroupBaseItemAttribute>(entry.Type, attribute));
			}

			foreach (var groupBase in groupBases.Select(g => new { Type = g.Key, Attribute = g.Value }))
			{
				foreach (var entry in types)
				{
					var type = entry.Type;
					// Every type is tested against each group base. A type qualifies when it is a
					// concrete, closed class assignable to the base; the base itself is excluded.
					// A load failure during this test reads as false. A class that derives from
					// two bases is added once for each.
					if (type == groupBase.Type || !TryLoad(() => type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && groupBase.Type.IsAssignableFrom(type)))
						continue;

					// For these items the group name also serves as the item type, and the full
					// type name serves as both the unit name and the last address part.
					this.items.Add(new UnitItem(this, new CatalogAddress(CatalogAddressSchemas.LogicalCatalog, this.CatalogName, entry.Assembly.GetName().Name, groupBase.Attribute.GroupName, type.FullName),
						groupBase.Attribute.GroupName, type.FullName, type, new List<UnitProperty>()));
				}
			}

			// Встроенные ресурсы сборок (шаблоны документов и т.п.): создаются как поток.
			foreach (var assembly in assemblies.Where(a => !a.IsDynamic))
			{
				foreach (var resourceName in assembly.GetManifestResourceNames())
				{
					// UnitType stays null and ResourceAssembly is set; TryCreate relies on this
					// pair to choose the stream path.
					this.items.Add(new UnitItem(this, new CatalogAddress(CatalogAddressSchemas.LogicalCatalog, this.CatalogName, assembly.GetName().Name, EmbeddedResourcesGroupName, resourceName),
						EmbeddedResourceItemTypeName, resourceName, null, new List<UnitProperty>()) { ResourceAssembly = assembly });
				}
			}

			// MakeReadOnly is called on each address only after all three passes have finished.
			foreach (var item in this.items)
				item.Address.MakeReadOnly();
		}

		/// <summary>
		/// default(T) is null for the attribute read and false for the type test, so failures read
		/// as "not a group base" and "not a derived type".
		/// </summary>
		private static T TryLoad<T>(Func<T> read)
		{
			try
			{
				return read();
			}
			catch (TypeLoadException)
			{
				return default(T);
			}
			catch (System.IO.FileNotFoundException)
			{
				return default(T);
			}
		}

		/// <summary>
		/// The general unit definition is preferred. For example, ItemTypeNames ["Form", "X"] with
		/// no GroupNames gives item type "Form" and group "Form". The UI definition always uses the
		/// item type as the group.
		/// </summary>
		private static bool TryGetDefinition(Type markerType, out string group, out string itemType)
		{
			var unitDefinition = (UnitMarkerAttributeDefinitionAttribute)Attribute.GetCustomAttribute(markerType, typeof(UnitMarkerAttributeDefinitionAttribute), false);
			if (unitDefinition != null && unitDefinition.ItemTypeNames != null && unitDefinition.ItemTypeNames.Length > 0)
			{
				itemType = unitDefinition.ItemTypeNames[0];
				group = unitDefinition.GroupNames != null && unitDefinition.GroupNames.Length > 0 ? unitDefinition.GroupNames[0] : itemType;
				return true;
			}

			var uiDefinition = (UiUnitMarkerAttributeDefinitionAttribute)Attribute.GetCustomAttribute(markerType, typeof(UiUnitMarkerAttributeDefinitionAttribute), false);
			if (uiDefinition != null && uiDefinition.ItemTypeNames != null && uiDefinition.ItemTypeNames.Length > 0)
			{
				itemType = uiDefinition.ItemTypeNames[0];
				group = itemType;
				return true;
			}

			group = null;
			itemType = null;
			return false;
		}

		/// <summary>
		/// Вызывает статический этап индексации маркера (BeforeMakeIndex/AfterMakeIndex), если маркер его объявляет.
		/// </summary>
		private static void InvokeStage(Type markerType, string stage, UiUnitMarkerAttributeIndexationContext uiContext, IndexLog log)
		{
			// The stage may be public or non-public but must be static; if it is not declared,
			// nothing is called.
			var method = markerType.GetMethod(stage, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return;

			var parameters = method.GetParameters();
			// A stage method with any parameter count other than two is ignored without a log
			// entry.
			if (parameters.Length != 2)
				return;

			// If the first parameter asks for UnitMarkerAttributeIndexationContext, a wrapper over
			// the shared UI context is passed; otherwise the UI context itself is passed. The log
			// is always the second argument.
			object context = parameters[0].ParameterType == typeof(UnitMarkerAttributeIndexationContext)
				? new UnitMarkerAttributeIndexationContext(uiContext)
				: (object)uiContext;
			try
			{
				method.Invoke(null, new[] { context, log });
			}
			catch (TargetInvocationException ex) when (ex.InnerException != null)
			{
				// Only exceptions thrown inside the stage, which arrive wrapped by reflection, are
				// logged, and they do not stop indexing.
				log.AddErrorMessage("Ошибка этапа " + stage + " маркера [" + markerType + "]: " + ex.InnerException.Message);
			}
		}

		#endregion

		#region Search

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public bool TryToSearchItems(Uri address, out CatalogSearchingResult result)
		{
			// Searching by Uri always returns false, and the result carries a
			// NotSupportedException.
			result = new CatalogSearchingResult(new NotSupportedException("Поиск по Uri не поддерживается каталогом [" + this.CatalogName + "]: используйте CatalogAddress."));
			return false;
		}

		public CatalogSearchResult Search(CatalogAddress address)
		{
			if (address == null) throw new ArgumentNullException(nameof(address));
			// An address with another scheme gets an InvalidScheme error rather than an empty
			// result.
			if (address.Schema != CatalogAddressSchemas.LogicalCatalog)
				return new CatalogSearchResult(CatalogErrorCode.InvalidScheme, null);

			// A null or empty address part acts as a wildcard. Address.Item is compared with the
			// item's address item, and QueryTypeFilter is compared with the item type.
			var found = this.items.Where(i =>
				Matches(address.Catalog, i.Address.Catalog)
				&& Matches(address.Domain, i.Address.Domain)
				&& Matches(address.Group, i.Address.Group)
				&& Matches(address.Item, i.Address.Item)
				&& Matches(address.QueryTypeFilter, i.ItemType)
				&& MatchesProperties(address.QueryPropertyFilters, i)).ToList();

			return new CatalogSearchResult(found);
		}

		public CatalogSearchResult Search(CatalogRequest request)
		{
			if (request == null) throw new ArgumentNullException(nameof(request));

			// Request searches compare UnitName, not the address item. For derived types and
			// resources both hold the same text; for marker units only the UnitName from MakeIndex
			// is compared.
			var found = this.items.Where(i =>
				Matches(request.Catalog?.Name, i.Address.Catalog)
				&& Matches(request.Domain?.Name, i.Address.Domain)
				&& Matches(request.Group?.Name, i.Address.Group)
				&& Matches(request.UnitName, i.UnitName)
				&& Matches(request.TypeFactory?.Name, i.ItemType)
				&& MatchesProperties(request.Properties, i)).ToList();

			// Uniqueness is enforced only for requests; address searches always return every
			// match.
			if (!request.AllowMultipleResults && found.Count > 1)
				return new CatalogSearchResult(CatalogErrorCode.MultipleResults, null);
			return new CatalogSearchResult(found);
		}

		/// <summary>
		/// For example, the condition "forms" matches "Forms", and a null or empty condition
		/// matches any value, including null.
		/// </summary>
		private static bool Matches(string condition, string value)
			=> string.IsNullOrEmpty(condition) || string.Equals(condition, value, StringComparison.OrdinalIgnoreCase);

		/// <summary>
		/// Фильтр по свойствам: имя - номер свойства юнита, значение сравнивается без учета регистра.
		/// </summary>
		private static bool MatchesProperties(IEnumerable<KeyValuePair<string, string>> filters, UnitItem item)
		{
			foreach (var filter in filters)
			{
				// A property filter whose name is not an integer rejects every item. An empty
				// filter set accepts all items.
				if (!int.TryParse(filter.Key, out var key))
					return false;
				// For example, the filter {"2": "Yes"} passes an item that has a property with key
				// 2 and value "yes".
				if (!item.Properties.Any(p => p.Key == key && string.Equals(p.Value, filter.Value, StringComparison.OrdinalIgnoreCase)))
					return false;
			}

			return true;
		}

		#endregion

		IItemTypeFactory ICatalogMetadata.GetItemType(string itemTypeName)
		{
			if (string.IsNullOrEmpty(itemTypeName)) throw new ArgumentNullException(nameof(itemTypeName));
			// A new object is made on each call. It carries only the name, which the request
			// search compares through TypeFactory.Name.
			return new ItemType(itemTypeName);
		}

		private sealed class ItemType : IItemTypeFactory
		{
			public ItemType(string name)
			{
				this.Name = name;
			}

			public string Name { get; }

			public override string ToString() => this.Name;
		}

		/// <summary>
		/// Элемент каталога: юнит и фабрика его экземпляров.
		/// </summary>
		private sealed class UnitItem : IItemFactory, IUnitDescriptor
		{
			private readonly AssemblyCatalogService owner;

			public UnitItem(AssemblyCatalogService owner, CatalogAddress address, string itemType, string unitName, Type unitType, List<UnitProperty> properties)
			{
				this.owner = owner;
				this.Address = address;
				this.ItemType = itemType;
				this.UnitName = unitName;
				this.UnitType = unitType;
				this.Properties = properties;
			}

			public CatalogAddress Address { get; }

			public string ItemType { get; }

			public string UnitName { get; }

			public Type UnitType { get; }

			public List<UnitProperty> Properties { get; }

			/// <summary>
			/// Сборка встроенного ресурса (для элементов-ресурсов, у которых нет типа юнита).
			/// </summary>
			public Assembly ResourceAssembly { get; set; }

			public CatalogAddress GetAddress() => this.Address;

			/// <summary>
			/// Returns a copy, so callers cannot change the item's own property list.
			/// </summary>
			public IList<UnitProperty> GetUnitProperties() => this.Properties.ToList();

			public Type GetCorrespondingType() => this.UnitType;

			/// <summary>
			/// Создает: для встроенного ресурса - <see cref="System.IO.Stream"/> с его содержимым; для юнита:
			/// <see cref="Type"/> - тип юнита, <see cref="Assembly"/> - его сборку, <see cref="IUnitDescriptor"/> - описание юнита;
			/// тип, которому юнит присваивается, - экземпляр юнита (конструктор по аргументам, иначе по сервисам окружения).
			/// </summary>
			public bool TryCreate(Type typeToBuild, IServiceProvider environment, CreationParameters parameters, out object instance, out Exception exception)
			{
				instance = null;
				exception = null;
				if (typeToBuild == null)
				{
					exception = new ArgumentNullException(nameof(typeToBuild));
					return false;
				}

				if (this.ResourceAssembly != null)
				{
					// The requested type must be Stream or one of its base types or interfaces,
					// such as object or IDisposable; asking for MemoryStream fails.
					if (!typeToBuild.IsAssignableFrom(typeof(System.IO.Stream)))
					{
						exception = new InvalidCastException("Элемент [" + this.Address + "] - встроенный ресурс: он создается только как поток, а не как [" + typeToBuild + "].");
						return false;
					}

					// Each call opens a new resource stream, and the caller is responsible for
					// disposing it.
					instance = this.ResourceAssembly.GetManifestResourceStream(this.UnitName);
					return true;
				}

				// Type, Assembly and IUnitDescriptor are checked before assignability, so these
				// requests never construct an instance.
				if (typeToBuild == typeof(Type))
					instance = this.UnitType;
				else if (typeToBuild == typeof(Assembly))
					instance = this.UnitType.Assembly;
				else if (typeToBuild == typeof(IUnitDescriptor))
					instance = this;
				else if (!typeToBuild.IsAssignableFrom(this.UnitType))
				{
					exception = new InvalidCastException("Юнит [" + this.Address + "] типа [" + this.UnitType + "] не может быть создан как [" + typeToBuild + "].");
					return false;
				}
				else
				{
					try
					{
						// Null parameters fall back to CreationParameters.Default.
						instance = this.CreateUnitInstance(environment, (parameters ?? CreationParameters.Default).Arguments);
					}
					catch (Exception ex)
					{
						// Constructor exceptions that reflection wrapped are unwrapped, so the
						// caller sees the unit's own exception.
						exception = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
						return false;
					}
				}

				return true;
			}

			private object CreateUnitInstance(IServiceProvider environment, object[] arguments)
			{
				const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				// When arguments are given, Activator chooses a matching constructor, non-public
				// ones included, and the environment is not used.
				if (arguments.Length > 0)
					return Activator.CreateInstance(this.UnitType, Flags, null, arguments, null);

				// Constructors with the most parameters are tried first. For example, with (IA,
				// IB) and (), the two-parameter constructor is used when both services resolve;
				// otherwise the parameterless one is used.
				foreach (var ctor in this.UnitType.GetConstructors(Flags).OrderByDescending(c => c.GetParameters().Length))
				{
					var ctorParameters = ctor.GetParameters();
					var values = new object[ctorParameters.Length];
					var resolved = true;
					for (var i = 0; i < ctorParameters.Length && resolved; i++)
					{
						var parameterType = ctorParameters[i].ParameterType;
						// A parameter that the environment object itself satisfies, such as
						// IServiceProvider, receives the environment. Any other parameter needs a
						// non-null GetService result. With a null environment, only a
						// parameterless constructor can succeed.
						if (environment != null && parameterType.IsInstanceOfType(environment))
							values[i] = environment;
						else
							resolved = (values[i] = environment?.GetService(parameterType)) != null;
					}

					if (resolved)
						return ctor.Invoke(values);
				}

				// Reached when no constructor had all of its parameters resolved, or when the type
				// exposes no instance constructors.
				throw new MissingMethodException("Юнит [" + this.Address + "] типа [" + this.UnitType + "] не имеет конструктора, параметры которого есть в окружении.");
			}

			public override string ToString() => this.Address.ToString();
		}
	}
}
