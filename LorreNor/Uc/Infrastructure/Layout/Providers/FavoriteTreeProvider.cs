using System;
using System.Collections.Generic;
using System.Linq;
using LorreNor.Instrumentation;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Layout.Providers.Options;
using LorreNor.Uc.Infrastructure.Library.Providers;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
namespace LorreNor.Uc.Infrastructure.Layout.Providers
{
    /// <summary>
    /// Сервис для доступа к настоящим и устаревшим значениям опций
    /// </summary>
    internal class FavoriteTreeProvider : IFavoriteTreeProvider
    {
        private const string FavoritesOptionName = "favorites";
        private const string OptionName = "favoritesTree";

        private readonly IInstrumentationService instrumentationService;
        private readonly NewFavoriteOptionsContainer options;

		public FavoriteTreeProvider(WorkItem workItem)
        {
            if (workItem == null)
                throw new ArgumentNullException("workItem");

            this.instrumentationService = workItem.Services.Get<IInstrumentationService>(true);
            var optionsService = workItem.Services.Get<IUcSmartOptionsService>(true);

            // Есть ли новая опция с таким же именем?
            options = optionsService.GetOrAddOptions(new NewFavoriteOptionsContainer());

            // Если опция только что создана, пытаемся пересоздать её по устаревшей версии
            if (options.IsNewlyCreated() || options.FavoriteNodes.Count == 0)
            {
                // Migration runs only when the new option is new or empty, and only from a legacy
                // container that has not been discarded yet. Marking it discarded stops an emptied
                // favourites list from being refilled from the old data on the next start.
                var legacyContainer = optionsService.GetOrAddOptions(new FavoriteOptionsContainer());
                if (!legacyContainer.Discarded)
                {
                    DeriveOptionsFromLegacy(legacyContainer);
                    // Опция была изменена, в обязательном порядке сохранить её!
                    options.SetModified();
                    // И отметить устаревшую опцию соответствующим образом
                    legacyContainer.Discarded = true;
                    legacyContainer.SetModified();
                }
            }
        }

        /// <summary>
        /// Создать новую версию опций на основе устаревшей
        /// 
        /// Примечание: Генерация айдишников (ниже, Guid.NewGuid()) требуется, т.к. Айдишников в устаревшей версии может
        /// не быть вообще, либо не быть правильных. Получившийся список будет использоваться как основа для дальнейшей работы
        /// с опцией избранного
        /// 
        /// </summary>
        private void DeriveOptionsFromLegacy(FavoriteOptionsContainer legacyContainer)
        {
            // Legacy nodes are processed in OrderId order, so siblings keep their old relative
            // order in the new tree. The subtraction comparer assumes OrderId values small enough
            // that their difference does not overflow int.
            var legacyNodes= new List<LegacyFavoriteNodeInfo>(legacyContainer.FavoriteNodes);
            legacyNodes.Sort((n1, n2)=> n1.OrderId- n2.OrderId);
            
            // Новые узлы, мапятся по ключу старых узлов
            var nodeMap = new Dictionary<string, FavoriteNodeInfo>(StringComparer.OrdinalIgnoreCase);
            // Временный список узлов для результата
            var favoriteNodes = new List<FavoriteNodeInfo>();
            
            // Выгребаем все узлы из списка устаревших, напихивая нового в результат
            int counter= legacyNodes.Count;
            // Необходимо учесть, что может быть каскадное добавление. В этом случае
            // исходный список нужно разруливать на несколько заходов циклом
            for (int loopCounter = 0; loopCounter < 100; loopCounter++)
            {
                // counter holds how many legacy nodes are still unplaced; once it reaches zero
                // every node has been converted and further passes are skipped.
                if (counter <= 0)
                    break;
                for (int i = 0; i < legacyNodes.Count; i++)
                {
                    var legacyNode = legacyNodes[i];
                    // Placed nodes are nulled out in the list, so later passes skip them instead
                    // of adding them twice.
                    if (legacyNode == null)
                        continue;

                    // Узел найден?
                    FavoriteNodeInfo parentNode = null;
                    // A node with a ParentKey waits for a later pass until its parent has been
                    // placed. A node with no ParentKey goes at the root.
                    if (!string.IsNullOrEmpty(legacyNode.ParentKey)
                        && (!nodeMap.TryGetValue(legacyNode.ParentKey, out parentNode))) continue;

                    // Является ли узел папкой?
                    var isFolder = legacyNode.NodeKey.Contains(@"/UiUnitFolders/") || legacyNode.NodeKey.Contains(@"/PfTasks/");

                    if (isFolder)
                    {
                        // A folder keeps its NodePath as its address, while a leaf below uses its
                        // NodeKey. Every node gets a fresh Instance, because the legacy data may
                        // lack usable ids.
                        var node = new FavoriteNodeInfo
                        {
                            Address = legacyNode.NodePath,
                            Instance = Guid.NewGuid(),
                            IsFolder = true,
                            UserNotes = legacyNode.UserNotes,
                            Source = legacyNode.Source,
                            Nodes = new List<FavoriteNodeInfo>()
                        };
                        if (parentNode == null)
                        {
                            favoriteNodes.Add(node);
                        }
                        else
                        {
                            parentNode.Nodes.Add(node);
                        }
                        // Only folders are registered by NodeKey, so only folders can act as
                        // parents. The map ignores case, so parent keys that differ only in case
                        // still match.
                        nodeMap[legacyNode.NodeKey] = node;
                    }
                    else
                    {
                        var node = new FavoriteNodeInfo
                        {
                            Address = legacyNode.NodeKey,
                            Instance = Guid.NewGuid(),
                            UserNotes = legacyNode.UserNotes,
                            Source = legacyNode.Source
                        };
                        if (parentNode == null)
                        {
                            favoriteNodes.Add(node);
                        }
                        else
                        {
                            parentNode.Nodes.Add(node);
                        }
                    }
                    counter--;
                    legacyNodes[i] = null;
                }
            }

            // The migrated list replaces the current favourites as a whole rather than being
            // merged into them.
            options.FavoriteNodes = favoriteNodes;
        }

