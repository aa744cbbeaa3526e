namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
	/// <summary>
	/// Причина закрытия окна.
	/// </summary>
	public enum WindowCloseReason
	{
		/// <summary>
		/// Закрывается приложение.
		/// </summary>
		CloseApplication,

		/// <summary>
		/// Закрывается само окно.
		/// </summary>
		CloseThisWindow
	}

	/// <summary>
	/// Инициатор закрытия окна.
	/// </summary>
	public enum WindowCloseOriginator
	{
		/// <summary>
		/// Инициатор не известен.
		/// </summary>
		Unknown,

		/// <summary>
		/// Пользователь.
		/// </summary>
		User
	}

	/// <summary>
	/// Режим закрытия окна.
	/// </summary>
	public enum WindowCloseMode
	{
		/// <summary>
		/// Окно может отказаться от закрытия.
		/// </summary>
		Normal,

		/// <summary>
		/// Окно закрывается принудительно, отказ не учитывается.
		/// </summary>
		Force,

		/// <summary>
		/// Закрытие запрещено.
		/// </summary>
		Forbidden
	}
}
