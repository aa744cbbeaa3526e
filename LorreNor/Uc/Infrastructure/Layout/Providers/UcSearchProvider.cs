/*
 * Finds tree nodes whose text contains an expression, ignoring case, and returns one match per
 * call. SearchFirst clears the pass state and starts after the selected node or at the first root;
 * SearchNext resumes after the previous result. SearchInTree scans the start node's subtree, then
 * its later siblings, then each ancestor's later siblings, and then wraps to the first root. The
 * shared fields startNode, somethingFound and cycle stop a pass that returns to its start with no
 * hit. SetFocus then shows, selects and scrolls to a result's node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Search;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Infragistics.Win.UltraWinTree;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Layout.Providers
{
	#region UcSearchProvider

	sealed class UcSearchProvider : ISearchProvider
	{
		#region private fields

		/// <summary>
		/// Sources fills this lazily on first read with the single scenario-tree entry.
		/// </summary>
		private readonly List<SearchSource> sources = new List<SearchSource>();
		/// <summary>
		/// The node where the current pass began; reaching it again before any match sets cycle. It
		/// stays null until SearchFirst takes a selection or SearchInSubTree records the first node
		/// it visits.
		/// </summary>
		private UltraTreeNode startNode;
		/// <summary>
		/// The tree chosen by the last SearchFirst. GetStartNode and SetFocus throw while it is
		/// still null, and so does SearchNext, because it calls GetStartNode.
		/// </summary>
		private UltraTree activeTree;
		private readonly WorkItem rootWorkItem;
		private readonly ScenarioViewPresenter presenter;
		
		/// <summary>
		/// True once any match has been found since the last reset. From then on, revisiting
		/// startNode no longer counts as a cycle, so later passes wrap around and keep returning
		/// matches.
		/// </summary>
		private bool somethingFound;
		private bool cycle;
		/// <summary>
		/// SearchNext clears the found and cycle flags when the new expression differs from this
		/// value or this value is empty.
		/// </summary>
		private string lastExpression = string.Empty;

		#endregion private fields

		#region public UcSearchProvider

		public UcSearchProvider(WorkItem workItem, ScenarioViewPresenter presenter)
		{
			rootWorkItem = workItem;
			this.presenter = presenter;
		}

		#endregion public UcSearchProvider

		#region private properties

		private UltraTree ScenarioTree
		{
			get { return presenter.ScenarioView.scenarioTree; }
		}

		private UltraTree FavoriteTree
		{
			get { return presenter.FavoriteView.favoriteTree; }
		}
		
		private UltraTree HelpTree
		{
			get { return presenter.HelpView.scenarioTree; }
		}

		#endregion private properties

		#region public properties

		#region internal class SearchSourseKeys

		internal class SearchSourseKeys
		{
			internal const string ScenarioTree = "ScenarioTree";
			internal const string HelpTree = "HelpTree";
			internal const string FavorieTree = "FavorieTree";

		}

		#endregion internal class SearchSourseKeys

		public List<SearchSource> Sources
		{
			get
			{
				// The scenario-tree source is added only while the list is empty, so repeated
				// reads return the same single entry.
				if (sources.Count == 0)
					sources.Add(new SearchSource(string.Empty, SearchSourseKeys.ScenarioTree, "Дерево задач", "Поиск по дереву задач"));
				return sources;
			}
		}
		#endregion public properties

		#region public methods

		public IEnumerable<SearchResult> SearchAllIn(List<SearchSource> pSources, SearchOptions options, string expression)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Resets the pass state so a new search never inherits a cycle, and returns false at once
		/// for an empty tree. A selected node becomes startNode, and the scan begins at its
		/// successor. When the pass comes back to that node, it sets cycle without testing its
		/// text, so a selected node that is the only match is never reported.
		/// </summary>
		public bool SearchFirst(SearchSource source, SearchOptions options, string expression, out SearchResult result)
		{
			result = null;
			startNode = null;
			somethingFound = false; 
			cycle = false;

			activeTree = GetSearchSource(source);

			if (activeTree.Nodes.Count == 0)
				return false;

			UltraTreeNode currNode;
		    
			if (activeTree.SelectedNodes.Count > 0)
			{
				startNode = activeTree.SelectedNodes[0];

				currNode = GetStartNode(startNode.Key);
			}
			else
			{
				currNode = activeTree.Nodes[0];
			}

			lastExpression = expression;

			return Search(source, currNode, expression, out result);
		}

		/// <summary>
		/// Searches previous.Source, starting at the node after previous.Key. A changed expression
		/// clears somethingFound and cycle but keeps startNode, so the cycle check still uses the
		/// start of the SearchFirst pass. A null previous returns false without searching, but
		/// GetStartNode still runs and throws if no tree was chosen.
		/// </summary>
		public bool SearchNext(SearchResult previous, SearchOptions options, string expression, out SearchResult result)
		{
			result = null;

			if (lastExpression != expression || String.IsNullOrEmpty(lastExpression))
			{
				lastExpression = expression;
				somethingFound = false;
				cycle = false;
			}

		    string prevKey = null;

			if (previous != null)
				prevKey = previous.Key;
			
			var currNode = GetStartNode(prevKey);

			return (previous != null && Search(previous.Source, currNode, expression, out result));
		}

		/// <summary>
		/// Throws when the result is null, when no tree was chosen, or when the key is not in the
		/// active tree. A NavigationTreeNode whose context source matches the task or help source
		/// switches the visible tree, and so does any FavoriteTreeNode. The node is then selected,
		/// made active and refreshed before BringIntoView scrolls to it.
		/// </summary>
		public bool SetFocus(SearchResult searchResult)
		{
			if (searchResult == null)
				throw new ArgumentNullException("searchResult", "Не передан результат поиска");

			if (activeTree == null)
				throw new InvalidOperationException("Дерево поиска не определено");

			string key = searchResult.Key;
			var node = activeTree.GetNodeByKey(key);

			if (node == null)
				throw new ArgumentException("Соответствующий переданному ключу узел в дереве не найден");

			var navNode = node as NavigationTreeNode;
			if (navNode != null)
			{
				if (navNode.NodeContext.Source == "NavigationNodeSource: LorreNor.UnifiedClient.TaskSource")
					rootWorkItem.Services.Get<INavigationTreeService>().ShowTasksTree();
				else if (navNode.NodeContext.Source == "NavigationNodeSource: LorreNor.UnifiedClient.HelpSource")
					rootWorkItem.Services.Get<INavigationTreeService>().ShowHelpTree();
			}
			else if (node is FavoriteTreeNode)
			{
				rootWorkItem.Services.Get<INavigationTreeService>().ShowFavoritesTree();
			}
			
			activeTree.SelectedNodes.AddRange(new[] { node }, true);
            
			node.Selected = true;
			activeTree.ActiveNode = node;
		    
			activeTree.Refresh();
			node.BringIntoView();

			return true;
		}
		#endregion public methods

		#region private methods

		#region documentation
		/// <summary>
		/// Определяет начальный узел, в зависимости от переданного ключа
		/// При пустом ключе - корневой
		/// </summary>
		/// <param name="nodeKey">ключ узла</param>
		#endregion
		private UltraTreeNode GetStartNode(string nodeKey)
		{
			if (activeTree == null)
				throw new InvalidOperationException("Дерево поиска не определено");

			// An empty key in a non-empty tree starts at the first root without any lookup; an
			// unknown key also falls back to the first root.
			if (string.IsNullOrEmpty(nodeKey) && activeTree.Nodes != null && activeTree.Nodes.Count > 0)
				return activeTree.Nodes[0];

			var currNode = activeTree.GetNodeByKey(nodeKey);  
			
			if (currNode == null) return activeTree.Nodes[0];
			// Returns the node that follows currNode in depth-first order. That is its first
			// child, else its next sibling, else the next sibling of the nearest ancestor that has
			// one, else the first root. Example: with roots A{A1, A2} and B, key A1 gives A2, and
			// key A2 gives B.
			if (currNode.HasNodes)
			{
				return currNode.Nodes[0];
			}
			if (currNode.HasSibling(NodePosition.Next))
			{
				return (currNode.GetSibling(NodePosition.Next));
			}
			if (!currNode.IsRootLevelNode)
			{
				for (var p = currNode.Parent; p != null; p = p.Parent)
				{
					if (p.HasSibling(NodePosition.Next))
					{
						return (p.GetSibling(NodePosition.Next));
					}
				}
				return activeTree.Nodes[0];
			}
			return activeTree.Nodes[0];
		}

		private bool Search(SearchSource source, UltraTreeNode pStartNode, string expression, out SearchResult result)
		{
			result = null;
		    UltraTreeNode foundNode;

			// The expression is lowercased once here and each node text is lowercased in
			// SearchInSubTree, so matching is a substring test that ignores case. The found node
			// is cast to INavigationNode for its UfName and Address, so a matching node that does
			// not implement that interface throws InvalidCastException.
			if (SearchInTree(pStartNode, expression.ToLower(), out foundNode))
			{
				result = new SearchResult(source, foundNode.Key, ((INavigationNode)foundNode).NodeContext.UfName, ((INavigationNode)foundNode).NodeContext.Address);
				return true;
			}

			return false;
		}

		#region documentation
		/// <summary>
		/// Алгоритм поиска
		/// </summary>
		#endregion
		private bool SearchInTree(UltraTreeNode node, string expression, out UltraTreeNode foundNode)
		{
			//если  узел  найден
			if (SearchInSubTree(node, expression, out foundNode))
				return true;
			//если произошел цикл, дальше искать нет смысла
			if (cycle)
				return false;
			//если искомый узел не является дочерним для текущего узла, 
			//ищем в его следующих ветвях
			if (SearchInSiblings(node, expression, out foundNode))
				return true;
			//если произошел цикл, дальше искать нет смысла
			if (cycle)
				return false;
			
			//ищем по наследникам родителя
			if (!node.IsRootLevelNode)
			{
				// Scans the later siblings of each ancestor up to root level, together with their
				// subtrees, which carries the depth-first order past the end of the current
				// branch. The final step recurses from the first root; when nothing matches, only
				// the cycle flag, set once that pass reaches startNode again, ends the recursion.
				for (var p = node.Parent; p != null; p = p.Parent)
				{
					if (SearchInSiblings(p, expression, out foundNode))
						return true;
				}
			}
			//если произошел цикл, дальше искать нет смысла
			if (cycle)
				return false;
			
			//ищем с начала дерева 
			return SearchInTree(activeTree.Nodes[0], expression, out foundNode);
		}

		#region documentation
		/// <summary>
		/// Поиск в дереве
		/// </summary>
		#endregion
		private bool SearchInSubTree(UltraTreeNode node, string expression, out UltraTreeNode foundNode)
		{
			// The node is tested before its children, so matches come in pre-order. The cycle test
			// runs before the match test, so startNode is never reported while nothing has been
			// found. With no start recorded, the first node visited becomes the start of the pass.
			foundNode = null;
			//признак зацикливания 
			//- первый найденный элемент == ненулевой текущий элемент, 
			//и до этого еще не нашли результат
			if (node == startNode && node != null && !somethingFound)
			{
				cycle = true;
				return false;
			}

			//определяем стартовый элемент только 1 раз для всего дерева
			if (startNode == null)
				startNode = node;

			//если текущий элемент - результат, выходим
			if (node != null && node.Text.ToLower().Contains(expression))
			{
				somethingFound = true;
				foundNode = node;
				return true;
			}

			//если у элемента есть наследники, проверяем их на соответствие
			if (node != null && node.HasNodes)
			{
				foreach (UltraTreeNode n in node.Nodes)
				{
					if (SearchInSubTree(n, expression, out foundNode))
						return true;
				}
			}

			return false;
		}

		#region documentation
		/// <summary>
		/// Ищет в соседних ветвях указанного элемента
		/// </summary>
		#endregion
		private bool SearchInSiblings(UltraTreeNode node, string expression, out UltraTreeNode foundNode)
		{
			// Only the later siblings are searched, each with its whole subtree; earlier siblings
			// are reached through the wrap to the first root.
			foundNode = null;
			if (!node.HasSibling(NodePosition.Next))
				return false;

			for (var p = node.GetSibling(NodePosition.Next); p != null; p = p.GetSibling(NodePosition.Next))
			{
				if (SearchInSubTree(p, expression, out foundNode))
					return true;
			}

			return false;
		}

		private UltraTree GetSearchSource(SearchSource source)
		{
			// Only the scenario-tree key maps to a tree, and any other key, including the help and
			// favorites keys, throws.
			UltraTree result = (source.Key == SearchSourseKeys.ScenarioTree) ? ScenarioTree : null;
			if (result == null)
				throw new InvalidOperationException("Ошибка получения источника поиска " + source.UfName + ", ключ источника " + source.Key);
			return result;
		}
		#endregion private methods
	}
	#endregion UcSearchProvider
}
