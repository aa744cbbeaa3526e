namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
	/// <summary>
	/// Категория сообщения пользователю.
	/// </summary>
	public enum MessageCategory
	{
		/// <summary>
		/// Информация.
		/// </summary>
		Info,

		/// <summary>
		/// Предупреждение, требующее внимания.
		/// </summary>
		Exclamation,

		/// <summary>
		/// Предупреждение.
		/// </summary>
		Warning,

		/// <summary>
		/// Ошибка.
		/// </summary>
		Error,

		/// <summary>
		/// Вопрос.
		/// </summary>
		Question,

		/// <summary>
		/// Предложение повторить действие.
		/// </summary>
		RETRY
	}

	/// <summary>
	/// Способ показа сообщения пользователю.
	/// </summary>
	public enum MessageDisplayMode
	{
		/// <summary>
		/// Окно сообщения.
		/// </summary>
		ShowMessage,

		/// <summary>
		/// Окно сообщения с подробностями.
		/// </summary>
		ShowDetails,

		/// <summary>
		/// Всплывающее оповещение.
		/// </summary>
		ShowAlert,

		/// <summary>
		/// Подсказка.
		/// </summary>
		ToolTip,

		/// <summary>
		/// Сообщение в окне.
		/// </summary>
		WindowMessage,

		/// <summary>
		/// Модальное окно.
		/// </summary>
		Modal,

		/// <summary>
		/// Всплывающее уведомление.
		/// </summary>
		PopupNotification,

		/// <summary>
		/// Показ, определяемый поставщиком.
		/// </summary>
		Custom,

		/// <summary>
		/// Простой текст.
		/// </summary>
		Plain
	}

	/// <summary>
	/// Стиль индикатора хода выполнения (значения совпадают с System.Windows.Forms.ProgressBarStyle).
	/// </summary>
	public enum UcProgressBarStyle
	{
		/// <summary>
		/// Блоки.
		/// </summary>
		Blocks = 0,

		/// <summary>
		/// Непрерывная полоса.
		/// </summary>
		Continuous = 1,

		/// <summary>
		/// Бегущая полоса.
		/// </summary>
		Marquee = 2
	}
}
