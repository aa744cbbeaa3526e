using System.Windows.Forms;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис сообщений пользователю.
	/// </summary>
	public interface IUcMessageService
	{
		/// <summary>
		/// Показ сообщения всеми поставщиками, которые его поддерживают.
		/// </summary>
		void Show(MessageInfoContext message);

		/// <summary>
		/// Показ информационного сообщения.
		/// </summary>
		void ShowInfo(MessageInfoContext message);

		/// <summary>
		/// Показ предупреждения.
		/// </summary>
		void ShowExclamation(MessageInfoContext message);

		/// <summary>
		/// Показ сообщения об ошибке.
		/// </summary>
		void ShowError(MessageInfoContext message);

		/// <summary>
		/// Показ вопроса; возвращает выбор пользователя.
		/// </summary>
		DialogResult ShowQuestion(MessageInfoContext message);
	}
}
