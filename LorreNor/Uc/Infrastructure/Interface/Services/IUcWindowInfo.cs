using System;
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Состояние окна подсистемы.
	/// </summary>
	public enum UcWindowInfoState
	{
		/// <summary>
		/// Создано.
		/// </summary>
		Created = 0,

		/// <summary>
		/// Инициализация.
		/// </summary>
		Initializing = 1,

		/// <summary>
		/// Зарегистрировано.
		/// </summary>
		Registered = 2,

		/// <summary>
		/// Отображение.
		/// </summary>
		Showing = 3,

		/// <summary>
		/// Отображено.
		/// </summary>
		Showed = 4,

		/// <summary>
		/// Закрывается.
		/// </summary>
		Closing = 5,

		/// <summary>
		/// Закрыто.
		/// </summary>
		Closed = 6,

		/// <summary>
		/// Аварийное закрытие.
		/// </summary>
		Accident = 9,
	}

	/// <summary>
	/// Task panel state to apply. Keep leaves the current state as it is, while Disable and Enable
	/// set it explicitly. Keep is the first member and therefore the default value.
	/// </summary>
	public enum TaskPanelState
	{
		/// <summary>
		/// Неизменно.
		/// </summary>
		Keep,

		/// <summary>
		/// Заблокировано.
		/// </summary>
		Disable,

		/// <summary>
		/// Разрешено.
		/// </summary>
		Enable
	}

	/// <summary>
	/// Направления навигации по окнам клиента мультиподсистем.
	/// </summary>
	public enum NavigationDirection
	{
		/// <summary>
		/// Предыдущее окно.
		/// </summary>
		Previos,

		/// <summary>
		/// Следующее окно.
		/// </summary>
		Next,

		/// <summary>
		/// Родительское окно.
		/// </summary>
		Parent,

		/// <summary>
		/// Последнее окно.
		/// </summary>
		Last,

		/// <summary>
		/// Активация последнего окна параллельно.
		/// </summary>
		LastAwayFrom
	}

	/// <summary>
	/// Состояние окна подсистемы.
	/// </summary>
	/// <seealso cref="IWindowInfo" />
	public interface IUcWindowInfo
	{
		/// <summary>
		/// Глобальный идентификатор окна.
		/// </summary>
		Guid Id { get; }

		/// <summary>
		/// Клиентский контекст окна.
		/// </summary>
		PresentationContext PresentationContext { get; }

		/// <summary>
		/// Идентификатор ПС.
		/// </summary>
		Guid PublicSubsystemId { get; }

		/// <summary>
		/// Рабочее пространство окна.
		/// </summary>
		string WorkspaceName { get; }

		/// <summary>
		/// Рабочий элемент окна.
		/// </summary>
		string WorkItemId { get; }

		/// <summary>
		/// Рабочий элемент окна.
		/// </summary>
		Microsoft.Practices.CompositeUI.WorkItem WorkItem { get; }

		/// <summary>
		/// Экземпляр класса окна.
		/// </summary>
		object SmartPart { get; }

		/// <summary>
		/// Синхронизация действий с окном.
		/// </summary>
		object SynchronisationObject { get; }

		/// <summary>
		/// Текущее состояние окна подсистемы.
		/// </summary>
		UcWindowInfoState State { get; }

		/// <summary>
		/// Признак того, что окно успешно загружено.
		/// </summary>
		bool IsLoaded { get; }

		/// <summary>
		/// Признак того, что было до вызова окна успешно выполнено.
		/// </summary>
		bool ShowResult { get; }

		/// <summary>
		/// Признак того, что при выполнении окна возникли недопустимые ситуации.
		/// </summary>
		bool HasApplicationErrors { get; }

		/// <summary>
		/// Признак того, что по окну выполняется обработка аварийной ситуации.
		/// </summary>
		bool IsAccidentConditions { get; }

		/// <summary>
		/// Контекст закрытия окна.
		/// </summary>
		WindowCloseContextBase CloseContext { get; }

		/// <summary>
		/// Перечень исключений, зафиксированных при запуске окна.
		/// </summary>
		IList<Exception> ShowWindowExceptionList { get; }

		/// <summary>
		/// Перечень исключений, зафиксированных при активации окна.
		/// </summary>
		IList<Exception> ActivateWindowExceptionList { get; }

		/// <summary>
		/// Перечень исключений, зафиксированных при работе окна.
		/// </summary>
		IList<Exception> ApplicationExceptionList { get; }

		/// <summary>
		/// Перечень исключений, зафиксированных при деактивации окна.
		/// </summary>
		IList<Exception> DeactivateWindowExceptionList { get; }

		/// <summary>
		/// Перечень исключений, зафиксированных при закрытии окна.
		/// </summary>
		IList<Exception> CloseWindowExceptionList { get; }

		/// <summary>
		/// Добавление производитнльного исключения окна.
		/// </summary>
		/// <param name="exception">Зафиксированое исключение.</param>
		void AddApplicationException(Exception exception);

		/// <summary>
		/// Ожидание закрытия окна.
		/// </summary>
		/// <seealso cref="IWindowInfo" />
		bool WaitClose();

		/// <summary>
		/// Ожидание закрытия окна.
		/// Реализована проверка объекта синхронизации: При получении объекта синхронизации выходит из метода.
		/// </summary>
		/// <param name="millisecondsTimeout">Период времени ожидания.</param>
		bool WaitClose(int millisecondsTimeout);

		/// <summary>
		/// Ожидание закрытия всех окон.
		/// </summary>
		/// <param name="windows">Перечень окон.</param>
		/// <param name="millisecondsTimeout">Период времени ожидания.</param>
		bool WaitCloseAll(IList<IUcWindowInfo> windows, int millisecondsTimeout);

		/// <summary>
		/// Получение аварийной ситуации для окна.
		/// </summary>
		AggregateException GetAccidentException();


		/// <summary>
		/// Получение аварийной ситуации для окна.
		/// </summary>
		/// <param name="message">Дополнительное сообщение об аварии.</param>
		AggregateException GetAccidentException(string message);

		/// <summary>
		/// Получение состояния закрытости окна.
		/// </summary>
		bool IsClosed { get; }
	}
}
