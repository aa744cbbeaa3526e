using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Layout
{
	/// <summary>
	/// Узел дерева панели задач, отображающий узел навигации.
	/// </summary>
	internal interface INavigationNode
	{
		/// <summary>
		/// Контекст узла навигации.
		/// </summary>
		NavigationNodeContext NodeContext { get; }

		/// <summary>
		/// Установка изображения узла.
		/// </summary>
		void SetNodeImage(IUcResourceManagersService resourceManagersService);
	}
}
