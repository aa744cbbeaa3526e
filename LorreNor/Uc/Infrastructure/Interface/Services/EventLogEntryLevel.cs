namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Уровень записи журнала событий (кому адресована запись).
	/// </summary>
	public enum EventLogEntryLevel
	{
		/// <summary>
		/// Пользователь.
		/// </summary>
		User,

		/// <summary>
		/// Администратор.
		/// </summary>
		Administrator
	}
}
