namespace LanneTra.SharedConfig
{
	/// <summary>
	/// Структура описывающая информацию о файле конфигурации.
	/// </summary>
	public sealed class StorageInfo
	{
		/// <summary>
		/// Only code in this assembly can create instances; all three values are stored as given,
		/// without checks.
		/// </summary>
		internal StorageInfo(int format, long zeroTime, long zeroVersion)
		{
			this.Format = format;
			this.ZeroTime = zeroTime;
			this.ZeroVersion = zeroVersion;
		}

		/// <summary>Формат конфигурации.</summary>
		public int Format { get; }
		/// <summary>Дата начала записи.</summary>
		public long ZeroTime { get; }
		/// <summary>Номер версии первой обновлённой записи.</summary>
		public long ZeroVersion { get; }
	}
}
