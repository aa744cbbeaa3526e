namespace LorreNor.ProcessFlow.Healers
{
	/// <summary>
	/// Параметры, задающие критерии отбора экземпляров рабочих процессов
	/// </summary>
	public sealed class GetWorkProcessFilters
	{
		/// <summary>
		/// Фильтр по успешно завершённым рабочим процессам.
		/// </summary>
		public bool ExcludeCompleted;

		/// <summary>
		/// Фильтр по принудительно завершённым рабочим процессам.
		/// </summary>
		public bool ExcludeTerminated;

		/// <summary>
		/// Фильтр по сломанным рабочим процессам.
		/// </summary>
		public bool OnlyBroken;

		/// <summary>
		/// Фильтр по рабочим процессам в карантине.
		/// </summary>
		public bool OnlyQuarantine;

		/// <summary>
		/// Возвращает новый фильтр, не накладывающий ограничений (все признаки сброшены).
		/// </summary>
		public static GetWorkProcessFilters All
		{
			get
			{
				// A new instance is returned on each call, so a caller may change its fields
				// without affecting other callers. The explicit false values equal the field
				// defaults.
				return new GetWorkProcessFilters
					{
						ExcludeCompleted = false,
						ExcludeTerminated = false,
						OnlyBroken = false,
						OnlyQuarantine = false
					};
			}
		}
	}
}
