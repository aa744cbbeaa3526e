using System.ComponentModel;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Подписчик на события окна.
	/// </summary>
	public interface IWindowEventsSubscriber
	{
		/// <summary>
		/// Получение сообщения о загрузке окна.
		/// </summary>
		void OnLoad();

		/// <summary>
		/// Получение сообщения об активации окна.
		/// </summary>
		void OnActivate();

		/// <summary>
		/// Получение сообщения о деактивации окна.
		/// </summary>
		void OnDeactivate();

		/// <summary>
		/// Получение сообщения перед закрытием окна.
		/// </summary>
		/// <param name="closeContext">Контекст закрытия.</param>
		/// <param name="eventArgs">Параметры события закрытия.</param>
		void OnBeforeClosing(WindowCloseContextBase closeContext, CancelEventArgs eventArgs);

		/// <summary>
		/// Получение сообщения о том, что было закрыто дочернее окно.
		/// </summary>
		/// <param name="closeContext">Контекст закрытия.</param>
		void OnChildClosed(WindowCloseContextBase closeContext);

		/// <summary>
		/// Получение сообщения о закрытии окна.
		/// </summary>
		/// <param name="closeContext">Контекст закрытия.</param>
		/// <param name="eventArgs">Параметры события закрытия.</param>
		void OnClosing(WindowCloseContextBase closeContext, CancelEventArgs eventArgs);

		/// <summary>
		/// Получение сообщения о том, что окно было закрыто.
		/// </summary>
		/// <param name="closeContext">Контекст закрытия.</param>
		void OnClosed(WindowCloseContextBase closeContext);

		/// <summary>
		/// Сообщение об огрузке окна от сервиса управления окнами.
		/// </summary>
		void OnUnload();
	}
}
