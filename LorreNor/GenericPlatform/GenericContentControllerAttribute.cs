/*
 * Marks a type that implements IGenericContentController as a catalog unit, writes its settings
 * into the catalog index and reads them back as GenericContentControllerMetadata. MakeIndex checks
 * the name and the interface, then writes the item type name, unit name and a keyed property list
 * onto the UnitRecord. Select asks the catalog for items of TypeName and passes each unit's
 * properties through ParseProperties with the same PropertyKeys to build metadata. Unlike
 * ControlUiUnitAttribute, no user control base class is required, but the property keys and the
 * layout of the list are the same.
 */
namespace LorreNor.GenericPlatform
{
	using System;
	using System.Collections.Generic;
	using LorreNor.Catalog;
	using LorreNor.Catalog.Units;

    /// <summary>
    /// Атрбут исполнительного модуля библиотеки общих компонентов
    /// </summary>
    [UnitMarkerAttributeDefinition(new[] { GroupName }, new[] { TypeName })]
    public sealed class GenericContentControllerAttribute : UnitMarkerAttribute
    {
        #region Constants and Fields

        /// <summary>
        /// Имя группы атрибутов исполнительных модулей
        /// </summary>
        public const string GroupName = "GenericContentControllers";

        /// <summary>
        /// Имя типа атрибута исполнительных модулей
        /// </summary>
        public const string TypeName = "GenericContentController";
        
        /// <summary>
        /// Описание исполнительного модуля
        /// </summary>
        private readonly string description;
        
        /// <summary>
        /// Имя исполнительного модуля
        /// </summary>
        private readonly string name;

        /// <summary>
        /// Тип View
        /// </summary>
        private Type viewModelType;

        /// <summary>
        /// Тип контекста
        /// </summary>
        private Type contextType;

        /// <summary>
        /// Тип исполнительного модуля
        /// </summary>
        public static readonly Type TypeOfUnit = typeof(IGenericContentController);

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="name">Имя</param>
        public GenericContentControllerAttribute(string name)
        {
            // With this constructor the description stays null, and MakeIndex stores an empty
            // string in its place.
            this.name = name;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="description">Описание</param>
        public GenericContentControllerAttribute(string name, string description)
        {
            this.description = description;
            this.name = name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Имя исполнительного модуля
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Описание исполнительного модуля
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

        // Runs lazily as an iterator, so the catalog is searched only when enumeration starts, and
        // a failed search throws at that point rather than when Select is called. Each found
        // catalog item yields exactly one metadata object.
        internal static IEnumerable<GenericContentControllerMetadata> Select(IInternalCatalogService catalogService)
        {
            // The requested item type must match the TypeName that MakeIndex writes, or indexed
            // controllers would not be found.
            IItemTypeFactory controlUiUnitType = catalogService.Metadata.GetItemType(TypeName);
            // Only the item type is given; the factory arguments and the string are null, and the
            // key-value filter is an empty array.
            var request = new CatalogRequest(
                (ICatalogItemFactory)null,
                (IDomainItemFactory)null,
                (IGroupItemFactory)null,
                (string)null,
                controlUiUnitType,
                new KeyValuePair<string, string>[0],
                true);

            CatalogSearchResult searchResult = catalogService.Search(request);
            // A failed search throws InvalidOperationException to the enumerating caller instead
            // of yielding nothing.
            if (!searchResult.Success)
            {
	            throw new InvalidOperationException("В каталоге отсутствуют элементы пользовательского интерфейса");
            }

            IEnumerable<IItemFactory> factories = searchResult.FoundFactories;
            foreach (IItemFactory unitFactory in factories)
            {
	            // One descriptor is created for each factory. It supplies the unit name and the
	            // property list and is also stored in the metadata.
	            IUnitDescriptor unitDescriptor = unitFactory.Create<IUnitDescriptor>();
                IList<UnitProperty> unitProperties = unitDescriptor.GetUnitProperties();
                string unitName = unitDescriptor.UnitName;
                string itemFullTypeName;
                string viewModelTypeName;
                string contextTypeName;
                string itemDescription;
                // The out values come back as null for absent type names and as an empty string
                // for an absent description.
                ParseProperties(unitProperties, out itemFullTypeName, out viewModelTypeName, out contextTypeName, out itemDescription);
                // The address is turned into a string by CatalogAddress's explicit conversion when
                // the metadata is built.
                CatalogAddress unitAddress = unitFactory.GetAddress();

                var metadata = new GenericContentControllerMetadata(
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

        // Reads back a property list written by MakeIndex. Keys it does not know are ignored, and
        // when a key repeats, the last value wins. Example: properties keyed 6, 7, 6 give
        // typeFullName the value of the second entry keyed 6, and viewModelTypeName the value
        // keyed 7.
        internal static void ParseProperties(
            IList<UnitProperty> properties,
            out string typeFullName,
            out string viewModelTypeName,
            out string contextTypeName,
            out string description)
        {
            // Defaults for absent entries: null for the three type names, and an empty string for
            // the description, which matches what MakeIndex stores when no description was given.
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

        /// <summary>
        /// Создать элемент индекса библиотеки
        /// </summary>
        /// <param name="context">Контекст индексации атрибутов</param>
        /// <param name="log">Лог</param>
        /// <param name="unit">Элемент индекса</param>
        internal override void MakeIndex(
            UnitMarkerAttributeIndexationContext context,
            IUnitIndexationLog log,
            UnitRecord unit)
        {
            // The checks run in order and stop at the first failure, so this method adds at most
            // one error. On failure it sets none of the unit's type name, name or properties.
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
                // The interface name in the message comes from TypeOfUnit, so it follows that
                // field.
                unit.AddErrorMessage("тип не реализует интерфейс " + TypeOfUnit.Name);
            }
            else
            {
                // The item type name written here is the same one that Select requests, which ties
                // indexing and lookup together.
                unit.UnitItemTypeName = TypeName;
                unit.UnitName = this.Name;
                // The type name and description are always written, and a null description becomes
                // an empty string. Type names are assembly-qualified, so Type.GetType can resolve
                // them outside this assembly.
                var properties = new List<UnitProperty>
                                     {
                                         new UnitProperty(PropertyKeys.TypeFullName, unit.UnitType.AssemblyQualifiedName),
                                         new UnitProperty(PropertyKeys.Description, this.description ?? string.Empty)
                                     };
                // The optional entries are added only when the ViewModel or ContextType named
                // arguments were set on the attribute.
                if (viewModelType != null)
                {
                    properties.Add(new UnitProperty(PropertyKeys.ViewModelTypeName, viewModelType.AssemblyQualifiedName));
                }

                if (contextType != null)
                {
                    properties.Add(new UnitProperty(PropertyKeys.ContextTypeName, contextType.AssemblyQualifiedName));
                }

                // The collected entries are assigned to the unit as an array.
                unit.UnitProperties = properties.ToArray();
            }
        }
        #endregion
        
        // These hold the same values as ControlUiUnitAttribute.PropertyKeys but form a separate
        // class. MakeIndex and ParseProperties here both use them, so a change must be made in
        // both places at once.
        internal static class PropertyKeys
        {
            public const int TypeFullName = 6;
            public const int ViewModelTypeName = 7;
            public const int Description = 8;
            public const int ContextTypeName = 9;
        }
    }
}
