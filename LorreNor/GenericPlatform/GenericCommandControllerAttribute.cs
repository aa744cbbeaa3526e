/*
 * Marker attribute that, during unit indexing, checks a controller class's name and inheritance
 * and finds its command definition type from its GenericCommandController<T> base. On success it
 * records the class and definition assembly-qualified names as unit properties, which
 * ParseProperties reads back.
 */
using System.Collections.Generic;

namespace LorreNor.GenericPlatform
{
	using LorreNor.Catalog.Units;
	using System;

	[UnitMarkerAttributeDefinition(
		new String[] { GroupName },
		new String[] { TypeName }
	)]
	public sealed class GenericCommandControllerAttribute : UnitMarkerAttribute
	{
		public GenericCommandControllerAttribute(String name)
		{
			Name = name;
			properties = new List<UnitProperty>();
		}

		// Missing keys leave null; if a key repeats, the last value wins.
		internal static void ParseProperties(IList<UnitProperty> properties, out String typeFullName, out String commandDefinitionType)
		{
			typeFullName = null;
			commandDefinitionType = null;

			foreach (var property in properties)
			{
				if (property.Key == PropertyKeys.TypeFullName) typeFullName = property.Value;
				if (property.Key == PropertyKeys.CommandDefinitionType) commandDefinitionType = property.Value;
			}
		}

		private static readonly Type TypeOfRootType = typeof(GenericCommandController);
		private static readonly Type TypeOfBaseType = typeof(GenericCommandController<>);


		public String Name { get; }

		// The checks form an else-if chain, so at most one error is added. Example: Foo derives
		// from non-generic Bar, which derives from GenericCommandController<MyCmd>; the walk goes
		// Foo, Bar, then the generic base and takes MyCmd.
		internal override void MakeIndex(UnitMarkerAttributeIndexationContext context, IUnitIndexationLog log, UnitRecord unit)
		{
			if (!UnitNameChecker.LatinLettersDigitsStartsWithLetter(Name, out var errorMessage))
			{
				unit.AddErrorMessage(errorMessage);
			}
			else if (String.IsNullOrWhiteSpace(Name))
			{
				unit.AddErrorMessage("указана пустая строка в параметре [Name]");
			}
			else if (!TypeOfRootType.IsAssignableFrom(unit.UnitType))
			{
				unit.AddErrorMessage("тип не наследует обязательный базовый класс ");
			}
			else
			{
				var baseGenericType = default(Type);
				var type = unit.UnitType;
				// The walk ends when BaseType becomes null after System.Object.
				while (type != null)
				{
					if (!type.IsGenericType)
					{
						type = type.BaseType;
						continue;
					}

					var baseType = type.GetGenericTypeDefinition();
					if (baseType != TypeOfBaseType)
					{
						type = type.BaseType;
						continue;
					}

					baseGenericType = type.GenericTypeArguments[0];
					break;
				}

				if (baseGenericType == null)
				{
					unit.AddErrorMessage("не удалось определить тип команды");
				}
				else
				{
					// Unit name, item type and properties are set only when every check passed.
					unit.UnitItemTypeName = TypeName;
					unit.UnitName = Name;
					properties.Add(new UnitProperty(PropertyKeys.TypeFullName, unit.UnitType.AssemblyQualifiedName));
					properties.Add(new UnitProperty(PropertyKeys.CommandDefinitionType, baseGenericType.AssemblyQualifiedName));
					unit.UnitProperties = properties.ToArray();
				}
			}


		}


		public const String GroupName = "GenericCommandControllers";
		public const String TypeName = "GenericCommandController";

		private readonly List<UnitProperty> properties;

		// Integer keys matched against UnitProperty.Key by ParseProperties.
		private static class PropertyKeys
		{
			public const Int32 TypeFullName = 0;
			public const Int32 CommandDefinitionType = 1;
		}
	}
}
