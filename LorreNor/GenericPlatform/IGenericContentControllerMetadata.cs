using System;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Интерфейс "Метаданных" контроллера контента. Создает контекст контроллера контента
	/// </summary>
	public interface IGenericContentControllerMetadata
	{
		/// <summary>
		/// Имя контроллера
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Описание контроллера
		/// </summary>
		string Description { get; }

		/// <summary>
		/// Тип контекста контроллера
		/// </summary>
		Type ContextType { get; }

		/// <summary>
		/// Создает контекст контроллера контента
		/// </summary>
		/// <param name="controllerContext">Контекст контроллера</param>
		/// <param name="exception">Возможное исключения</param>
		/// <returns>Результат выполнения</returns>
		bool TryCreateContext(out GenericContentControllerContext controllerContext, out Exception exception);
	}
}
