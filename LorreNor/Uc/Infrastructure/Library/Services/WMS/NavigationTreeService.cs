/*
 * Forwards requests to show the favorites, tasks, help and source trees to one
 * INavigationTreeProvider found among the work item's providers. The provider is looked up on
 * first use and then cached for the life of the service.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;

using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services.WMS
{
    internal class NavigationTreeService : INavigationTreeService
    {
        private readonly WorkItem workItem;
        /// <summary>
        /// Stays null until the first successful lookup in NavigationTreeProvider and is never
        /// reset, so a provider added later is not picked up.
        /// </summary>
        private INavigationTreeProvider provider;

        [InjectionConstructor]
        public NavigationTreeService(WorkItem workItem)
        {
            this.workItem = workItem;
        }

        #region INavigationTreeService Members

        public void ShowFavoritesTree()
        {
            NavigationTreeProvider.ShowFavoritesTree();
        }

        public void ShowTasksTree()
        {
            NavigationTreeProvider.ShowTasksTree();
        }

        public void ShowHelpTree()
        {
            NavigationTreeProvider.ShowHelpTree();
        }

        public void ShowSourceTree(NavigationNodeContext node)
        {
            NavigationTreeProvider.ShowSourceTree(node);
        }

        #endregion

        private INavigationTreeProvider NavigationTreeProvider
        {
            get
            {
                if (provider == null)
                {
                    // Exactly one provider must be found: zero, or more than one, raises
                    // InvalidOperationException. Because provider stays null after a throw, the
                    // next call repeats the lookup.
                    IEnumerable<INavigationTreeProvider> providers = workItem.Providers.GetProviders<INavigationTreeProvider>(SearchMode.Up);
                    // ToList materialises the sequence once, so the count checks and indexing do
                    // not enumerate it again.
                    var ls = providers.ToList();
                    if (ls.Count == 0)
                        throw new System.InvalidOperationException("Провайдер INavigationTreeProvider не зарегистрирован");
                    if (ls.Count > 1)
                        throw new System.InvalidOperationException("Провайдер INavigationTreeProvider должен быть только один");
                    provider = ls[0];
                }

                return provider;
            }
        }
    }
}
