using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Library.Providers
{
	/// <summary>
	/// Favourites store for navigation pages. Add takes a navigation node context, while Remove
	/// takes the stored FavoriteNodeInfo. Update rebuilds the tree.
	/// </summary>
	internal interface IFavoriteTreeProvider
	{
		/// <summary>
		/// Добавление страницы в избранное.
		/// </summary>
		/// <param name="nodeContext">Страница для добавления в избранное.</param>
		void Add(NavigationNodeContext nodeContext);

		/// <summary>
		/// Удаление из списка избранного.
		/// </summary>
		/// <param name="node">Информация по узлу для удаления.</param>
		void Remove(FavoriteNodeInfo node);

		/// <summary>
		/// Получение избранных страниц.
		/// </summary>
		List<FavoriteNodeInfo> GetFavoriteNodes();

		/// <summary>
		/// Обновление дерева.
		/// </summary>
		void Update();
	}
}
