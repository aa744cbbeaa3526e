using System;
using System.Linq;

using LorreNor.Ux.Catalog;

namespace LorreNor.Catalog.Units
{
	/// <summary>
	/// Данные о юните для индексации. Пишет в запись UI-юнита, по которой индексатор строит индекс.
	/// </summary>
	internal sealed class UnitRecord : IUnitIndexationLog
	{
		private readonly UiUnitRecord record;
		private UnitProperty[] unitProperties;

		internal UnitRecord(UiUnitRecord record)
		{
			this.record = record ?? throw new ArgumentNullException(nameof(record));
		}

		/// <summary>
		/// Тип юнита.
		/// </summary>
		public Type UnitType => this.record.UnitType;

		/// <summary>
		/// Имя юнита.
		/// </summary>
		public string UnitName
		{
			get { return this.record.UnitName; }
			set { this.record.UnitName = value; }
		}

		/// <summary>
		/// Имя типа элемента каталога юнита.
		/// </summary>
		public string UnitItemTypeName
		{
			get { return this.record.UnitItemType; }
			set { this.record.UnitItemType = value; }
		}

		/// <summary>
		/// Свойства юнита.
		/// </summary>
		public UnitProperty[] UnitProperties
		{
			get
			{
				return this.unitProperties
					?? this.record.UnitProperties?.Select(p => new UnitProperty(p.Key, p.Value)).ToArray();
			}
			set
			{
				this.unitProperties = value;
				this.record.UnitProperties = value?.Select(p => new UiUnitProperty(p.Key, p.Value)).ToArray();
			}
		}

		public void AddErrorMessage(string message) => this.record.AddErrorMessage(message);

		public void AddWarningMessage(string message) => this.record.AddWarningMessage(message);

		public void AddInfoMessage(string message) => this.record.AddInfoMessage(message);
	}
}
