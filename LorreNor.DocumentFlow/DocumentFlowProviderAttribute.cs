using System;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Используется для пометки типов с возможно неполной реализацией или, например, для отладки, которые не должны приниматься за документопоток.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class DocumentFlowProviderAttribute : LorreNor.RecordProviderInfrastructure.RecordProviderCandidateAttribute
	{
		/// <summary>
		/// Конструктор атрибута.
		/// </summary>
		/// <param name="name">Имя типа, что будет указано в файле подключения.</param>
		public DocumentFlowProviderAttribute(string name)
			: base(name, false)
		{
		}
	}
}
