using System;
using LorreNor.Ux.Catalog;

namespace LorreNor.ReportGenerator
{
	/// <summary>
	/// Объявляет декларируемую метаинформацию для типов, декларирующих одну единицу отчета
	/// </summary>
	[UiUnitMarkerAttributeDefinition(ReportUiUnitAttribute.TypeName)]
	public sealed class ReportUiUnitAttribute : UiUnitMarkerAttribute
	{
		/// <summary>
		/// Уникальное тип UI Unit (должен быть указан свойстве <see cref="UiUnitMarkerAttributeDefinitionAttribute.Name"/>.
		/// Значение этого типа указано в классе-наследнике <see cref="UiUnitMarkerAttribute"/> и записывается в индексе каталога
		/// в поле <see cref="UiUnitRecord.UnitKind"/>.
		/// Также содержится в свойстве <see cref="UiUnitMarkerAttributeDefinitionAttribute.CatalogItemTypes"/> для указания типа записи каталога.
		/// </summary>
		public const string TypeName = "ReportUiUnit";

		/// <summary>
		/// MakeIndex requires a unit type assignable to this interface before it writes the record.
		/// </summary>
		private static readonly Type TypeOfReportUnit = typeof(IReportUiUnit);

		/// <summary>
		/// These are the numeric keys of the properties written to the index record. Readers of the
		/// record look up values by these numbers, so changing a number breaks those lookups.
		/// </summary>
		internal static class PropertyKeys
		{
			public const int Block = 0;
			public const int GroupKey = 1;
			public const int GroupDisplayName = 2;
			public const int DisplayName = 3;
			public const int AuthorizationContext = 4;
			public const int IconType = 5;
			public const int TypeFullName = 6;
			public const int Order = 7;
		}

		public ReportUiUnitAttribute(string name, string displayName, string authorization, string groupKey = null, string groupDisplayName = null)
		{
			Name                = name;
			DisplayName         = displayName;
			AuthorizationContext = authorization;
			GroupKey            = groupKey;
			GroupDisplayName    = groupDisplayName;
		}

		/// <summary>
		/// Блок к которому относится отчет
		/// </summary>
		public string Block { get; set; }

		public string GroupKey { get; private set; }
		public string GroupDisplayName { get; private set; }

		/// <summary>
		/// Наименование блока
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Отображаемое имя отчета
		/// </summary>
		public string DisplayName { get; private set; }

		public string AuthorizationContext { get; private set; }

		public int Order { get; set; }

		/// <summary>
		/// Тип иконки
		/// </summary>
		public IconType IconType { get; set; }

		/// <summary>
		/// Each check records the first error on the unit and stops. Nothing is written to the unit
		/// until every check has passed.
		/// </summary>
		internal override void MakeIndex(UiUnitMarkerAttributeIndexationContext context, IUiUnitIndexationLog log, UiUnitRecord unit)
		{
			string errorMessage;
			// The letters-and-digits check runs before the blank check, so an empty Name gets the
			// checker's message, not the blank-Name message below.
			if (!UnitNameChecker.LatinLettersDigitsStartsWithLetter(Name, out errorMessage))
			{
				unit.AddErrorMessage(errorMessage);
				return;
			}
			if (string.IsNullOrWhiteSpace(Name))
			{
				unit.AddErrorMessage("указана пустая строка в параметре Name");
				return;
			}
			if (string.IsNullOrWhiteSpace(DisplayName))
			{
				unit.AddErrorMessage("указана пустая строка в параметре DisplayName");
				return;
			}
			if (string.IsNullOrWhiteSpace(AuthorizationContext))
			{
				unit.AddErrorMessage("указана пустая строка в параметре authorizationOperation");
				return;
			}
			if (!TypeOfReportUnit.IsAssignableFrom(unit.UnitType))
			{
				unit.AddErrorMessage("тип не наследует обязательный базовый класс.");
				return;
			}
			unit.UnitItemType = TypeName;
			unit.UnitName = Name;
			unit.UnitProperties = new[]
			{
				new UiUnitProperty(PropertyKeys.Block, Block),
				new UiUnitProperty(PropertyKeys.GroupKey, GroupKey),
				new UiUnitProperty(PropertyKeys.GroupDisplayName, GroupDisplayName),
				new UiUnitProperty(PropertyKeys.DisplayName, DisplayName),
				new UiUnitProperty(PropertyKeys.AuthorizationContext, AuthorizationContext),
				new UiUnitProperty(PropertyKeys.IconType, Convert.ToString((int) IconType)),
				new UiUnitProperty(PropertyKeys.TypeFullName, unit.UnitType.FullName),
				new UiUnitProperty(PropertyKeys.Order, Order.ToString()),
			};
		}
	}

	/// <summary>
	/// This is the serializable read side of the indexed properties, and it carries the same fields
	/// MakeIndex writes.
	/// </summary>
	[Serializable]
	public class UiUnitMetadata
	{
		internal string UnitTypeFullName;

		internal UiUnitMetadata(string name, string displayName, string authorizationContext, string groupKey, string groupDisplayName, string block, IconType iconType, string unitTypeFullName, int order)
		{
			Name = name;
			DisplayName = displayName;
			AuthorizationContext = authorizationContext;
			GroupKey = groupKey;
			GroupDisplayName = groupDisplayName;
			IconType = iconType;
			Block = block;
			UnitTypeFullName = unitTypeFullName;
			Order = order;
		}

		/// <summary>
		/// Наименование блока
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Отображаемое имя отчета
		/// </summary>
		public string DisplayName { get; private set; }

		public string AuthorizationContext { get; private set; }

		public string GroupKey { get; private set; }
		public string GroupDisplayName { get; private set; }

		/// <summary>
		/// Тип иконки
		/// </summary>
		public IconType IconType { get; private set; }

		/// <summary>
		/// Блок к которому относится отчет
		/// </summary>

		public string Block { get; private set; }
		public int Order { get; private set; }
	}
}
