namespace LorreNor.Uc
{
	/// <summary>
	/// Вид настроек пользователя; служит расширением файла настроек.
	/// </summary>
	public enum UcOptionType
	{
		/// <summary>
		/// Избранное.
		/// </summary>
		Favorites
	}
}
