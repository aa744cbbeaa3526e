/*
 * Shows the favourites, help or task tree by activating the matching view of the shared
 * ScenarioViewPresenter in the task pane workspace. The WorkItem and presenter come in through the
 * injection constructor and are the only state kept. ShowSourceTree first selects the given node
 * in its tree, then shows that tree.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using IWorkspace = Microsoft.Practices.CompositeUI.IWorkspace;

namespace LorreNor.Uc.Infrastructure.Layout.Providers
{
    /// <summary>
    /// One instance serves as both the provider and the service, so both interfaces reach the same
    /// presenter and WorkItem.
    /// </summary>
    internal class NavigationTreeProvider : INavigationTreeProvider, INavigationTreeService
    {
        private readonly WorkItem workItem;
        private readonly ScenarioViewPresenter presenter;

	    [InjectionConstructor]
	    public NavigationTreeProvider(WorkItem workItem, ScenarioViewPresenter presenter)
	    {
		    this.workItem = workItem;
		    this.presenter = presenter;
	    }

        #region Implementation of INavigationTreeService

        public void ShowFavoritesTree()
        {
            Show(presenter.FavoriteView);
        }

        public void ShowHelpTree()
        {
            Show(presenter.HelpView);
        }

        public void ShowSourceTree(NavigationNodeContext node)
        {
            // The exact Source string picks the tree. For any other source nothing is selected and
            // no view is shown.
            if (node.Source == "NavigationNodeSource: LorreNor.UnifiedClient.TaskSource")
            {
                presenter.SelectScenarioTreeNode(node);
                Show(presenter.ScenarioView);
            }
            else if (node.Source == "NavigationNodeSource: LorreNor.UnifiedClient.HelpSource")
            {
                presenter.SelectHelpTreeNode(node);
                Show(presenter.HelpView);
            }
        }

        public void ShowTasksTree()
        {
            Show(presenter.ScenarioView);
        }
        #region private
        private void Show(object view)
        {
            // Every tree view is shown by activating it in the workspace registered as
            // "TaskpaneWorkspace". If that workspace is absent, the indexer's behaviour applies.
            var workspace = workItem.Workspaces["TaskpaneWorkspace"];
            workspace.Activate(view);
        }
        #endregion
        #endregion
        public void UnRegister()
        {
        }
    }
}
