namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Журнал событий для подсистемы.
	/// </summary>
	public interface IUcEventLogService
	{
		/// <summary>
		/// Регистрирует событие в журнале от имени подсистемы.
		/// </summary>
		void RegisterEntry(UcEventLogEntry logEntry);
	}
}
