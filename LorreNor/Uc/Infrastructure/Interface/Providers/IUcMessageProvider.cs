using System.Windows.Forms;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Providers
{
	/// <summary>
	/// Поставщик показа сообщений пользователю.
	/// </summary>
	public interface IUcMessageProvider
	{
		/// <summary>
		/// Приоритет поставщика: меньшее значение показывает сообщение раньше.
		/// </summary>
		int Priority { get; }

		/// <summary>
		/// Проверка, показывает ли поставщик такое сообщение.
		/// </summary>
		bool CheckSupportMessage(MessageInfoContext message);

		/// <summary>
		/// Показ сообщения.
		/// </summary>
		/// <param name="message">Сообщение.</param>
		/// <param name="parentForm">Родительская форма.</param>
		void Show(MessageInfoContext message, Form parentForm);
	}
}
