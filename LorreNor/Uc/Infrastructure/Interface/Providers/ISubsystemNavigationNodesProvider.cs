using System.Collections.Generic;
using LorreNor.CorLib.Uc.Infrastructure.Interface.Services;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Providers
{
	/// <summary>
	/// Поставщик узлов навигации (дерева задач) подсистемы.
	/// </summary>
	internal interface ISubsystemNavigationNodesProvider
	{
		/// <summary>
		/// Источники узлов навигации, поддерживаемые поставщиком.
		/// </summary>
		string[] GetSupportedNavigationNodeSources();

		/// <summary>
		/// Получение корневых узлов навигации источника.
		/// </summary>
		bool GetRootNavigationNodes(string source, List<NavigationNodeContext> treeNodes, List<TreeNodeDescType> glossaryNodes);

		/// <summary>
		/// Выполнение узла навигации.
		/// </summary>
		IDataContext NavigateEventHandler(NavigationNodeContext context, IDataContext callContext);
	}
}
