/*
 * Runs background-worker tasks on the .NET thread pool, accepts no other execution mode and always
 * reports itself alive.
 */
using System.Threading;

namespace LorreNor.GenericPlatform
{
    internal sealed class ThreadPoolTaskScheduler : AbstractTaskScheduler
    {
        #region Constructors

        public ThreadPoolTaskScheduler(GenericTasksManager manager)
            : base(manager)
        {
        }

        #endregion Constructors

        /// <summary>
        /// Всегда доступен.
        /// </summary>
        public override bool IsAlive
        {
            get
            {
                return true;
            }
        }

        public override bool CheckSupport(GenericTaskExecutionMode executionMode)
        {
            return GenericTaskExecutionMode.BackgroundWorker == executionMode;
        }

        public override bool QueueUserWorkItem(ITaskInstanceInternal taskInstance, AbstractTaskFactory taskOwner, WaitCallback callback, TaskContext taskContext)
        {
            GenericTaskExecutionMode executionMode = taskInstance.ExecutionMode;
            if (GenericTaskExecutionMode.BackgroundWorker != executionMode)
            {
                return false;
            }

            // The context is passed as the work-item state, which the task's callback expects to
            // be its own context.
            return ThreadPool.QueueUserWorkItem(callback, taskContext);
        }
    }
}
