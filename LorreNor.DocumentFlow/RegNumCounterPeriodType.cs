namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Values are not contiguous: Infinetly is 8, so code must not treat the members as a dense
	/// range from 0 to 4.
	/// </summary>
	public enum RegNumCounterPeriodType
	{
		/// <summary>
		/// Дата последнего сброса и сам сброс задаётся пользователем
		/// </summary>
		Custom = 0,
		/// <summary>
		/// Сброс счётчика ежедневно
		/// </summary>
		Daily = 1,
		/// <summary>
		/// Сброс счётчика еженедельно
		/// </summary>
		Weekly = 2,
		/// <summary>
		/// Сброс счётчика ежемесячно
		/// </summary>
		Monthly = 3,
		/// <summary>
		/// Сброс счётчика ежегодно
		/// </summary>
		Yearly = 4,
		/// <summary>
		/// Счётчик не сбрасывается
		/// </summary>
		Infinetly = 8
	}
}