        #region IFavoriteTreeProvider

        void IFavoriteTreeProvider.Update()
        {
            options.SetModified();
        }

        List<FavoriteNodeInfo> IFavoriteTreeProvider.GetFavoriteNodes()
        {
            return options.FavoriteNodes;
        }

		void IFavoriteTreeProvider.Add(NavigationNodeContext nodeContext)
		{
			var favoriteNodes = options.FavoriteNodes;

			AddInternal(favoriteNodes, nodeContext);

			options.SetModified();
		}

		private void AddInternal(List<FavoriteNodeInfo> parentCollection, NavigationNodeContext nodeContext)
		{
			var isFolder = nodeContext.CanExpand;

			// Addresses are compared ignoring case, so adding the same address twice under one
			// parent reuses the existing node instead of duplicating it.
			var newNode = parentCollection.FirstOrDefault(n => string.Equals(n.Address, nodeContext.Address, StringComparison.OrdinalIgnoreCase));

			if (newNode == null)
			{
				newNode = new FavoriteNodeInfo
				{
					Address = nodeContext.Address,
					Instance = Guid.NewGuid(),
					IsFolder = isFolder,
					UserNotes = String.Empty,
					Source = nodeContext.Source,
					Nodes = isFolder ? new List<FavoriteNodeInfo>() : null
				};
				parentCollection.Add(newNode);
			}
			else
			{
				// An existing folder is emptied and then refilled from nodeContext, so re-adding a
				// folder replaces its children with the current ones.
				if (newNode.IsFolder)
					newNode.Nodes.Clear();
				else if (isFolder)
				{
					newNode.IsFolder = true;
					newNode.Nodes = new List<FavoriteNodeInfo>();
				}
			}

			// Whether to recurse depends on the incoming context's CanExpand, not on the stored
			// node's IsFolder. A stored leaf whose context can now expand has been turned into a
			// folder above.
			if (isFolder && nodeContext.Nodes != null)
			{
				foreach (var child in nodeContext.Nodes)
				{
					AddInternal(newNode.Nodes, child);
				}
			}
		}

		void IFavoriteTreeProvider.Remove(FavoriteNodeInfo nodeToRemove)
        {
            var favoriteNodes = options.FavoriteNodes;
            // The option is marked modified only if a node was actually removed, so removing an
            // unknown node leaves the option unchanged.
            if (RemoveInternal(favoriteNodes, nodeToRemove.Instance)) 
                options.SetModified();
        }

        private bool RemoveInternal(List<FavoriteNodeInfo> favoriteNodes, Guid instance)
        {
            // The search walks the tree depth-first and stops at the first node whose Instance
            // matches. Since Instance values are fresh Guids, at most one node is removed.
            for (var i = favoriteNodes.Count - 1; i >= 0; i--)
            {
                var node = favoriteNodes[i];
                if (node.Instance == instance)
                {
                    favoriteNodes.RemoveAt(i);
                    return true;
                }
                if (node.Nodes!=null && RemoveInternal(node.Nodes, instance))
                    return true;
            }
            return false;
        }

        #endregion

    }
}
