using System;
using LorreNor.Catalog;
using LorreNor.Utils;

namespace LorreNor.RecordProviderInfrastructure
{
	/// <summary>
	/// Указывает, что тип определяет контракт на поставку данных данным типом данных.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface, Inherited = false, AllowMultiple = false)]
	public sealed class RecordProviderContractAttribute : LogicalCatalogTypeAttribute
	{
		/// <summary>
		/// Создаёт новый экземпляр атрибута.
		/// </summary>
		/// <param name="name">Наименование, которое будет присвоено загрузчику.</param>
		public RecordProviderContractAttribute(string name)
		{
			// Name is fixed at construction. Kind is optional and stays null until it is set.
			Name = name;
		}

		/// <summary>
		/// Наименование.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Элемент, который уточняет, к какому типу атрибута относится данный атрибут.
		/// </summary>
		public string Kind { get; set; }
	}
}
