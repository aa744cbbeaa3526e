using System;
using LorreNor.DocumentFlow;
using LorreNor.Catalog;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Используется для пометки интерфейсов (базовых типов) провайдера.
	/// </summary>
	/// <remarks>Может применяться к интерфейсам и базовым классам только для пометки поставщиков.
	/// Не предполагается реализация кис этого атрибута вне компонента "Документопоток".</remarks>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
	sealed class DocumentFlowProviderBaseTypeAttribute : LogicalCatalogTypeAttribute
	{
		/// <summary>
		/// AttributeUsage allows one instance per class or interface and does not pass it to
		/// derived types, so each provider base type must carry its own attribute.
		/// </summary>
		private readonly string name;
		private readonly DocumentFlowProviderPurpose purpose;
		private readonly DocumentFlowProviderTargetMask target;

		/// <summary>
		/// Конструктор атрибута.
		/// </summary>
		/// <param name="name">Имя базового типа, которое будет указано в файле подключения.</param>
		/// <param name="purpose">Назначение данного базового типа</param>
		/// <param name="target">В каких фрагментах URI может применяться этот тип.</param>
		public DocumentFlowProviderBaseTypeAttribute(string name, DocumentFlowProviderPurpose purpose, DocumentFlowProviderTargetMask target)
		{
			// Nothing is validated here. A null name and any purpose or target value are stored as
			// given.
			this.name = name;
			this.purpose = purpose;
			this.target = target;
		}

		/// <summary>
		/// Возвращает имя типа.
		/// </summary>
		public string Name { get { return this.name; } }

		/// <summary>
		/// Возвращает способ использования данного базового типа.
		/// </summary>
		public DocumentFlowProviderPurpose Purpose { get { return this.purpose; } }

		/// <summary>
		/// Возвращает целевую часть URI, в которой может применяться данный тип.
		/// </summary>
		public DocumentFlowProviderTargetMask Target { get { return this.target; } }
	}
}
