using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис переключения деревьев навигации панели задач.
	/// </summary>
	internal interface INavigationTreeService
	{
		/// <summary>
		/// Показать дерево избранного.
		/// </summary>
		void ShowFavoritesTree();

		/// <summary>
		/// Показать дерево задач.
		/// </summary>
		void ShowTasksTree();

		/// <summary>
		/// Показать дерево справки.
		/// </summary>
		void ShowHelpTree();

		/// <summary>
		/// Показать дерево источника узла и выделить узел.
		/// </summary>
		void ShowSourceTree(NavigationNodeContext node);
	}
}
