using System;
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис хранения данных о представлениях Клиента мультиподсистем, предоставляющего навигацию к структуре.
	/// </summary>
	internal interface IWindowsTreeService
	{
		/// <summary>
		/// Максимальное количество свежих окон.
		/// </summary>
		int TopWindowMaxCount { get; }

		/// <summary>
		/// Получение окон в том порядке, в котором они были открыты.
		/// </summary>
		IList<IWindowInfo> GetWindows();

		/// <summary>
		/// Получение свежих окон в порядке последнего обращения.
		/// </summary>
		/// <param name="count">Количество окон.</param>
		IList<IWindowInfo> GetTopWindows(int count);

		/// <summary>
		/// Получение информации по подсистеме владельца окна.
		/// </summary>
		/// <param name="window">Окно.</param>
		SubsystemInstanceInfoContext GetSubsystemInfo(IWindowInfo window);

		/// <summary>
		/// Получение подсистемы владельца окна.
		/// </summary>
		/// <param name="window">Окно.</param>
		ISubsystemInstanceProvider GetSubsystem(IWindowInfo window);

		/// <summary>
		/// Признак того, что имеется активное окно.
		/// </summary>
		bool HasActiveWindow { get; }

		/// <summary>
		/// Активное окно.
		/// </summary>
		IWindowInfo GetActiveWindow();

		/// <summary>
		/// Получение активного окна.
		/// </summary>
		/// <param name="window">Окно.</param>
		bool TryGetActiveWindow(out IWindowInfo window);

		/// <summary>
		/// Окно, которое должно считаться активным, пока совсем не получится выбрать нового.
		/// </summary>
		/// <param name="window">Окно, которое будет считаться активным.</param>
		void SetActiveWindow(IWindowInfo window);

		/// <summary>
		/// Получение окна по идентификатору.
		/// </summary>
		/// <param name="id">Идентификатор окна.</param>
		IWindowInfo GetWindow(Guid id);

		/// <summary>
		/// Получение окна по объекту.
		/// </summary>
		/// <param name="smartPart">Объект окна.</param>
		/// <remarks>Проверяет паттерн фабрики окон. Если у окна есть интерфейс IManagedWindowSmartPartInfo, используются его данные.</remarks>
		IWindowInfo GetWindow(object smartPart);

		/// <summary>
		/// Определение окна по направлению относительно текущего.
		/// </summary>
		/// <param name="navigateDirection">Направление навигации.</param>
		IWindowInfo GetWindow(NavigationDirection navigateDirection);

		/// <summary>
		/// Определение окна по направлению относительно другого.
		/// </summary>
		/// <param name="awayFrom">Окно, относительно которого направляется навигация.</param>
		/// <param name="navigateDirection">Направление навигации.</param>
		IWindowInfo GetWindow(IWindowInfo awayFrom, NavigationDirection navigateDirection);

		/// <summary>
		/// Получение окна по идентификатору.
		/// </summary>
		/// <param name="id">Идентификатор окна.</param>
		/// <param name="window">Окно.</param>
		bool TryGetWindow(Guid id, out IWindowInfo window);

		/// <summary>
		/// Получение окна по объекту.
		/// </summary>
		/// <param name="smartPart">Объект окна.</param>
		/// <param name="window">Окно.</param>
		/// <remarks>Проверяет паттерн фабрики окон. Если у окна есть интерфейс IManagedWindowSmartPartInfo, используются его данные.</remarks>
		bool TryGetWindow(object smartPart, out IWindowInfo window);

		/// <summary>
		/// Получение окна по направлению относительно текущего.
		/// </summary>
		/// <param name="navigateDirection">Направление навигации.</param>
		/// <param name="window">Окно.</param>
		bool TryGetWindow(NavigationDirection navigateDirection, out IWindowInfo window);

		/// <summary>
		/// Получение окна по направлению относительно другого.
		/// </summary>
		/// <param name="awayFrom">Окно, относительно которого направляется навигация.</param>
		/// <param name="navigateDirection">Направление навигации.</param>
		/// <param name="window">Окно.</param>
		bool TryGetWindow(IWindowInfo awayFrom, NavigationDirection navigateDirection, out IWindowInfo window);

		/// <summary>
		/// Создание тикета идентификатора родительского окна для межсистемного вызова.
		/// </summary>
		/// <param name="windowId">Окно назначения вызова.</param>
		/// <param name="info">Информация по окну назначения вызова.</param>
		Guid CreateIntersystemParentWindowTicketId(Guid windowId, NavigationNodePublishInfo info);

		/// <summary>
		/// Активация окна.
		/// </summary>
		/// <param name="window">Окно, для которго необходимо выполнить активацию.</param>
		void ActivateWindow(IWindowInfo window);

		/// <summary>
		/// Активация окна.
		/// </summary>
		/// <param name="navigateDirection">Окно, для которго необходимо выполнить активацию.</param>
		void ActivateWindow(NavigationDirection navigateDirection);

		/// <summary>
		/// Деактивация окна.
		/// </summary>
		/// <param name="window">Окно, для которго необходимо выполнить деактивацию.</param>
		void DeactivateWindow(IWindowInfo window);

		/// <summary>
		/// Подтверждение возможности закрытия окна.
		/// </summary>
		/// <param name="window">Окно.</param>
		/// <param name="closeContext">Контекст закрытия.</param>
		bool TryCloseWindow(IWindowInfo window, WindowCloseContextBase closeContext);

		/// <summary>
		/// Подтверждение возможности закрытия окна.
		/// </summary>
		/// <param name="window">Окно.</param>
		/// <param name="closeContext">Контекст закрытия.</param>
		/// <param name="nextActiveSmartPatId">Идентфикатор следующего активного окна.</param>
		bool TryCloseWindow(IWindowInfo window, WindowCloseContextBase closeContext, Guid nextActiveSmartPatId);

		/// <summary>
		/// Подтверждение возможности закрытия всех окон клиента мультиподсистем, не посылая сообщения закрытостей групп окон.
		/// </summary>
		/// <param name="mode">Контекст закрытия.</param>
		/// <param name="reason">Причина закрытия окна.</param>
		/// <param name="originator">Инициатор закрытия.</param>
		/// <param name="advancedReason">Расширенный комментарий о причине закрытия окна.</param>
		/// <param name="advancedOriginator">Расширенный комментарий об инициаторе закрытия.</param>
		/// <param name="closeMessage">Текст уведомления о закрытии окон.</param>
		bool TryCloseWindows(WindowCloseMode mode, WindowCloseReason reason, WindowCloseOriginator originator, string advancedReason, string advancedOriginator, string closeMessage);

		/// <summary>
		/// Подтверждение возможности закрытия окон в группе.
		/// </summary>
		/// <param name="windowGroup">Группа окон.</param>
		/// <param name="mode">Контекст закрытия.</param>
		/// <param name="reason">Причина закрытия окна.</param>
		/// <param name="originator">Инициатор закрытия.</param>
		/// <param name="advancedReason">Расширенный комментарий о причине закрытия окна.</param>
		/// <param name="advancedOriginator">Расширенный комментарий об инициаторе закрытия.</param>
		/// <param name="closeMessage">Текст уведомления о закрытии окон.</param>
		bool TryCloseWindows(
			IWindowGroupService windowGroup,
			WindowCloseMode mode,
			WindowCloseReason reason,
			WindowCloseOriginator originator,
			string advancedReason,
			string advancedOriginator,
			string closeMessage);

		/// <summary>
		/// Модификация состояния команд навигации.
		/// </summary>
		void ModifyNavigationCommandsState();
	}
}
