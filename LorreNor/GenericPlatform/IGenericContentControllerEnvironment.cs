using System;
using System.Collections.Generic;
using LorreNor.Shared;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Окружение, в котором будет осуществляться заполнения отображаемой модели
	/// </summary>
	public interface IGenericContentControllerEnvironment
	{
		/// <summary>
		/// Контекст контроллера контента, который выступает контекстом окружения
		/// </summary>
		GenericContentControllerContext ControllerContext { get; }

		/// <summary>
		/// Окружение для запроса сервисов
		/// </summary>
		IReadOnlyServiceCollection ServiceCollection { get; }

		/// <summary>
		/// Запрос интерфейса требуемого типа (общего с заполняемым типом элементов)
		/// </summary>
		/// <param name="assignableContextType">Тип используемого интерфейса</param>
		/// <returns>Перечисление реализаций интерфейса, можно брать любое</returns>
		IEnumerable<IGenericControlMetadata> SelectControls(Type assignableContextType);

		/// <summary>
		/// Запрос интерфейса требуемого типа (общего с заполняемым типом элементов)
		/// </summary>
		/// <param name="assignableContextType">Тип используемого интерфейса</param>
		/// <param name="assignableModelType">Тип модели. В случае если null, то будет обработан любой тип модели</param>
		/// <returns>Перечисление реализаций интерфейса, можно брать любое</returns>
		IEnumerable<IGenericControlMetadata> SelectControls(Type assignableContextType, Type assignableModelType);



		/// <summary>
		/// Создает контекст контрола используя метаданные контроллера Контекст не привязан ни к какому UiWorkItem. Необходимо самому подключиться к UiWorkitem.SharedState используя UiServices.Acquare...
		/// </summary>
		/// <param name="metadata"></param>
		/// <param name="controlContext">Контекст контрола</param>
		/// <param name="exception">Исключение возникшее при создании контекста</param>
		/// <returns>Результат операции</returns>
		bool TryCreateControlContext(IGenericControlMetadata metadata, out GenericControlContext controlContext, out Exception exception);

		/// <summary>
		/// Создает хранитель контрола, конструктор контроллера, инициализация контроллера и инициализация самого хранителя
		/// </summary>
		/// <param name="controlContext"></param>
		/// <returns></returns>
		GenericControlGuardian CreateControlGuardian(GenericControlContext controlContext);

		/// <summary>
		/// Удаление хранителя контрола
		/// </summary>
		/// <param name="lifetimeContainer"></param>
		void DisposeControl(GenericControlGuardian lifetimeContainer);
	}
}
