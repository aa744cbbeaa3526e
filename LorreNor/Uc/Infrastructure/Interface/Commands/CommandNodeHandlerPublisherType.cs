namespace LorreNor.Uc.Infrastructure.Interface.Commands
{
	/// <summary>
	/// Тип слушателя команд.
	/// </summary>
	public enum CommandNodeHandlerPublisherType
	{
		/// <summary>
		/// Обработчик выполнения команды.
		/// </summary>
		Execute,

		/// <summary>
		/// Обработчик изменения состояния команды.
		/// </summary>
		ChangeStatus
	}
}
