using System;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Атрибут для обозначения типа поставщика данных.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
	public sealed class InteractionDataProviderAttribute : Catalog.LogicalCatalogTypeAttribute
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="dataTypeName">Имя типа данных.</param>
		public InteractionDataProviderAttribute(string dataTypeName)
			: base(false)
		{
			// The name is stored without checks, so null or empty is accepted here.
			// InteractionDataTypeToken rejects blank names.
			DataTypeName = dataTypeName;
		}

		/// <summary>
		/// Gets имя типа данных.
		/// </summary>
		public string DataTypeName { get; private set; }
	}
}
