using System;
using LorreNor.Catalog;

namespace LorreNor.Instrumentation
{
	/// <summary>
	/// Задает метаинформацию о типе содержащем декларации событий.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class EventIdContainerAttribute : LogicalCatalogTypeAttribute
	{
		/// <summary>
		/// Описание события. Атрибут пригоден для сообщений информирующих о событиях
		/// работы приложения.
		/// </summary>
		/// <remarks>
		/// Явно задавать описание текста событий с <see cref="EventIdAttribute"/> атрибутом необязательно, так как они будут преобразованы <c>EventLogTransformation</c> утилитой.
		/// Данное поле служит в качестве комментариев кода, если код отдельных описаний событий разрастется и
		/// трудно будет разобраться в режиме текста.
		/// </remarks>
		public readonly string Description;

		/// <summary>
		/// Создаёт новый экземпляр атрибута применяемый к типу содержащему декларации событий.
		/// </summary>
		public EventIdContainerAttribute() : base(false)
		{
			// The base constructor is passed false, and both constructors keep that argument the
			// same.
			Description = string.Empty;
		}

		/// <summary>
		/// Создаёт новый экземпляр атрибута применяемый к типу содержащему декларации событий.
		/// </summary>
		/// <param name="description">
		/// Описание события. Атрибут пригоден для сообщений информирующих о событиях
		/// работы приложения.
		/// </param>
		/// <remarks>
		/// Явно задавать описание текста событий с <see cref="EventIdAttribute"/> атрибутом необязательно, так как они будут преобразованы <c>EventLogTransformation</c> утилитой.
		/// Данное поле служит в качестве комментариев кода, если код отдельных описаний событий разрастется и
		/// трудно будет разобраться в режиме текста.
		/// </remarks>
		public EventIdContainerAttribute(string description) : base(false)
		{
			// A null description is normalized to an empty string here, as in the parameterless
			// constructor.
			Description = description ?? string.Empty;
		}
	}
}
