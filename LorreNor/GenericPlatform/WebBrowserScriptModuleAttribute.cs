/*
 * Marks types as web browser script modules in the catalog and reads them back. During indexing,
 * MakeIndex validates the marked type and, if it passes, records the unit item type, the module
 * name and two integer-keyed properties. Select later searches the catalog for that item type and
 * turns each found factory into a WebBrowserScriptModuleMetadata, using ParseProperties to read
 * back the same keys. WebBrowserScriptModuleMetadata is a read-only holder of those values.
 */
using System;
using System.Collections.Generic;
using LorreNor.Catalog;
using LorreNor.Catalog.Units;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Declares the catalog group and item type names this marker uses; they are the same constants
    /// that MakeIndex and Select rely on.
    /// </summary>
    [UnitMarkerAttributeDefinition(new[] { GroupName }, new[] { TypeName })]
    public sealed class WebBrowserScriptModuleAttribute : UnitMarkerAttribute
    {
        public const string GroupName = "WebBrowserScriptModules";
        public const string TypeName = "WebBrowserScriptModule";

        public WebBrowserScriptModuleAttribute(string moduleName)
        {
            this.ModuleName = moduleName;
        }

        public WebBrowserScriptModuleAttribute(string moduleName, string description)
        {
            this.Description = description;
            this.ModuleName = moduleName;
        }

        #region Fields

        // Required base type; MakeIndex rejects any unit whose type is not assignable to it.
        private static readonly Type TypeOfUnit = typeof(WebBrowserScriptModule);

        #endregion Fields

        #region Properties

        public string ModuleName { get; }

        public string Description { get; }

        #endregion Properties

        #region Methods

        // Runs as an iterator: the search, and the exception when it fails, happen on first
        // enumeration rather than at the call, and each result is built only when it is requested.
        internal static IEnumerable<WebBrowserScriptModuleMetadata> Select(IInternalCatalogService catalogService)
        {
            var itemType = catalogService.Metadata.GetItemType(TypeName);
            var request = new CatalogRequest(null, null, null, null, itemType, new KeyValuePair<string, string>[0], true);
            var searchResult = catalogService.Search(request);

            // An unsuccessful search throws InvalidOperationException instead of yielding an empty
            // sequence.
            if (searchResult.Success == false)
                throw new InvalidOperationException(
                    $"В каталоге отсутствуют элементы контроллеров взаимодействия с браузером.");

            var factories = searchResult.FoundFactories;
            foreach (var factory in factories)
            {
                IUnitDescriptor descriptor = factory.Create<IUnitDescriptor>();

                IList<UnitProperty> properties = descriptor.GetUnitProperties();
                string name = descriptor.UnitName;
                string itemFullTypeName;
                string itemDescription;
                // When the unit lacks those properties, the type name defaults to null and the
                // description to an empty string.
                ParseProperties(properties, out itemFullTypeName, out itemDescription);

                CatalogAddress unitAddress = factory.GetAddress();
                Type unitType = descriptor.GetCorrespondingType();
                            
                var metadata =
                    new WebBrowserScriptModuleMetadata(
                            moduleName: name,
                            unitType: unitType,
                            unitAddress: unitAddress,
                            itemFullTypeName: itemFullTypeName,
                            itemDescription: itemDescription,
                            unitDescriptor: descriptor);

                yield return metadata;
            }
        }
        
        internal static void ParseProperties(IList<UnitProperty> properties, out string typeFullName, out string description)
        {
            // A null type name and an empty description are the results when the matching key is
            // absent.
            typeFullName = null;

            description = string.Empty;
            
            // Other keys are ignored; if a key repeats, the later value overwrites the earlier
            // one.
            foreach (UnitProperty p in properties)
            {
                if (p.Key == PropertyKeys.TypeFullName) typeFullName = p.Value;
                if (p.Key == PropertyKeys.Description) description = p.Value;
            }
        }

        // MakeIndex writes with these keys and ParseProperties reads with them, so the two sides
        // agree only while the values stay the same.
        internal static class PropertyKeys
        {
            public const int TypeFullName = 6;
            public const int Description = 8;
        }

        #endregion Methods

        #region UnitMarkerAttribute Members

        internal override void MakeIndex(UnitMarkerAttributeIndexationContext context, IUnitIndexationLog log, UnitRecord unit)
        {
            string errorMessage = null;
            // The checks run in order and stop at the first failure, so a unit gets at most one
            // error message from this attribute.
            if (!UnitNameChecker.LatinLettersDigitsStartsWithLetter(ModuleName, out errorMessage))
            {
                unit.AddErrorMessage(errorMessage);
            }
            else if (string.IsNullOrWhiteSpace(ModuleName))
            {
                unit.AddErrorMessage("указана пустая строка в параметре Name");
            }
            else if (!TypeOfUnit.IsAssignableFrom(unit.UnitType))
            {
                unit.AddErrorMessage($"тип не наследует обязательный базовый класс {TypeOfUnit.Name}");
            }
            else
            {
                // Only a unit that passes all three checks gets its item type, name and properties
                // set.
                unit.UnitItemTypeName = TypeName;

                unit.UnitName = ModuleName;

                // Stores the assembly-qualified name so it can be read back under TypeFullName; a
                // missing description is stored as an empty string.
                var props =
                    new List<UnitProperty>
                    {
                        new UnitProperty(PropertyKeys.TypeFullName, unit.UnitType.AssemblyQualifiedName),
                        new UnitProperty(PropertyKeys.Description, Description ?? string.Empty)
                    };

                unit.UnitProperties = props.ToArray();

            }
        }

        #endregion UnitMarkerAttribute Members
    }

    internal sealed class WebBrowserScriptModuleMetadata
    {
        public WebBrowserScriptModuleMetadata(
                                string moduleName,
                                Type unitType,
                                CatalogAddress unitAddress,
                                string itemFullTypeName,
                                string itemDescription,
                                IUnitDescriptor unitDescriptor)
        {
            this.ModuleName = moduleName;
            this.UnitType = unitType;
            this.UnitAddress = unitAddress;
            this.ItemFullTypeName = itemFullTypeName;
            this.ItemDescription = itemDescription;
            this.UnitDescriptor = unitDescriptor;
        }
        public string ModuleName { get; }

        public Type UnitType { get; }

        public CatalogAddress UnitAddress { get; }

        public string ItemFullTypeName { get; }

        public string ItemDescription { get; }

        public IUnitDescriptor UnitDescriptor { get; }
    }
}
