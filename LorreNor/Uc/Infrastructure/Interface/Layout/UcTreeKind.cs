namespace LorreNor.Uc.Infrastructure.Interface.Layout
{
	/// <summary>
	/// Вид дерева панели задач.
	/// </summary>
	public enum UcTreeKind
	{
		/// <summary>
		/// Основное дерево задач.
		/// </summary>
		MainTask,

		/// <summary>
		/// Дерево сценариев.
		/// </summary>
		Scenarios,

		/// <summary>
		/// Избранное.
		/// </summary>
		Favorites,

		/// <summary>
		/// Справка.
		/// </summary>
		Help
	}
}
