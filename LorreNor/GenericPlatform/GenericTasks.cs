using System;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    ///     Статические задание вызывающее методы у <b>UI элементов</b> (например <see cref="System.Windows.Forms.Control" />
    ///     или <see cref="DispatcherObject" />)
    /// </summary>
    internal static class UserInterfaceTask
    {
        /// <summary>
        /// Функция создает задание на основе переданного действия.
        /// </summary>
        /// <param name="action">Действие.</param>
        /// <param name="description">Описание действия.</param>
        /// <returns>Задание.</returns>
        public static IActionTask Create(Action action, string description = null)
        {
            // The overloads below differ only in the delegate shape; all create tasks in
            // UserInterface mode, which run on the owner's UI thread through a UI scheduler.
            return new AbstractTask.ActionTask(GenericTaskExecutionMode.UserInterface, action, description);
        }

        /// <summary>
        /// Функция создает задание на основе переданного действия.
        /// </summary>
        /// <param name="action">Действие.</param>
        /// <param name="description">Описание действия.</param>
        /// <typeparam name="TParameter">Входной параметр.</typeparam>
        /// <returns>Задание.</returns>
        public static IActionTaskWithParameter<TParameter> Create<TParameter>(Action<TParameter> action, string description = null)
        {
            return new AbstractTask.ActionTaskWithParameter<TParameter>(GenericTaskExecutionMode.UserInterface, action, description);
        }

        /// <summary>
        /// Функция создает задание на основе переданного действия.
        /// </summary>
        /// <param name="action">Действие.</param>
        /// <param name="description">Описание действия.</param>
        /// <typeparam name="TResult">Результат работы.</typeparam>
        /// <returns>Задание.</returns>
        public static IFunctionTask<TResult> Create<TResult>(Func<TResult> action, string description = null)
        {
            return new AbstractTask.FunctionTask<TResult>(GenericTaskExecutionMode.UserInterface, action, description);
        }

        /// <summary>
        /// Функция создает задание на основе переданного действия.
        /// </summary>
        /// <param name="action">Действие.</param>
        /// <param name="description">Описание действия.</param>
        /// <returns>Задание.</returns>
        public static IActionTask Create(Action<ITaskContext> action, string description = null)
        {
            return new AbstractTask.ActionTask(GenericTaskExecutionMode.UserInterface, action, description);
        }

        /// <summary>
        /// Функция создает задание на основе переданного действия.
        /// </summary>
        /// <param name="action">Действие.</param>
        /// <param name="description">Описание действия.</param>
        /// <typeparam name="TParameter">Входной параметр.</typeparam>
        /// <returns>Задание.</returns>
        public static IActionTaskWithParameter<TParameter> Create<TParameter>(Action<TParameter, ITaskContext> action, string description = null)
        {
            return new AbstractTask.ActionTaskWithParameter<TParameter>(GenericTaskExecutionMode.UserInterface, action, description);
        }

        /// <summary>
        /// Функция создает задание на основе переданного действия.
        /// </summary>
        /// <param name="action">Действие.</param>
        /// <param name="description">Описание действия.</param>
        /// <typeparam name="TResult">Результат работы.</typeparam>
        /// <returns>Задание.</returns>
        public static IFunctionTask<TResult> Create<TResult>(Func<ITaskContext, TResult> action, string description = null)
        {
            return new AbstractTask.FunctionTask<TResult>(GenericTaskExecutionMode.UserInterface, action, description);
        }
    }

    /// <summary>
    ///     Типизированное статическое задание вызывающее методы у <b>UI элементов</b> (например
    ///     <see cref="System.Windows.Forms.Control" /> или <see cref="DispatcherObject" />)
    /// </summary>
    /// <typeparam name="TResult">Результат.</typeparam>
    public static class UserInterfaceTask<TResult>
    {
        /// <summary>
        ///     Функция создает задание на основе переданного действия.
        /// </summary>
        /// <param name="action">Действие.</param>
        /// <returns>Задание.</returns>
        public static IFunctionTask<TResult> Create(Func<TResult> action, string description = null)
        {
            return new AbstractTask.FunctionTask<TResult>(GenericTaskExecutionMode.UserInterface, action, description);
        }

        /// <summary>
        ///     Функция создает задание на основе переданного действия.
        /// </summary>
        /// <param name="action">Действие.</param>
        /// <typeparam name="TParameter">Параметр.</typeparam>
        /// <returns>Задание.</returns>
        public static IFunctionTaskWithParameter<TResult, TParameter> Create<TParameter>(Func<TParameter, TResult> action, string description = null)
        {
            return new AbstractTask.FunctionTaskWithParameter<TResult, TParameter>(GenericTaskExecutionMode.UserInterface, action, description);
        }

        /// <summary>
        ///     Функция создает задание на основе переданного действия.
        /// </summary>
        /// <param name="action">Действие.</param>
        /// <returns>Задание.</returns>
        public static IFunctionTask<TResult> Create(Func<ITaskContext, TResult> action, string description = null)
        {
            return new AbstractTask.FunctionTask<TResult>(GenericTaskExecutionMode.UserInterface, action, description);
        }

        /// <summary>
        ///     Функция создает задание на основе переданного действия.
        /// </summary>
        /// <param name="action">Действие.</param>
        /// <typeparam name="TParameter">Параметр.</typeparam>
        /// <returns>Задание.</returns>
        public static IFunctionTaskWithParameter<TResult, TParameter> Create<TParameter>(Func<TParameter, ITaskContext, TResult> action, string description = null)
        {
            return new AbstractTask.FunctionTaskWithParameter<TResult, TParameter>(GenericTaskExecutionMode.UserInterface, action, description);
        }
    }

    /// <summary>
    ///     Планировщик заданий по UI потоку (например <see cref="Control" />).
    /// </summary>
    internal sealed class ControlTaskScheduler : AbstractTaskScheduler
    {
        /// <summary>
        ///     Ссылка на владельца.
        /// </summary>
        private readonly WeakReference ownerReference;

        /// <summary>
        ///     Создает экземпляр класса <see cref="ControlTaskScheduler" />.
        /// </summary>
        /// <param name="manager">Диспетчер заданий.</param>
        /// <param name="control">Владелец заданий по UI потоку. (например <see cref="Control" />)</param>
        public ControlTaskScheduler(GenericTasksManager manager, Control control)
            : base(manager)
        {
            // A weak reference lets the owner be collected; IsAlive then turns false and the
            // manager disposes the factory.
            this.ownerReference = new WeakReference(control);
        }

        /// <summary>
        ///     Признак существования владельца.
        /// </summary>
        public override bool IsAlive
        {
            get
            {
                return this.ownerReference.IsAlive;
            }
        }

        /// <summary>
        ///     Метод проверяет поддержку контекста выполнения.
        /// </summary>
        /// <param name="executionMode">Контекст выполнения.</param>
        /// <returns>Результат проверки - <c>true</c> - значит контекст поддерживается. <c>false</c> - значит контекст не поддерживается.</returns>
        public override bool CheckSupport(GenericTaskExecutionMode executionMode)
        {
            return GenericTaskExecutionMode.UserInterface == executionMode;
        }

        /// <summary>
        ///     Метод добавляет задание на выполнение.
        /// </summary>
        /// <param name="taskInstance">Задание на выполнение</param>
        /// <param name="taskOwner">Владелец задания.</param>
        /// <param name="callback">Метод задания.</param>
        /// <param name="taskContext">Контекст выполнения.</param>
        /// <returns>Результат выполнения <c>true</c> - если задание отправлено на выполнение.</returns>
        public override bool QueueUserWorkItem(ITaskInstanceInternal taskInstance, AbstractTaskFactory taskOwner, WaitCallback callback, TaskContext taskContext)
        {
            var currentContext = taskInstance.ExecutionMode;
            if (GenericTaskExecutionMode.UserInterface != currentContext)
            {
                // Данная реализация не управляте заданиями
                return false;
            }

            var control = this.ownerReference.Target as Control;
            if (control == null)
            {
                return false;
            }

            // BeginInvoke throws without a window handle or after disposal, so such cases report
            // failure instead.
            if (!control.IsHandleCreated || control.IsDisposed)
            {
                return false;
            }

            // This call is asynchronous: true means only that the callback was posted, not that it
            // ran.
            control.BeginInvoke(callback, taskContext);
            return true;
        }
    }

    /// <summary>
    ///     Планировщик заданий по UI потоку (например <see cref="DispatcherObject" />).
    /// </summary>
    internal sealed class DispatcherTaskScheduler : AbstractTaskScheduler
    {
        /// <summary>
        ///     Ссылка на владельца.
        /// </summary>
        private readonly WeakReference ownerReference;

        /// <summary>
        ///     Создает экземпляр класса <see cref="DispatcherTaskScheduler" />.
        /// </summary>
        /// <param name="manager">Диспетчер заданий.</param>
        /// <param name="dispatcherObject">Владелец заданий по UI потоку. (например <see cref="DispatcherObject" />)</param>
        public DispatcherTaskScheduler(GenericTasksManager manager, DispatcherObject dispatcherObject)
            : base(manager)
        {
            this.ownerReference = new WeakReference(dispatcherObject);
        }

        /// <summary>
        ///     Признак существования владельца.
        /// </summary>
        public override bool IsAlive
        {
            get
            {
                return this.ownerReference.IsAlive;
            }
        }

        /// <summary>
        ///     Метод проверяет поддержку контекста выполнения.
        /// </summary>
        /// <param name="executionMode">Контекст выполнения.</param>
        /// <returns>Результат проверки - <c>true</c> - значит контекст поддерживается. <c>false</c> - значит контекст не поддерживается.</returns>
        public override bool CheckSupport(GenericTaskExecutionMode executionMode)
        {
            return GenericTaskExecutionMode.UserInterface == executionMode;
        }

        /// <summary>
        ///     Метод добавляет задание на выполнение.
        /// </summary>
        /// <param name="taskInstance">Задание на выполнение</param>
        /// <param name="taskOwner">Владелец задания.</param>
        /// <param name="callback">Метод задания.</param>
        /// <param name="taskContext">Контекст выполнения.</param>
        /// <returns>Результат выполнения <c>true</c> - если задание отправлено на выполнение.</returns>
        public override bool QueueUserWorkItem(ITaskInstanceInternal taskInstance, AbstractTaskFactory taskOwner, WaitCallback callback, TaskContext taskContext)
        {
            var currentContext = taskInstance.ExecutionMode;
            if (GenericTaskExecutionMode.UserInterface != currentContext)
            {
                // Данная реализация не управляте заданиями
                return false;
            }

            var dispatcher = this.ownerReference.Target as DispatcherObject;
            if (dispatcher == null)
            {
                return false;
            }

            var targetDispatcher = dispatcher.Dispatcher;
            if (targetDispatcher == null)
            {
                return false;
            }

            // DataBind priority places these callbacks after higher-priority dispatcher work such
            // as input and rendering.
            targetDispatcher.BeginInvoke(callback, DispatcherPriority.DataBind, taskContext);
            return true;
        }
    }
}
