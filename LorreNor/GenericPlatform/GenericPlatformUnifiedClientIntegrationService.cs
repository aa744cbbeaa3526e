/*
 * Shows a user control in the first task pane workspace found among the top-level work items
 * supplied at construction.
 */
namespace LorreNor.GenericPlatform
{
	using System;
	using Microsoft.Practices.CompositeUI;
	using Microsoft.Practices.CompositeUI.SmartParts;
	using System.Linq;
	using System.Windows.Forms;


	/// <summary>
	/// Позволяет отображать элементы управления в рабочей области панели задач.
	/// </summary>
	sealed class GenericPlatformUnifiedClientIntegrationService : IGenericPlatformUnifiedClientIntegrationService
	{
		/// <summary>
		/// Рабочие области смарт тела верхнего уровня.
		/// </summary>
		private readonly WorkItem[] workspacesWorkItems;


		/// <summary>
		/// Инициализирует экземпляр класса.
		/// </summary>
        public GenericPlatformUnifiedClientIntegrationService(params WorkItem[] workspacesWorkItems)
		{
            this.workspacesWorkItems = workspacesWorkItems;
        }


        /// <summary>
        /// Work items are tried in the order passed. Null entries are skipped, as are those without
        /// a workspace keyed "TaskpaneWorkspace". The first match shows the control and returns
        /// true. The method returns false when none match, which includes an empty array.
        /// </summary>
        public bool TryShowInTaskpaneWorkspace(UserControl userControl, ISmartPartInfo smartPartInfo)
        {
            foreach (var workspace in workspacesWorkItems)
            {
                if (workspace == null)
                {
                    continue;
                }

                // When no key matches, FirstOrDefault on the key/value pairs gives a default pair
                // whose Value is null, which the check below handles.
                var taskpaneWorkspace = workspace.Workspaces.FirstOrDefault(w => "TaskpaneWorkspace".Equals(w.Key)).Value;

                if (taskpaneWorkspace == null)
                {
                    continue;
                }

                taskpaneWorkspace.Show(userControl, smartPartInfo);

                return true;
            }

            return false;
        }
    }
}
