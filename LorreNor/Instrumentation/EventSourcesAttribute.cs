using System;
using LorreNor.Catalog;

namespace LorreNor.Instrumentation
{
	/// <summary>
	/// Указывает, что метаданный тип содержит события (ассоциируется с ним)
	/// регистрируемые от имени определённого источника.
	/// Устаревший тип назначения. Для определения источника сообщений предпочтительно использовать переменную окружения: <c>LanneTra.EventSource</c>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class EventSourcesAttribute : LogicalCatalogTypeAttribute
	{
		/// <summary>
		/// Создаёт новый экземпляр атрибута.
		/// </summary>
		public EventSourcesAttribute() : base(false)
		{
		}
	}
}
