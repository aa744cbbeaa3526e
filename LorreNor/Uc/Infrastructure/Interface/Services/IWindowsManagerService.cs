using LorreNor.Uc.Infrastructure.Interface.Contexts;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Реализация сервиса управления окнами клиента мультиподсистем.
	/// </summary>
	public interface IWindowsManagerService
	{
		/// <summary>
		/// Проверка состояния Клиента мультиподсистем.
		/// </summary>
		bool IsInaccessibleState();

		/// <summary>
		/// Добавление новой окна.
		/// </summary>        
		/// <param name="workItem">Рабочий элемент, для которого создается окно.</param>
		/// <param name="smartPartType">Тип окна.</param>
		/// <param name="smartPartId">Идентификатор окна.</param>
		/// <param name="parameters">Параметры конструктора окна.</param>
		object AddNewSmartPart(WorkItem workItem, System.Type smartPartType, string smartPartId, params object[] parameters);

		/// <summary>
		/// Добавление новой окна.
		/// </summary>        
		/// <typeparam name="TSmartPart">Тип окна.</typeparam>
		/// <param name="workItem">Рабочий элемент, для которого создаётся окно.</param>
		/// <param name="smartPartId">Идентификатор окна.</param>
		/// <param name="parameters">Параметры конструктора окна.</param>
		TSmartPart AddNewSmartPart<TSmartPart>(WorkItem workItem, string smartPartId, params object[] parameters);

		/// <summary>
		/// Получение идентификатора активного окна.
		/// </summary>
		/// <param name="smartPartId">Идентификатор активного окна.</param>
		bool TryGetActive(out System.Guid smartPartId);

		/// <summary>
		/// Получение экземпляра класса активного окна ПС.
		/// </summary>      
		/// <param name="smartPart">Активное окно ПС.</param>
		bool TryGetActive(out object smartPart);

		/// <summary>
		/// Получение идентификатора окна.
		/// </summary>
		/// <param name="smartPart">Экземпляр окна.</param>
		/// <param name="smartPartId">Идентификатор окна.</param>
		bool TryGetSmartPartId(object smartPart, out System.Guid smartPartId);

		/// <summary>
		/// Получение окна по идентификатору.
		/// </summary>
		/// <param name="smartPartId">Идентификатор окна.</param>
		/// <param name="smartPart">Экземпляр окна.</param>
		bool TryGetSmartPart(System.Guid smartPartId, out object smartPart);

		/// <summary>
		/// Проверка наличия экземпляра в дереве представлений.
		/// </summary>
		/// <param name="smartPartId">Закрываемое окно.</param>
		/// <remarks>Проверка соответствует работе TryClose.</remarks>
		bool Contains(System.Guid smartPartId);

		/// <summary>
		/// Закрытие активного окна ПС.
		/// </summary>		
		bool TryCloseActive();

		/// <summary>
		/// Закрытие активного окна ПС.
		/// </summary>
		/// <param name="closeContext">Контекст закрытия окна.</param>
		bool TryCloseActive(WindowCloseContextBase closeContext);

		/// <summary>
		/// Закрытие активного окна ПС.
		/// </summary>
		/// <param name="closeContext">Контекст закрытия окна.</param>
		/// <param name="nextActiveSmartPartId">Идентфикатор следующего активного окна.</param>
		bool TryCloseActive(WindowCloseContextBase closeContext, System.Guid nextActiveSmartPartId);

		/// <summary>
		/// Закрытие определенного окна.
		/// </summary>		
		/// <param name="smartPartId">Закрываемое окно.</param>
		bool TryClose(System.Guid smartPartId);

		/// <summary>
		/// Закрытие определенного окна.
		/// </summary>		
		/// <param name="smartPartId">Закрываемое окно.</param>
		/// <param name="closeContext">Контекст закрытия окна.</param>
		bool TryClose(System.Guid smartPartId, WindowCloseContextBase closeContext);

		/// <summary>
		/// Закрытие определенного окна.
		/// </summary>		
		/// <param name="smartPartId">Закрываемое окно.</param>
		/// <param name="closeContext">Контекст закрытия окна.</param>
		/// <param name="nextActiveSmartPartId">Идентфикатор следующего активного окна.</param>
		bool TryClose(System.Guid smartPartId, WindowCloseContextBase closeContext, System.Guid nextActiveSmartPartId);

		/// <summary>
		/// Получение признака того, что у конкретного окна есть дочерние окна.
		/// </summary>		
		/// <param name="smartPartId">Окно.</param>
		bool HasChildren(System.Guid smartPartId);

		/// <summary>
		/// Делает окно, ассоциированное с смартом, активным.
		/// </summary>
		/// <param name="smartPartId">Идентификатор окна.</param>
		void Activate(System.Guid smartPartId);

		/// <summary>
		/// Делает последнее активизированное окно относительно определённого направления.
		/// </summary>
		/// <param name="navigateDirection">Направление навигации.</param>
		System.Guid Activate(NavigationDirection navigateDirection);

		/// <summary>
		/// Отображение окна.
		/// </summary>
		/// <param name="presentationContext">Информация по окну.</param>
		/// <param name="workItem">Рабочий элемент окна.</param>
		/// <param name="smartPart">Окно.</param>
		IUcWindowInfo Show(PresentationContext presentationContext, WorkItem workItem, object smartPart);

		/// <summary>
		/// Отображение окна.
		/// </summary>
		/// <param name="presentationContext">Информация по окну.</param>
		/// <param name="workItem">Рабочий элемент окна.</param>
		/// <param name="smartPart">Окно.</param>
		/// <param name="workspaceName">Имя рабочей области.</param>
		IUcWindowInfo Show(PresentationContext presentationContext, WorkItem workItem, object smartPart, string workspaceName);

		/// <summary>
		/// Отображение окна по входящему вызову.
		/// </summary>
		/// <param name="presentationContext">Информация по окну.</param>
		/// <param name="workItem">Рабочий элемент окна.</param>
		/// <param name="smartPart">Окно.</param>
		IUcWindowInfo ShowAsync(PresentationContext presentationContext, WorkItem workItem, object smartPart);

		/// <summary>
		/// Отображение окна по входящему вызову.
		/// </summary>
		/// <param name="presentationContext">Информация по окну.</param>
		/// <param name="workItem">Рабочий элемент окна.</param>
		/// <param name="smartPart">Окно.</param>
		/// <param name="workspaceName">Имя рабочей области.</param>
		IUcWindowInfo ShowAsync(PresentationContext presentationContext, WorkItem workItem, object smartPart, string workspaceName);
	}
}
