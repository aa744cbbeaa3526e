using System.Collections.Generic;
using System.ComponentModel;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Публикатор событий по окнам.
	/// </summary>
	interface IWindowEventsPublicatorInternal
	{
		/// <summary>
		/// Получение подписчиков на события по окну.
		/// </summary>
		/// <param name="windowInfo">Информация по окну.</param>
		IEnumerable<IWindowEventsSubscriber> GetSubscribers(IWindowInfo windowInfo);

		/// <summary>
		/// Получение собщения о загрузке окна.
		/// </summary>
		/// <param name="windowInfo">Информация по окну.</param>
		void OnLoad(IWindowInfo windowInfo);

		/// <summary>
		/// Получение сообщенрия об активации окна.
		/// </summary>
		/// <param name="windowInfo">Информация по окну.</param>
		void OnActivate(IWindowInfo windowInfo);

		/// <summary>
		/// Получение сообщенрия о деактивации окна.
		/// </summary>
		/// <param name="windowInfo">Информация по окну.</param>
		void OnDeactivate(IWindowInfo windowInfo);

		/// <summary>
		/// Получение сообщения перед закрытием окна.
		/// </summary>
		/// <param name="windowInfo">Информация по окну.</param>
		/// <param name="closeContext">Контекст закрытия.</param>
		/// <param name="eventArgs">Параметры события закрытия.</param>
		void OnBeforeClosing(IWindowInfo windowInfo, WindowCloseContextBase closeContext, CancelEventArgs eventArgs);

		/// <summary>
		/// Получение собщения о том, что было закрыто дочернее окно.
		/// </summary>
		/// <param name="windowInfo">Информация по окну.</param>
		/// <param name="childWindowInfo">Информация по закрытому дочернему окну.</param>
		/// <param name="closeContext">Контекст закрытия.</param>
		void OnChildClosed(IWindowInfo windowInfo, IWindowInfo childWindowInfo, WindowCloseContextBase closeContext);

		/// <summary>
		/// Получение сообщения о закрытии окна.
		/// </summary>
		/// <param name="windowInfo">Информация по окну.</param>
		/// <param name="closeContext">Контекст закрытия.</param>
		/// <param name="eventArgs">Параметры события закрытия.</param>
		void OnClosing(IWindowInfo windowInfo, WindowCloseContextBase closeContext, CancelEventArgs eventArgs);

		/// <summary>
		/// Получение сообщения о том, что окно было закрыто.
		/// </summary>
		/// <param name="windowInfo">Информация по окну.</param>
		/// <param name="closeContext">Контекст закрытия.</param>
		void OnClosed(IWindowInfo windowInfo, WindowCloseContextBase closeContext);

		/// <summary>
		/// Сообщение об огрузке окна от сервиса управления окнами.
		/// </summary>
		/// <param name="id">Идентификатор окна.</param>
		/// <param name="subscribers">Подписчики окна.</param>
		void OnUnload(System.Guid id, IEnumerable<IWindowEventsSubscriber> subscribers);
	}
}
