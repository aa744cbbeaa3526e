using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Реализация сервиса управления компонентами графического интерфейса Клиентом мультиподсистем.
	/// </summary>
	/// <remarks>
	/// При навигации сбрасывается состояние окон.
	/// </remarks>
	/// <seealso cref="IWindowsManagerService" />
	internal interface IWindowsManagerInternalService
	{
		/// <summary>
		/// Task scheduler for the UI thread, set through SetUiInternals.
		/// </summary>
		TaskScheduler UiScheduler { get;}
		/// <summary>
		/// Managed id of the UI thread, against which InvokeRequired is checked.
		/// </summary>
		int UiThreadId { get; }
		/// <summary>
		/// Must be called before any marshalling to the UI thread, because it supplies the
		/// scheduler and the main form that the UI members rely on.
		/// </summary>
		void SetUiInternals(TaskScheduler uiTaskScheduler, Form mainWindow);
		/// <summary>
		/// True when the calling thread is not the UI thread.
		/// </summary>
		bool InvokeRequired { get; }

		/// <summary>
		/// Runs the action on the UI thread. Use it whenever InvokeRequired is true.
		/// </summary>
		void UiInvoke(Action action);

		/// <summary>
		/// Проверка состояния Клиента мультиподсистем.
		/// </summary>
		bool IsInaccessibleState(Guid internalSubsystemId);

		/// <summary>
		/// Добавление новой окна.
		/// </summary>
		/// <typeparam name="TSmartPart">Тип окна.</typeparam>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС, приславшего активированное окно.</param>
		/// <param name="workItem">Рабочий элемент приложения.</param>
		/// <param name="smartPartId">Идентификатор ветви окон.</param>
		/// <param name="parameters">Параметры конструктора для добавляемого рабочего элемента, чтобы разместить внутри данного рабочего элемента.</param>
		TSmartPart AddNewSmartPart<TSmartPart>(Guid internalSubsystemId, WorkItem workItem, string smartPartId, object[] parameters);

		/// <summary>
		/// Добавление новой окна.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС, приславшего активированное окно.</param>
		/// <param name="workItem">Рабочий элемент приложения.</param>
		/// <param name="smartPartType">Тип окна.</param>
		/// <param name="smartPartId">Идентификатор ветви окон.</param>
		/// <param name="parameters">Параметры конструктора для добавляемого рабочего элемента, чтобы разместить внутри данного рабочего элемента.</param>
		object AddNewSmartPart(Guid internalSubsystemId, WorkItem workItem, Type smartPartType, string smartPartId, object[] parameters);

		/// <summary>
		/// Получение идентификатора активного окна.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="smartPartId">Идентификатор активного окна.</param>
		bool TryGetActive(Guid internalSubsystemId, out Guid smartPartId);

		/// <summary>
		/// Получение активного окна.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="smartPart">Активное окно.</param>
		bool TryGetActive(Guid internalSubsystemId, out object smartPart);

		/// <summary>
		/// Получение идентификатора окна.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="smartPart">Экземпляр окна.</param>
		/// <param name="smartPartId">Идентификатор окна.</param>
		bool TryGetSmartPartId(Guid internalSubsystemId, object smartPart, out Guid smartPartId);

		/// <summary>
		/// Получение окна по идентификатору.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="smartPartId">Идентификатор окна.</param>
		/// <param name="smartPart">Экземпляр окна.</param>
		bool TryGetSmartPart(Guid internalSubsystemId, Guid smartPartId, out object smartPart);

		/// <summary>
		/// Проверка наличия экземпляра в дереве представлений.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="smartPartid">Идентификатор окна.</param>
		/// <remarks>Проверка соответствует работе TryClose.</remarks>
		bool Contains(Guid internalSubsystemId, Guid smartPartid);

		/// <summary>
		/// Закрытие активного окна ПС.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		bool TryCloseActive(Guid internalSubsystemId);

		/// <summary>
		/// Закрытие активного окна ПС.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="closeContext">Контекст закрытия окна.</param>
		bool TryCloseActive(Guid internalSubsystemId, WindowCloseContextBase closeContext);

		/// <summary>
		/// Закрытие активного окна ПС.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="closeContext">Контекст закрытия окна.</param>
		/// <param name="nextActiveSmartPatId">Идентфикатор следующего активного окна.</param>
		bool TryCloseActive(Guid internalSubsystemId, WindowCloseContextBase closeContext, Guid nextActiveSmartPatId);

		/// <summary>
		/// Закрытие определенного окна.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="smartPartId">Закрываемое окно.</param>
		bool TryClose(Guid internalSubsystemId, Guid smartPartId);

		/// <summary>
		/// Закрытие определенного окна.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="smartPartId">Закрываемое окно.</param>
		/// <param name="closeContext">Контекст закрытия окна.</param>
		bool TryClose(Guid internalSubsystemId, Guid smartPartId, WindowCloseContextBase closeContext);

		/// <summary>
		/// Закрытие определенного окна.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="smartPartId">Закрываемое окно.</param>
		/// <param name="closeContext">Контекст закрытия окна.</param>
		/// <param name="nextActiveSmartPartId">Идентфикатор следующего активного окна.</param>
		bool TryClose(Guid internalSubsystemId, Guid smartPartId, WindowCloseContextBase closeContext, Guid nextActiveSmartPartId);

		/// <summary>
		/// Получение признака того, что у конкретного окна есть дочерние окна.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="smartPartId">Идентификатор окна.</param>
		bool HasChildren(Guid internalSubsystemId, Guid smartPartId);

		/// <summary>
		/// Делает окно, ассоциированное с заданным идентификатором, активным.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="smartPartId">Идентфикатор окна.</param>
		bool TryActivate(Guid internalSubsystemId, Guid smartPartId);

		/// <summary>
		/// Делает окно, ассоциированное с заданным идентификатором, активным.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="navigateDirection">Направление переключения.</param>
		/// <param name="activeWindowId">Идентификатор активного окна.</param>
		bool TryActivate(Guid internalSubsystemId, NavigationDirection navigateDirection, out Guid activeWindowId);

		/// <summary>
		/// Отображение окна.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="presentationContext">Информация по окну.</param>
		/// <param name="workItem">Рабочий элемент, ассоциированный с окном.</param>
		/// <param name="smartPart">Показываемое окно.</param>
		IUcWindowInfo Show(Guid internalSubsystemId, PresentationContext presentationContext, WorkItem workItem, object smartPart);

		/// <summary>
		/// Отображение окна.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="presentationContext">Информация по окну.</param>
		/// <param name="workItem">Рабочий элемент, ассоциированный с окном.</param>
		/// <param name="smartPart">Показываемое окно.</param>
		/// <param name="workspaceName">Имя рабочей области, ассоциированной с окном.</param>
		IUcWindowInfo Show(Guid internalSubsystemId, PresentationContext presentationContext, WorkItem workItem, object smartPart, string workspaceName);

		/// <summary>
		/// Выполение обработки в потоке управления пользовательского интерфейса.
		/// Обработка возвращается по вызове.
		/// </summary>
		/// <param name="handler">Обработка в потоке управления пользовательского интерфейса.</param>
		/// <param name="context">Контекст выалнения.</param>
		/// <param name="exception">Исключение, зафиксировнное при выполнении.</param>
		bool TryInvokeInUiThread(Action<object> handler, object context, out Exception exception);

		/// <summary>
		/// Starts the service. It belongs after SetUiInternals, since the UI members need the
		/// scheduler and main form set there.
		/// </summary>
		void Start();

		/// <summary>
		/// Current alert. Assigning it raises AlertChanged.
		/// </summary>
		AlertInfo Alert { get; set; }
		/// <summary>
		/// Raised after Alert changes.
		/// </summary>
		event EventHandler AlertChanged;
	}
}
