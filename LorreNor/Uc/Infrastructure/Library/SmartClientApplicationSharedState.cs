/*
 * Process-wide statics filled in by SmartClientApplication.AfterShellCreated: the main form, and
 * the UI thread id, which stays -1 until set. GetMainFormTaskFactory creates a task factory for
 * MainForm on its first call and caches it for later calls.
 */
using LorreNor.GenericPlatform;
using System.Windows.Forms;
namespace LorreNor.Uc.Infrastructure.Library
{
    internal static class SmartClientApplicationSharedState
    {
        private static ITaskFactory taskFactory;
        internal static Form MainForm;
        internal static ITaskFactory GetMainFormTaskFactory()
        {
            var localTaskFactory = taskFactory;
            if (localTaskFactory == null)
            {
                var tasksManager = GenericTasksManager.Default;
                localTaskFactory = tasksManager.CreateTaskFactory(MainForm);
            }
            taskFactory = localTaskFactory;
            return localTaskFactory;
        }
        internal static int UiManagedThreadId = -1;
    }
}
