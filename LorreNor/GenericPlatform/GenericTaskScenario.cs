using System;
using System.Linq;
using System.Threading;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Groups the tasks started from one root task. Tasks are appended under a lock, while readers
    /// scan the array without a lock and retry if the count changed meanwhile.
    /// </summary>
    internal sealed class GenericTaskScenario : ITaskScenario
    {
        #region Static

        /// <summary>
        ///     Массив пустых таргетов <see cref="ZeroTaskArray" />.
        /// </summary>
        private static readonly ITaskInstanceInternal[] ZeroTaskArray = new ITaskInstanceInternal[0];

        #endregion

        #region Fields

        /// <summary>
        ///     Код.
        /// </summary>
        private readonly string key;

        /// <summary>
        ///     Владелец.
        /// </summary>
        private readonly AbstractTaskFactory abstractTaskFactory;

        /// <summary>
        ///     Индекс корневого задания.
        /// </summary>
        private readonly long rootTaskIndex;

        /// <summary>
        ///     Объект синхронизации.
        /// </summary>
        private readonly object syncObject;

        /// <summary>
        ///     Состав сценария.
        /// </summary>
        private volatile ITaskInstanceInternal[] tasks;

        /// <summary>
        ///     Количество заданий.
        /// </summary>
        private volatile int taskCount;

        /// <summary>
        ///     Снимок состояния, предыдущее состояние.
        /// </summary>
        private volatile SnapshotContainer snapshot;

        /// <summary>
        ///     Корневое задание.
        /// </summary>
        private volatile ITaskInstanceInternal rootTaskInstanceInternal;

        /// <summary>
        ///     Время последней записи.
        /// </summary>
        private long lastUpdateTime;

        /// <summary>
        ///     Признак сохранения в глобальный архив.
        /// </summary>
        private int inGlobalList;

        #endregion

        #region Constructor

        /// <summary>
        ///     Создает экземпляр класса <see cref="GenericTaskScenario" />.
        /// </summary>
        /// <param name="key">Присвоить значение свойству <see cref="Key" />.</param>
        /// <param name="abstractTaskFactory">Владелец.</param>
        /// <param name="rootTaskIndex">Присвоить значение свойству <see cref="RootTaskIndex" />.</param>
        public GenericTaskScenario(string key, AbstractTaskFactory abstractTaskFactory, long rootTaskIndex)
        {
            this.key = key;
            this.abstractTaskFactory = abstractTaskFactory;
            this.rootTaskIndex = rootTaskIndex;

            this.tasks = ZeroTaskArray;
            this.syncObject = new object();

            // All event handlers only refresh this timestamp; the manager uses it to age scenarios
            // out after 10 or 60 seconds.
            Interlocked.Exchange(ref this.lastUpdateTime, DateTime.UtcNow.Ticks);
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Владелец.
        /// </summary>
        internal AbstractTaskFactory AbstractTaskFactory
        {
            get
            {
                return this.abstractTaskFactory;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Регистрация сценария в с глобальном  списке
        /// </summary>
        /// <returns>Результат записи.</returns>
        public bool TryAddToGlobalList()
        {
            // Atomic 0-to-1 flip: only the first caller gets true, which keeps a scenario from
            // entering the history twice.
            var alreadyContains = Interlocked.CompareExchange(ref this.inGlobalList, 1, 0);
            return alreadyContains == 0;
        }

        /// <summary>
        ///     Метод обрабатывает событие появления в очереди нового задания.
        /// </summary>
        /// <param name="taskInstanceInternal">Задания.</param>
        public void BeforeQueueTask(ITaskInstanceInternal taskInstanceInternal)
        {
            lock (this.syncObject)
            {
                if (this.rootTaskInstanceInternal == null)
                {
                    this.rootTaskInstanceInternal = taskInstanceInternal;
                    // The first queued task becomes the root and is never replaced later.
                    this.tasks = new[] { taskInstanceInternal };
                    this.taskCount++;

                    this.snapshot = new SnapshotContainer(this.tasks, this.taskCount);
                    return;
                }

                var length = this.tasks.Length;
                if (this.taskCount < length)
                {
                    // Filling a free slot refreshes the snapshot and lastUpdateTime as well.
                    this.tasks[this.taskCount++] = taskInstanceInternal;
                    this.snapshot = new SnapshotContainer(this.tasks, this.taskCount);
                    Interlocked.Exchange(ref this.lastUpdateTime, DateTime.UtcNow.Ticks);
                    return;
                }

                // The array grows by 4 each time: 1, then 5, then 9 slots. Unused slots stay null,
                // and readers stop at the first null.
                var newtaskInstances = new ITaskInstanceInternal[length + 4];
                // The new array is filled before being published through the volatile field, so
                // readers never see a half-copied array.
                Array.Copy(this.tasks, newtaskInstances, length);

                newtaskInstances[this.taskCount++] = taskInstanceInternal;
                this.tasks = newtaskInstances;

                this.snapshot = new SnapshotContainer(this.tasks, this.taskCount);
            }

            Interlocked.Exchange(ref this.lastUpdateTime, DateTime.UtcNow.Ticks);
        }

        /// <summary>
        ///     Метод обрабатывает событие завершения постановки в очередь.
        /// </summary>
        /// <param name="taskInstanceInternal">Задания.</param>
        /// <param name="enqueueResult">Результат постановки.</param>
        public void QueueTaskResult(ITaskInstanceInternal taskInstanceInternal, bool enqueueResult)
        {
            Interlocked.Exchange(ref this.lastUpdateTime, DateTime.UtcNow.Ticks);
        }

        /// <summary>
        ///     Метод обрабатывает событие появления ошибки при работе с контекстом.
        /// </summary>
        /// <param name="taskInstanceInternal">Задания.</param>
        /// <param name="taskContext">Контекст задания.</param>
        public void FailedContext(ITaskInstanceInternal taskInstanceInternal, ITaskContext taskContext)
        {
            Interlocked.Exchange(ref this.lastUpdateTime, DateTime.UtcNow.Ticks);
        }

        /// <summary>
        ///     Метод обрабатывает событие появления задания к выполнению.
        /// </summary>
        /// <param name="taskInstanceInternal">Задания.</param>
        /// <param name="taskContext">Контекст задания.</param>
        public void DoExecute(ITaskInstanceInternal taskInstanceInternal, ITaskContext taskContext)
        {
            Interlocked.Exchange(ref this.lastUpdateTime, DateTime.UtcNow.Ticks);
        }

        /// <summary>
        ///     Метод обрабатывает событие завершения выполнения задания.
        /// </summary>
        /// <param name="taskInstanceInternal">Задания.</param>
        /// <param name="taskContext">Контекст задания.</param>
        public void DoExecuted(ITaskInstanceInternal taskInstanceInternal, ITaskContext taskContext)
        {
            Interlocked.Exchange(ref this.lastUpdateTime, DateTime.UtcNow.Ticks);
        }

        /// <summary>
        ///     Метод обрабатывает событие завершения пост выполнения задания.
        /// </summary>
        /// <param name="taskInstanceInternal">Задания.</param>
        /// <param name="taskContext">Контекст задания.</param>
        public void OnExecuted(ITaskInstanceInternal taskInstanceInternal, ITaskContext taskContext)
        {
            Interlocked.Exchange(ref this.lastUpdateTime, DateTime.UtcNow.Ticks);
        }

        /// <summary>
        ///     Метод обрабатывает событие отмены задания.
        /// </summary>
        /// <param name="taskInstanceInternal">Задания.</param>
        /// <param name="taskContext">Контекст задания.</param>
        public void OnCancelled(ITaskInstanceInternal taskInstanceInternal, ITaskContext taskContext)
        {
            Interlocked.Exchange(ref this.lastUpdateTime, DateTime.UtcNow.Ticks);
        }

        /// <summary>
        ///     Метод обрабатывает событие ошибки задания.
        /// </summary>
        /// <param name="taskInstanceInternal">Задания.</param>
        /// <param name="taskContext">Контекст задания.</param>
        public void OnFailed(ITaskInstanceInternal taskInstanceInternal, ITaskContext taskContext)
        {
            Interlocked.Exchange(ref this.lastUpdateTime, DateTime.UtcNow.Ticks);
        }

        /// <summary>
        ///     Метод обрабатывает событие завершения задания.
        /// </summary>
        /// <param name="taskInstanceInternal">Задания.</param>
        /// <param name="taskContext">Контекст задания.</param>
        public void OnFinished(ITaskInstanceInternal taskInstanceInternal, ITaskContext taskContext)
        {
            Interlocked.Exchange(ref this.lastUpdateTime, DateTime.UtcNow.Ticks);
        }

        /// <summary>
        ///     Метод проверяет условие у элементов коллекции.
        /// </summary>
        /// <param name="condition">Условие.</param>
        /// <returns>Результат проверки.</returns>
        public bool AnyWithCondition(Func<ITaskInstanceInternal, bool> condition)
        {
            int count;
            do
            {
                var taskExecuteWorkItems = this.tasks;

                count = this.taskCount;
                // Scans up to the first null instead of using count, because a slot is filled
                // after the array is already published. If taskCount changed during the scan, the
                // whole scan is repeated.
                for (int index = 0; index < taskExecuteWorkItems.Length; index++)
                {
                    var taskExecuteWork = taskExecuteWorkItems[index];
                    if (taskExecuteWork == null)
                    {
                        break;
                    }

                    if (condition(taskExecuteWork))
                    {
                        return true;
                    }
                }
                // ReSharper disable once LoopVariableIsNeverChangedInsideLoop 
            }
            while (count != this.taskCount);

            return false;
        }

        /// <summary>
        ///     Метод проверяет условие у элементов коллекции.
        /// </summary>
        /// <param name="condition">Условие.</param>
        /// <returns>Результат проверки.</returns>
        public bool AllWithCondition(Func<ITaskInstanceInternal, bool> condition)
        {
            // Returns true for an empty scenario, and the manager's filters treat such a scenario
            // as finished.
            int count;
            do
            {
                var taskExecuteWorkItems = this.tasks;
                count = this.taskCount;
                for (int index = 0; index < taskExecuteWorkItems.Length; index++)
                {
                    var taskExecuteWork = taskExecuteWorkItems[index];
                    if (taskExecuteWork == null)
                    {
                        break;
                    }

                    if (!condition(taskExecuteWork))
                    {
                        return false;
                    }
                }
            }
            // ReSharper disable once LoopVariableIsNeverChangedInsideLoop 
            while (count != this.taskCount);

            return true;
        }

        #endregion

        /// <summary>
        ///     Контейнер для снимка состояния, предыдущего состояние исполнения, для исключения проблем с многопоточностью при
        ///     вычислении.
        /// </summary>
        private class SnapshotContainer : ITaskScenarioSnapshot
        {
            /// <summary>
            ///     Задания.
            /// </summary>
            private readonly ITaskInstanceInternal[] tasksInstanceInternal;

            /// <summary>
            ///     Общее количество заданий.
            /// </summary>
            private readonly int count;

            /// <summary>
            ///     Создает экземпляр класса <see cref="SnapshotContainer" />.
            /// </summary>
            /// <param name="tasksInstanceInternal">Присвоить значение свойству <see cref="tasksInstanceInternal" />.</param>
            /// <param name="count">Присвоить значение свойству <see cref="count" />.</param>
            public SnapshotContainer(ITaskInstanceInternal[] tasksInstanceInternal, int count)
            {
                this.tasksInstanceInternal = tasksInstanceInternal;
                this.count = count;
            }

            /// <summary>
            /// Общее время ожидания в очереди выполнения.
            /// </summary>
            public long EnqueueTime
            {
                get
                {
                    // Only the first count entries are read, because later slots in the shared
                    // array may be filled after the snapshot was taken.
                    return this.tasksInstanceInternal.Take(this.count).Sum(t => t.EnqueueTime);
                }
            }

            /// <summary>
            /// Общее время выполнения операций.
            /// </summary>
            public long WaitStartTime
            {
                get
                {
                    return this.tasksInstanceInternal.Take(this.count).Sum(t => t.WaitStartTime);
                }
            }

            /// <summary>
            /// Общее время выполнения операций.
            /// </summary>
            public long ExecutingTime
            {
                get
                {
                    return this.tasksInstanceInternal.Take(this.count).Sum(t => t.ExecutingTime);
                }
            }

            /// <summary>
            /// Общее время выполнения операций.
            /// </summary>
            public long FullTime
            {
                get
                {
                    return this.tasksInstanceInternal.Take(this.count).Sum(t => t.FullTime);
                }
            }

            /// <summary>
            /// Признак присутствия ошибки.
            /// </summary>
            public bool HasFailed
            {
                get
                {
                    return this.tasksInstanceInternal.Take(this.count).Any(t => t.Context.IsFailed);
                }
            }

            /// <summary>
            /// Признак активного выполнения.
            /// </summary>
            public bool HasExecuting
            {
                get
                {
                    return this.tasksInstanceInternal.Take(this.count).Any(t => t.IsActiveExecuting);
                }
            }

            /// <summary>
            /// Признак выполненности всех операций.
            /// </summary>
            public bool AllExecuted
            {
                get
                {
                    return this.tasksInstanceInternal.Take(this.count).All(t => t.IsExecuted);
                }
            }

            /// <summary>
            /// Общее количество используемых внутренних заданий.
            /// </summary>
            public int InternalTaskCount
            {
                get
                {
                    return this.count;
                }
            }
        }

        #region Properties

        /// <summary>
        ///     Ключ.
        /// </summary>
        public string Key
        {
            get
            {
                return this.key;
            }
        }

        /// <summary>
        ///     Индекс корневого задания.
        /// </summary>
        public long RootTaskIndex
        {
            get
            {
                return this.rootTaskIndex;
            }
        }

        /// <summary>
        ///     Признак сохранения в глобальный архив.
        /// </summary>
        public bool InGlobalList
        {
            get
            {
                return Interlocked.CompareExchange(ref this.inGlobalList, 0, 0) == 1;
            }
        }

        /// <summary>
        ///     Ключ корневого задания.
        /// </summary>
        public string RootDescription
        {
            get
            {
                return this.rootTaskInstanceInternal != null ? this.rootTaskInstanceInternal.Description ?? string.Empty : string.Empty;
            }
        }

        /// <summary>
        ///     Признак отмены корневого задания.
        /// </summary>
        public bool IsRootCancelled
        {
            get
            {
                return this.rootTaskInstanceInternal != null && this.rootTaskInstanceInternal.Context.IsCancelled;
            }
        }

        /// <summary>
        ///     Признак отказа при выполнения корневого задания.
        /// </summary>
        public bool IsRootFailed
        {
            get
            {
                return this.rootTaskInstanceInternal != null && this.rootTaskInstanceInternal.Context.IsFailed;
            }
        }

        /// <summary>
        ///     Снимок состояния.
        /// </summary>
        public ITaskScenarioSnapshot Snapshot
        {
            get
            {
                return this.snapshot;
            }
        }

        /// <summary>
        ///     Время последней записи.
        /// </summary>
        public long LastUpdateTime
        {
            get
            {
                return this.lastUpdateTime;
            }
        }

        /// <summary>
        /// Метод возвращает корневое задание.
        /// </summary>
        /// <param name="value">Корневое задание.</param>
        /// <returns>Результат попытки получить значение.</returns>
        public bool TryGetRoot(out ITaskInstanceInternal value)
        {
            value = this.rootTaskInstanceInternal;
            return value != null;
        }
        #endregion
    }
}
