namespace LorreNor.ThesAccess.Controls
{
	/// <summary> Источник заголовка </summary>
	public enum CaptionSource
	{
		/// <summary> Задается вручную </summary>
		Manual = 0,

		/// <summary> Берется из конфигурации </summary>
		Config = 1
	}
}
