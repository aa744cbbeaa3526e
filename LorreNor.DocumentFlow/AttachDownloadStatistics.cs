namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Сведения о состоянии загрузки вложений в рамках одной операции.
	/// </summary>
	public sealed class AttachDownloadStatistics
	{
		/// <summary>
		/// Количество ошибочных запросов к хранилищу.
		/// </summary>
		public int ErrorCount { get; set; }

		/// <summary>
		/// Количество не найденных в хранилище вложений.
		/// </summary>
		public int NotFoundCount { get; set; }
		/// <summary>
		/// Количество вложений неверных размеров.
		/// </summary>
		public int MismatchCount { get; set; }

		/// <summary>
		/// Количество успешных запросов к хранилищу.
		/// </summary>
		public int SuccessCount { get; set; }
		/// <summary>
		/// Общее количество запросов к хранилищу.
		/// </summary>
		public int TotalCount { get; set; }
	}
}
