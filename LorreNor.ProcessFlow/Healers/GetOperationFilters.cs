namespace LorreNor.ProcessFlow.Healers
{
	/// <summary>
	/// Параметры, задающие критерии отбора экземпляров операций
	/// </summary>
	public sealed class GetOperationFilters
	{
		/// <summary>
		/// Фильтр по успешно завершённым операциям.
		/// </summary>
		public bool ExcludeCompleted;

		/// <summary>
		/// Фильтр по удаленным по метаданным операциям.
		/// </summary>
		public bool ExcludeIsMetadataDeleted;

		/// <summary>
		/// Фильтр по сломанным операциям.
		/// </summary>
		public bool OnlyBroken;

		/// <summary>
		/// Фильтр по операциям в карантине.
		/// </summary>
		public bool OnlyQuarantine;

		/// <summary>
		/// Возвращает новый фильтр, не накладывающий ограничений (все признаки сброшены).
		/// </summary>
		public static GetOperationFilters All
		{
			get
			{
				// A new instance is returned on each call, so a caller may change its fields
				// without affecting other callers. The explicit false values equal the field
				// defaults.
				return new GetOperationFilters
					{
						ExcludeCompleted = false,
						ExcludeIsMetadataDeleted = false,
						OnlyBroken = false,
						OnlyQuarantine = false
					};
			}
		}
	}
}
