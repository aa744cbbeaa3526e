/*
 * Combines several schedulers into one factory. A task is offered to the schedulers in array
 * order, and the first that accepts it runs it. Support is the union of what the schedulers
 * support, and liveness requires every scheduler to be alive.
 */
using System;
using System.Threading;

namespace LorreNor.GenericPlatform
{
    internal sealed class MultipleSchedulerFactory : AbstractTaskFactory
    {
        #region Fields

        private readonly AbstractTaskScheduler[] schedulers;

        #endregion Fields

        #region Constructors

        public MultipleSchedulerFactory(GenericTasksManager genericTasksManager, params AbstractTaskScheduler[] schedulers)
            : base(genericTasksManager)
        {
            // A null array is rejected, but an empty one is allowed. With an empty array IsAlive
            // is true and every queue attempt fails.
            this.schedulers = schedulers ?? throw new ArgumentNullException(nameof(schedulers));
        }

        #endregion Constructors

        #region AbstractTaskFactory

        /// <summary>
        /// The object is alive when all schedulers are alive.
        /// </summary>
        public override bool IsAlive
        {
            get
            {
                for (int i = 0; i < schedulers.Length; i++)
                {
                    AbstractTaskScheduler scheduler = schedulers[i];
                    if (!scheduler.IsAlive)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public override bool QueueTaskForExecuting(ITaskInstanceInternal taskInstance, AbstractTaskFactory owner, WaitCallback callback, TaskContext taskContext)
        {
            GenericTaskExecutionMode executionMode = taskInstance.ExecutionMode;
            for (int i = 0; i < schedulers.Length; i++)
            {
                AbstractTaskScheduler scheduler = schedulers[i];
                // The first scheduler that returns true wins, so array order decides. For example,
                // a UI scheduler listed before the thread pool gets first refusal.
                if (scheduler.QueueUserWorkItem(taskInstance, owner, callback, taskContext))
                {
                    return true;
                }
            }

            // No scheduler accepted the task. The context is marked failed, with the mode name in
            // the message, before false is returned, so the caller can read the reason from the
            // context.
            taskContext.SetFailed(new GenericTaskException("Режим исполнения задания с типом: [" + executionMode.Name + "] не поддерживается данной фабрикой."));
            return false;
        }

        protected override bool CheckSupport(GenericTaskExecutionMode executionMode)
        {
            for (int i = 0; i < schedulers.Length; i++)
            {
                AbstractTaskScheduler scheduler = schedulers[i];
                // Support is any-of: one supporting scheduler is enough.
                if (scheduler.CheckSupport(executionMode))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion AbstractTaskFactory
    }
}
