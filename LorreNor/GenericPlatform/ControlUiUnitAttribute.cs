/*
 * Marks a Windows Forms or WPF user control type as a catalog unit, writes the attribute's
 * settings into the catalog index and reads them back at runtime. During indexing, MakeIndex
 * checks the name and the marked type. If every check passes, it writes the item type name, unit
 * name and a property list keyed by PropertyKeys onto the UnitRecord. At runtime Select searches
 * the catalog for items of the same TypeName and turns each found unit into metadata, using
 * ParseProperties to read its property list with the same keys. TypeName and the key values are
 * therefore the contract between writing and reading.
 */
namespace LorreNor.GenericPlatform
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using LorreNor.Catalog;
	using LorreNor.Catalog.Units;
	using UC = System.Windows.Forms.UserControl;
	using WPFUC = System.Windows.Controls.UserControl;

    /// <summary>
    /// Помечает UI элемент, как пользовательский интерфейс
    /// </summary>
    [UnitMarkerAttributeDefinition(new[] { GroupName }, new[] { TypeName })]
    public sealed class ControlUiUnitAttribute : UnitMarkerAttribute
    {
        #region Constants and Fields

        /// <summary>
        /// Имя группы атрибутов пользовательских интефейсов
        /// </summary>
        public const string GroupName = "ControlUiUnits";

        /// <summary>
        /// Имя типа атрибута пользовательских интефейсов
        /// </summary>
        public const string TypeName = "ControlUiUnit";

        /// <summary>
        /// Описание.
        /// </summary>
        private readonly string description;

        // Set through the ViewModel named argument of the attribute, for example ViewModel =
        // typeof(SomeModel). It stays null when omitted, and then no view model entry is indexed.
        private Type viewModelType;

        // Set through the ContextType named argument. Null means no context entry is written to
        // the index.
        private Type contextType;

        // Every marked type must implement this interface, or MakeIndex records an error.
        private static readonly Type TypeOfUnit = typeof (IControlUiUnit);

        // The marked type must derive from this Windows Forms base class or from the WPF one
        // below; either one satisfies the check.
        internal static readonly Type TypeOfWinUserControl = typeof (UC);

        internal static readonly Type TypeOfWpwUserControl = typeof (WPFUC);

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="name">Имя</param>
        public ControlUiUnitAttribute(string name)
        {
            // Description stays null with this constructor; MakeIndex then stores an empty string
            // in its place.
            this.Name = name;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="description">Описание</param>
        public ControlUiUnitAttribute(string name, string description)
        {
            this.description = description;
            this.Name = name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Имя UI элемента
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Описание UI элемента
        /// </summary>
        public string Description
        {
            get
            {
                return this.description;
            }
        }

        /// <summary>
        /// ViewModel тип для UI элемента пользовательского интерфейса
        /// </summary>
        public Type ViewModel
        {
            get
            {
                return this.viewModelType;
            }

            set
            {
                this.viewModelType = value;
            }
        }

        /// <summary>
        /// Тип последнего контекста
        /// </summary>
        public Type ContextType
        {
            get
            {
                return this.contextType;
            }

            set
            {
                this.contextType = value;
            }
        }

        #endregion

        #region Methods

        // The checks run in order and stop at the first failure, so this method adds at most one
        // error. On failure it sets none of the unit's type name, name or properties. Example: a
        // type with a valid name that implements IControlUiUnit but derives from neither user
        // control base gets only the base class error.
        internal override sealed void MakeIndex(
            UnitMarkerAttributeIndexationContext context,
            IUnitIndexationLog log,
            UnitRecord unit)
        {
            string errorMessage;
            // The checker supplies its own message through errorMessage, and that message is added
            // unchanged.
            if (!UnitNameChecker.LatinLettersDigitsStartsWithLetter(this.Name, out errorMessage))
            {
                unit.AddErrorMessage(errorMessage);
            }
            else if (string.IsNullOrWhiteSpace(this.Name))
            {
                unit.AddErrorMessage("указана пустая строка в параметре Name");
            }
            else if (!TypeOfUnit.IsAssignableFrom(unit.UnitType))
            {
                unit.AddErrorMessage("тип не реализует интерфейс " + TypeOfUnit.Name);
            }
            else if (!TypeOfWinUserControl.IsAssignableFrom(unit.UnitType)
                     && !TypeOfWpwUserControl.IsAssignableFrom(unit.UnitType))
            {
                unit.AddErrorMessage("тип не наследует обязательный базовый класс.");
            }
            else
            {
                // The item type name written here is the same TypeName that Select later requests
                // from the catalog, which is how indexed controls are found again.
                unit.UnitItemTypeName = TypeName;
                unit.UnitName = Name;
                // The type name and description are always written, and a null description becomes
                // an empty string. Type names are assembly-qualified, so Type.GetType can resolve
                // them outside this assembly.
                var properties = new List<UnitProperty>
                                     {
                                         new UnitProperty(PropertyKeys.TypeFullName, unit.UnitType.AssemblyQualifiedName),
                                         new UnitProperty(PropertyKeys.Description, this.description ?? string.Empty)
                                     };
                // The optional entries are added only when the named arguments were given;
                // otherwise ParseProperties leaves those values null.
                if (viewModelType != null)
                {
                    properties.Add(new UnitProperty(PropertyKeys.ViewModelTypeName, viewModelType.AssemblyQualifiedName));
                }

                if (contextType != null)
                {
                    properties.Add(new UnitProperty(PropertyKeys.ContextTypeName, contextType.AssemblyQualifiedName));
                }

                unit.UnitProperties = properties.ToArray();
            }
        }

        #endregion
        
        #region Service Members

        // Runs lazily as an iterator, so the catalog search and any exception happen on the first
        // MoveNext, not when Select is called. Each found catalog item yields one metadata object
        // built from its descriptor, its parsed properties and its catalog address.
        internal static IEnumerable<GenericControlMetadata> Select(IInternalCatalogService catalogService)
        {
            IItemTypeFactory controlUiUnitType = catalogService.Metadata.GetItemType(TypeName);
            // Only the item type is given; the other filters are null or an empty array.
            var request = new CatalogRequest(
                (ICatalogItemFactory)null,
                (IDomainItemFactory)null,
                (IGroupItemFactory)null,
                (string)null,
                controlUiUnitType,
                new KeyValuePair<string, string>[0],
                true);

            CatalogSearchResult searchResult = catalogService.Search(request);
            // A failed search throws to the code that enumerates the result, instead of producing
            // an empty sequence.
            if (!searchResult.Success)
            {
	            throw new InvalidOperationException("В каталоге отсутствуют элементы пользовательского интерфейса");
            }

            IEnumerable<IItemFactory> factories = searchResult.FoundFactories;
            foreach (IItemFactory unitFactory in factories)
            {
                // One descriptor is created for each found factory and is kept inside the metadata
                // along with the name and properties read from it.
                IUnitDescriptor unitDescriptor = unitFactory.Create<IUnitDescriptor>();
                IList<UnitProperty> unitProperties = unitDescriptor.GetUnitProperties();
                string unitName = unitDescriptor.UnitName;
                string itemFullTypeName;
                string viewModelTypeName;
                string contextTypeName;
                string itemDescription;
                ParseProperties(unitProperties, out itemFullTypeName, out viewModelTypeName, out contextTypeName, out itemDescription);
                // The address is turned into a string by CatalogAddress's explicit conversion when
                // the metadata is built.
                CatalogAddress unitAddress = unitFactory.GetAddress();

                var metadata = new GenericContentControlMetadata(
                    unitName,
                    (string)unitAddress,
                    itemFullTypeName,
                    viewModelTypeName,
                    contextTypeName,
                    itemDescription,
                    unitDescriptor);

                yield return metadata;
            }
        }

        // Reads back a property list written by MakeIndex. Keys it does not know are ignored. When
        // a key repeats, the last value wins: with keys 6, 8, 6, typeFullName ends up with the
        // value of the second entry keyed 6.
        internal static void ParseProperties(
            IList<UnitProperty> properties,
            out string typeFullName,
            out string viewModelTypeName,
            out string contextTypeName,
            out string description)
        {
            // Type names default to null and the description defaults to an empty string. These
            // match what MakeIndex produces when a value was never set.
            typeFullName = null;
            viewModelTypeName = null;
            contextTypeName = null;
            description = string.Empty;
            foreach (UnitProperty unitProperty in properties)
            {
                if (unitProperty.Key == PropertyKeys.TypeFullName)
                    typeFullName = unitProperty.Value;
                if (unitProperty.Key == PropertyKeys.ViewModelTypeName)
                    viewModelTypeName = unitProperty.Value;
                if (unitProperty.Key == PropertyKeys.ContextTypeName)
                    contextTypeName = unitProperty.Value;
                if (unitProperty.Key == PropertyKeys.Description)
                    description = unitProperty.Value;
            }
        }
        #endregion

        // Integer keys shared by MakeIndex and ParseProperties. Changing a value means units
        // already indexed under the old value are no longer read.
        internal static class PropertyKeys
        {
            public const int TypeFullName = 6;
            public const int ViewModelTypeName = 7;
            public const int Description = 8;
            public const int ContextTypeName = 9;
        }
    }
}
