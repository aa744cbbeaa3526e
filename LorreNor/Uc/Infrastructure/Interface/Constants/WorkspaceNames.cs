/*
 * Holds five workspace names, each equal to its field name, for the layout, window, task window,
 * toolbar and task pane workspaces.
 */
namespace LorreNor.Uc.Infrastructure.Interface.Constants
{
    public class WorkspaceNames
    {

        public const string LayoutWorkspace = "LayoutWorkspace";


        public const string WindowWorkspace = "WindowWorkspace";


        public const string TaskWindowWorkspace = "TaskWindowWorkspace";


        public const string ToolbarWorkspace = "ToolbarWorkspace";


        public const string TaskpaneWorkspace = "TaskpaneWorkspace";

    }
}
