namespace LorreNor.Uc.Infrastructure.Layout
{
	/// <summary>
	/// Уровни сообщений профилирования, с которыми представления оболочки записывают перехваченные ими ошибки.
	/// </summary>
	internal static class HandlingPriority
	{
		/// <summary>
		/// Без приоритета: запись пишется с нулевым уровнем сообщения.
		/// </summary>
		public const int None = 0;
	}
}
