namespace LorreNor.CorLib.Uc
{
	/// <summary>
	/// Состояние печати.
	/// </summary>
	public enum ContentPrintState
	{
		/// <summary>
		/// Неопределен.
		/// </summary>
		None,
		/// <summary>
		/// Печать не начиналась.
		/// </summary>
		NotStarted,
		/// <summary>
		/// Идет процесс печати.
		/// </summary>
		InProgress,
		/// <summary>
		/// Печать закончена.
		/// </summary>
		Finished,
		/// <summary>
		/// Ошибка печати.
		/// </summary>
		Error
	}
}
