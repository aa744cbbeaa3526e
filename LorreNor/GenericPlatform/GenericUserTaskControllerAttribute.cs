/*
 * Attribute that marks a controller class for the UI unit catalog. During indexing, MakeIndex
 * accepts only a non-abstract class derived from the nodes controller or the folders controller,
 * and records it under the "GenericUserTaskController" item type with no properties.
 */
using System;
using LorreNor.Ux.Catalog;

namespace LorreNor.GenericPlatform
{
    [UiUnitMarkerAttributeDefinition(TypeName)]
    public sealed class GenericUserTaskControllerAttribute : UiUnitMarkerAttribute
    {
        public static readonly Type NodesControllerType = typeof(GenericUserTaskNodesController);
        public static readonly Type FoldersControllerType = typeof(GenericUserTaskFoldersController);

        public const string TypeName = "GenericUserTaskController";
        internal static class PropertyKeys
        {
            
            public const int AutoBuildUp = 0;
        }

        private readonly string name;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public GenericUserTaskControllerAttribute()
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public GenericUserTaskControllerAttribute(string name)
        {
            // The parameterless constructor leaves name null, so MakeIndex falls back to the
            // type's simple name.
            this.name = name ?? throw new ArgumentNullException(nameof(name));
        }

        internal override void MakeIndex(UiUnitMarkerAttributeIndexationContext context, IUiUnitIndexationLog log, UiUnitRecord unit)
        {
            // On either rejection an error is added to the unit and the method returns with its
            // item type, name and properties left unset.
            if (!unit.UnitType.IsClass || unit.UnitType.IsAbstract)
            {
                unit.AddErrorMessage(@"тип должен быть не абстрактным классом.");
                return;
            }

            if (!NodesControllerType.IsAssignableFrom(unit.UnitType) && !FoldersControllerType.IsAssignableFrom(unit.UnitType))
            {
                unit.AddErrorMessage($@"тип не наследует один из обязательных базовых классов [{FoldersControllerType}] или [{NodesControllerType}].");
                return;
            }

            unit.UnitItemType = TypeName;
            // For example, PublishedTaskFolders uses the parameterless form, so its unit is named
            // "PublishedTaskFolders".
            unit.UnitName = this.name ?? unit.UnitType.Name;
            unit.UnitProperties = Array.Empty<UiUnitProperty>();
        }
    }
}
