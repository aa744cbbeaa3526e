using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Coordinates task owners (factories), per-mode schedulers and scenario history. A background
    /// controller thread wakes once a second to move new and tracked tasks into the scenario
    /// history and to publish a fresh statistics snapshot.
    /// </summary>
    internal sealed class GenericTasksManager : IDisposable
    {
        #region Fields

        /// <summary>
        ///     Планировщик заданий по умолчанию.
        /// </summary>
        private static GenericTasksManager defaultScheduler;

        /// <summary>
        ///     Объект синхронизации.
        /// </summary>
        private readonly object syncObject;

        /// <summary>
        ///     Объект синхронизации обработки очереди.
        /// </summary>
        private readonly object pulseObject;

        /// <summary>
        ///     Управляемые потоки стоящие за асинхронными заданиями вызывающие методы у <b>UI элементов</b> (например
        ///     <see cref="Control" /> или <see cref="DispatcherObject" />)
        /// </summary>
        private readonly Thread uiManagedThread;

        /// <summary>
        ///     Системные задания.
        /// </summary>
        private readonly ITaskFactory systemTasksFactory;

        /// <summary>
        ///     Поток контролирующий процесс обработки заданий.
        /// </summary>
        private readonly Thread taskControllerThread;

        /// <summary>
        ///     Источник <see cref="cancellationToken" />
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource;

        /// <summary>
        ///     Токен контроля за остановкой основного потока.
        /// </summary>
        private readonly CancellationToken cancellationToken;

        /// <summary>
        ///     Планировщики выполнения заданий.
        /// </summary>
        private readonly Dictionary<GenericTaskExecutionMode, AbstractTaskScheduler> schedulers = new Dictionary<GenericTaskExecutionMode, AbstractTaskScheduler>();

        /// <summary>
        ///     Список поддерживаемых контекстов выполнения
        /// </summary>
        private readonly HashSet<GenericTaskExecutionMode> executionContexts = new HashSet<GenericTaskExecutionMode>();

        /// <summary>
        ///     Список поддерживаемых владельцев заданий.
        /// </summary>
        private readonly ConcurrentQueue<AbstractTaskFactory> aliveFactories = new ConcurrentQueue<AbstractTaskFactory>();

        /// <summary>
        ///     Владельцы заданий помеченные на утилизацию.
        /// </summary>
        private readonly ConcurrentQueue<AbstractTaskFactory> disposingFactories = new ConcurrentQueue<AbstractTaskFactory>();

        /// <summary>
        ///     История заданий.
        /// </summary>
        private readonly ConcurrentQueue<AbstractTaskFactory> historyFactories = new ConcurrentQueue<AbstractTaskFactory>();

        /// <summary>
        ///     Список новых заданий.
        /// </summary>
        private readonly ConcurrentQueue<ITaskInstanceInternal> newTasks = new ConcurrentQueue<ITaskInstanceInternal>();

        /// <summary>
        ///     Заданий которые нужно контролировать причину прерывания.
        /// </summary>
        private readonly ConcurrentBag<ITaskInstanceInternal> trackingTasks = new ConcurrentBag<ITaskInstanceInternal>();

        /// <summary>
        ///     История заданий.
        /// </summary>
        private readonly ConcurrentQueue<GenericTaskScenario> historyScenarios = new ConcurrentQueue<GenericTaskScenario>();

        /// <summary>
        /// Held while the controller drains and requeues historyScenarios, so GetStatistics never
        /// copies the queue while some scenarios are dequeued and not yet put back.
        /// </summary>
        private readonly object getStatisticsSyncObject = new object();

        /// <summary>
        ///     Список обработчиком.
        /// </summary>
        private volatile List<GenericTaskFactoryHandler> handlers;

        /// <summary>
        ///     Индекс владельца.
        /// </summary>
        private long factoryIndex;

        /// <summary>
        ///     Индекс задания.
        /// </summary>
        private long taskIndex;

        /// <summary>
        ///     Следующая проверка состояния владельцев.
        /// </summary>
        private DateTime nextCheckAndManageFactories;

        /// <summary>
        ///     Статистика.
        /// </summary>
        private GenericTasksManagerStatistic statistics;

        #endregion

        #region Constructor

        /// <summary>
        ///     Конструктор класса <see cref="GenericTasksManager" />.
        /// </summary>
        /// <param name="uiManagedThread">
        ///     Управляемые потоки стоящие за асинхронными заданиями вызывающие методы у <b>UI элементов</b> (например
        ///     <see cref="Control" /> или <see cref="DispatcherObject" />)<br />
        /// </param>
        /// <param name="knownHandlers">Список известных <param name="knownHandlers" /> по умолчанию.</param>
        internal GenericTasksManager(Thread uiManagedThread, params GenericTaskFactoryHandler[] knownHandlers)
        {
            // UiManagedThreadId reads this thread directly, so passing null makes that property
            // throw.
            this.uiManagedThread = uiManagedThread;
            this.handlers = new List<GenericTaskFactoryHandler>();

            this.syncObject = new object();
            this.pulseObject = new object();

            this.executionContexts.Add(GenericTaskExecutionMode.UserInterface);
            this.executionContexts.Add(GenericTaskExecutionMode.BackgroundWorker);

            // Only BackgroundWorker gets a scheduler here; QueueTaskForExecuting returns false for
            // any mode with no entry, including UserInterface, which goes through owner-specific
            // schedulers instead.
            this.schedulers.Add(GenericTaskExecutionMode.BackgroundWorker, new ThreadPoolTaskScheduler(this));

            // Регистрирация по умолчанию
            this.RegisterHandlers(knownHandlers);

            // Стандартный владелец заданий
            this.systemTasksFactory = new MultipleSchedulerFactory(this, new ThreadPoolTaskScheduler(this));

            // Контроллер заданий
            this.taskControllerThread = new Thread(this.ControllerProcessor) { IsBackground = true };
            // The controller thread starts before cancellationTokenSource is assigned below; its
            // first access to cancellationToken can therefore see the default token, whose wait
            // handle never signals, so a stop requested through Dispose may not reach it.
            this.taskControllerThread.Start();

            // Контроль работы
            this.cancellationTokenSource = new CancellationTokenSource();
            // A copy of the token is kept so the controller loop reads a readonly field and not
            // the source.
            this.cancellationToken = this.cancellationTokenSource.Token;

            // Пустая статистика
            this.statistics = new GenericTasksManagerStatistic { Scenarios = new ITaskScenario[0] };
        }

        /// <summary>
        ///     Функция инициализирует планировщик заданий по умолчанию.
        /// </summary>
        /// <param name="manager">Планировщик заданий.</param>
        internal static void InitializeDefault(GenericTasksManager manager)
        {
            if (manager == null)
            {
                // There is only one default manager per process; a second initialization is an
                // error and not a replacement.
                throw new ArgumentNullException("manager");
            }

            if (defaultScheduler != null)
            {
                throw new GenericTaskException("Планировщик асинхронных заданий по умолчанию уже был ранее инициализирован.");
            }

            defaultScheduler = manager;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Планировщик заданий по умолчанию.
        /// </summary>
        public static GenericTasksManager Default
        {
            get
            {
                if (defaultScheduler != null)
                {
                    return defaultScheduler;
                }

                // Without InitializeDefault having been called, every use of Default throws
                // instead of returning null.
                throw new NotSupportedException("Создание и исполнение асинхронных заданий не поддерживается в данной среде.");
            }
        }

        /// <summary>
        ///     Статистика менеджера.
        /// </summary>
        public GenericTasksManagerStatistic Statistics
        {
            get
            {
                return this.statistics;
            }
        }

        /// <summary>
        ///     Идентификатор потока <see cref="uiManagedThread" />.
        /// </summary>
        internal int UiManagedThreadId
        {
            get
            {
                // This throws if the manager was built with a null UI thread.
                return this.uiManagedThread.ManagedThreadId;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Метод создания владельца заданий по переданной модели.
        /// </summary>
        /// <param name="owner">Модель.</param>
        /// <returns>Владелец заданий.</returns>
        public ITaskFactory CreateTaskFactory(object owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            // The type is captured only for the error message below.
            var ownerType = owner.GetType();
            ITaskFactory taskFactory;
            if (!this.TryCreateTaskFactory(owner, out taskFactory))
            {
                throw new ArgumentException("Владелец заданий: [" + owner + "] с типом: [" + ownerType + "] не поддерживается", "owner");
            }

            return taskFactory;
        }

        /// <summary>
        ///     Метод создания владельца заданий по переданной модели.
        /// </summary>
        /// <param name="owner">Модель.</param>
        /// <param name="factory">Владелец заданий.</param>
        /// <returns>Результат выполнения <c>true</c> - если все прошло успешно.</returns>
        public bool TryCreateTaskFactory(object owner, out ITaskFactory factory)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            // Запомним
            var handlerList = this.handlers;
            var systemFactory = this.systemTasksFactory;

            // Проверка владельцев
            if (systemFactory != null && DateTime.UtcNow > this.nextCheckAndManageFactories)
            {
                // Owner cleanup runs on the pool and not inline. The time check has no lock, so
                // several callers passing it at once can each queue a check;
                // CheckAndManageFactories moves the next time forward as soon as it starts, which
                // limits the duplicates.
                systemFactory.Run(AsyncTask.Create(this.CheckAndManageFactories));
            }

            // Проверка обработчиков
            for (var index = 0; index < handlerList.Count; index++)
            {
                var handler = handlerList[index];

                AbstractTaskFactory taskFactory;
                if (handler.TryGetFactory(this, owner, out taskFactory))
                {
                    // Every factory handed out is tracked, so CheckAndManageFactories can later
                    // find it once its owner has died.
                    this.aliveFactories.Enqueue(taskFactory);
                    factory = taskFactory;
                    return true;
                }
            }

            factory = null;
            return false;
        }

        /// <summary>
        ///     Статистика по менеджеру заданий.
        /// </summary>
        /// <returns> Статистика по менеджеру заданий.</returns>
        public GenericTasksManagerStatistic GetStatistics()
        {
            GenericTaskScenario[] scenarios;
            lock (this.getStatisticsSyncObject)
            {
                // The copy is taken under the same lock the controller holds while it requeues
                // scenarios, so none are missing from the copy.
                scenarios = this.historyScenarios.ToArray();
            }

            var statistic =
                new GenericTasksManagerStatistic
                    {
                        NewTaskCount = this.newTasks.Count,
                        TrackingTaskCount = this.trackingTasks.Count,
                        ScenarioCount = scenarios.Length
                    };

            // Ten seconds in ticks. A scenario whose last update is older than this, and whose
            // tasks all finished without failure, counts as settled and is left out.
            long limitTime = DateTime.UtcNow.Subtract(TimeSpan.FromSeconds(10)).Ticks;
            var filterScenarios = new List<ITaskScenario>();
            for (int index = 0; index < scenarios.Length; index++)
            {
                var scenario = scenarios[index];

                // Базовое выполнение
                if (scenario.AllWithCondition(gt => gt.IsExecuted && !gt.Context.IsFailed && gt.FullTime < 100))
                {
                    continue;
                }

                // Only slow, failed or unfinished scenarios are reported. A task with FullTime
                // exactly 100 fails both tests, so a scenario with only such tasks is dropped.
                if (scenario.AnyWithCondition(gt => !(gt.IsExecuted && !gt.Context.IsFailed) || gt.FullTime > 100))
                {
                    if (scenario.LastUpdateTime < limitTime && scenario.AllWithCondition(gt => gt.IsExecuted && !gt.Context.IsFailed))
                    {
                        continue;
                    }

                    filterScenarios.Add(scenario);
                }
            }

            statistic.Scenarios = filterScenarios;

            statistic.AliveFactoryCount = this.aliveFactories.Count;

            return statistic;
        }

        /// <summary>
        ///     Регистрирует обработчиков.
        /// </summary>
        /// <param name="newHandlers">Новых обработчиков.</param>
        internal void RegisterHandlers(params GenericTaskFactoryHandler[] newHandlers)
        {
            // Copy-on-write under the lock: readers keep the old list while the new one replaces
            // it, and concurrent registrations cannot lose each other's entries.
            lock (this.syncObject)
            {
                var newList = new List<GenericTaskFactoryHandler>(this.handlers);
                // A null array argument throws here; duplicates are kept, so the same handler can
                // appear twice.
                newList.AddRange(newHandlers);

                this.handlers = newList;
            }
        }

        /// <summary>
        ///     Регистрация новых заданий.
        /// </summary>
        /// <param name="newTask">Новое задание.</param>
        internal void RegisterNewTask(ITaskInstanceInternal newTask)
        {
            this.newTasks.Enqueue(newTask);
            // Wakes any waiter on pulseObject; the controller itself polls on a one-second
            // timeout.
            this.PulseProcessing();
        }

        /// <summary>
        ///     Регистрация тревоги.
        /// </summary>
        /// <param name="newTask">Задание.</param>
        /// <param name="alertDescription">Описание причины тревоги</param>
        internal void RegisterTaskAllert(ITaskInstanceInternal newTask, string alertDescription)
        {
            // The alert description is not stored; only the task is tracked, so its scenario
            // enters the history.
            this.trackingTasks.Add(newTask);
            this.PulseProcessing();
        }

        /// <summary>
        ///     Метод добавляет задание на выполнение в соотвествии с контекстом выполнения.
        /// </summary>
        /// <param name="taskInstanceInternal">Задание на выполнение</param>
        /// <param name="owner">Владелец.</param>
        /// <param name="callback">Задание.</param>
        /// <param name="taskContext">Контекст выполнения.</param>
        /// <returns>Результат выполнения <c>true</c> - если все было выполнено успешно.</returns>
        internal bool QueueTaskForExecuting(ITaskInstanceInternal taskInstanceInternal, AbstractTaskFactory owner, WaitCallback callback, TaskContext taskContext)
        {
            AbstractTaskScheduler scheduler;
            if (!this.schedulers.TryGetValue(taskInstanceInternal.ExecutionMode, out scheduler))
            {
                return false;
            }

            return scheduler.QueueUserWorkItem(taskInstanceInternal, owner, callback, taskContext);
        }

        /// <summary>
        ///     Функция возвращает порядковый номер владельца заданий.
        /// </summary>
        /// <returns>Номер владельца.</returns>
        internal long GetFactoryIndex()
        {
            // The first index returned is 1; Interlocked keeps the numbers unique across threads.
            return Interlocked.Increment(ref this.factoryIndex);
        }

        /// <summary>
        ///     Функция возвращает порядковый номер задания.
        /// </summary>
        /// <returns>Номер задания.</returns>
        internal long GetNextTaskIndex()
        {
            return Interlocked.Increment(ref this.taskIndex);
        }

        /// <summary>
        ///     Функция контролирующая обработку.
        /// </summary>
        private void ControllerProcessor()
        {
            // Runs until the cancellation token signals; each pass rebuilds the statistics
            // snapshot from scratch.
            while (true)
            {
                // Поток на выполнение это очередь, поэтому регулярно раз в секунду будем опрашивать
                if (this.cancellationToken.WaitHandle.WaitOne(1000))
                {
                    return;
                }

                var onlyFewInfo = new GenericTasksManagerStatistic();

                // Перемещаем новые задания в список сценариев
                ITaskInstanceInternal tempTask;

                // Запомним
                int count = this.newTasks.Count;
                onlyFewInfo.NewTaskCount = this.newTasks.Count;

                // Перемещаем новые
                while (count-- > 0 && this.newTasks.TryDequeue(out tempTask))
                {
                    var scenario = tempTask.Scenario;
                    // A scenario enters the history at most once, however many of its tasks pass
                    // through here.
                    if (scenario.TryAddToGlobalList())
                    {
                        this.historyScenarios.Enqueue(scenario);
                    }
                }

                // Запомним
                count = this.trackingTasks.Count;
                onlyFewInfo.TrackingTaskCount = this.trackingTasks.Count;

                while (count-- > 0 && this.trackingTasks.TryTake(out tempTask))
                {
                    var scenario = tempTask.Scenario;
                    if (scenario.TryAddToGlobalList())
                    {
                        this.historyScenarios.Enqueue(scenario);
                    }
                }

                // Past 10 seconds, settled scenarios with no failure are dropped. Past 60 seconds,
                // a scenario is dropped once all its tasks finished, even if some failed.
                long limitTime = DateTime.UtcNow.Subtract(TimeSpan.FromSeconds(10)).Ticks;
                long hardClearLimitTime = DateTime.UtcNow.Subtract(TimeSpan.FromSeconds(60)).Ticks;

                // Расчет статистики
                count = this.historyScenarios.Count;
                onlyFewInfo.ScenarioCount = this.historyScenarios.Count;

                var filterScenarios = new List<ITaskScenario>();
                lock (this.getStatisticsSyncObject)
                {
                    GenericTaskScenario scenario;
                    // The queue is rotated: each scenario is dequeued once, and kept ones are
                    // enqueued again at the tail. Because count was fixed first, requeued items
                    // are not seen again in this pass.
                    while (count-- > 0 && this.historyScenarios.TryDequeue(out scenario))
                    {
                        // Базовое выполнение
                        if (scenario.AllWithCondition(gt => gt.IsExecuted && !gt.Context.IsFailed && gt.FullTime < 100))
                        {
                            continue;
                        }

                        if (scenario.AnyWithCondition(gt => !(gt.IsExecuted && !gt.Context.IsFailed) || gt.FullTime > 100))
                        {
                            if (scenario.LastUpdateTime < hardClearLimitTime && scenario.AllWithCondition(gt => gt.IsExecuted))
                            {
                                continue;
                            }

                            if (scenario.LastUpdateTime < limitTime && scenario.AllWithCondition(gt => gt.IsExecuted && !gt.Context.IsFailed))
                            {
                                continue;
                            }

                            filterScenarios.Add(scenario);

                            // Only scenarios still of interest go back in; the rest leave the
                            // history for good.
                            this.historyScenarios.Enqueue(scenario);
                        }
                    }
                }

                onlyFewInfo.Scenarios = filterScenarios;
                onlyFewInfo.AliveFactoryCount = this.aliveFactories.Count;
                // Readers of Statistics get either the old or the new snapshot whole, never a mix.
                Interlocked.Exchange(ref this.statistics, onlyFewInfo);
            }
        }

        /// <summary>
        ///     Метод управляет состоянием владельцев заданий.
        /// </summary>
        [Description("Данное задание контролирует состояние владельцев заданий")]
        private void CheckAndManageFactories()
        {
            try
            {
                // Pushes the next check far ahead while this one runs, so calls made meanwhile
                // from TryCreateTaskFactory do not start another. The finally block then sets the
                // real ten-second interval.
                this.nextCheckAndManageFactories = DateTime.UtcNow.AddMinutes(10);

                AbstractTaskFactory factory;

                // Fixed count, so factories requeued at the tail are not looked at twice in one
                // pass.
                int count = this.aliveFactories.Count;
                while (count-- > 0 && this.aliveFactories.TryDequeue(out factory))
                {
                    // Если фабрика жива, то все оставим на месте
                    if (factory.IsAlive)
                    {
                        this.aliveFactories.Enqueue(factory);
                        continue;
                    }

                    // Если фабрика на утилизации, то переносим в очередь утилизации
                    if (factory.IsDisposing)
                    {
                        this.disposingFactories.Enqueue(factory);
                        continue;
                    }

                    // Если не утилизирована, то запускаем
                    if (!factory.IsDisposed)
                    {
                        // Disposal runs asynchronously on the system factory, and the factory
                        // waits in the disposing queue until IsDisposed is true.
                        this.systemTasksFactory.Run(factory.FactoryKey + ":AsyncDispose", AsyncTask.Create(factory.AsyncDispose));
                        this.disposingFactories.Enqueue(factory);
                        continue;
                    }

                    // Все окончили работу
                    this.historyFactories.Enqueue(factory);
                }

                count = this.disposingFactories.Count;
                while (count-- > 0 && this.disposingFactories.TryDequeue(out factory))
                {
                    // A factory still disposing is requeued once and left for the next check.
                    if (factory.IsDisposing)
                    {
                        this.disposingFactories.Enqueue(factory);
                        continue;
                    }

                    if (!factory.IsDisposed)
                    {
                        this.systemTasksFactory.Run(factory.FactoryKey + ":AsyncDispose", AsyncTask.Create(factory.AsyncDispose));
                        this.disposingFactories.Enqueue(factory);
                        continue;
                    }

                    this.historyFactories.Enqueue(factory);
                }

                count = this.historyFactories.Count;
                while (count-- > 0 && this.historyFactories.TryDequeue(out factory))
                {
                    // Trims history to about 1000 entries: while the queue is still larger than
                    // that, dequeued factories are dropped instead of put back.
                    if (this.historyFactories.Count > 1000)
                    {
                        continue;
                    }

                    this.historyFactories.Enqueue(factory);
                }
            }
            finally
            {
                this.nextCheckAndManageFactories = DateTime.UtcNow.AddSeconds(10);
            }
        }

        /// <summary>
        ///     Активация обработки.
        /// </summary>
        private void PulseProcessing()
        {
            lock (this.pulseObject)
            {
                // Pulse needs the monitor held, hence the lock.
                Monitor.Pulse(this.pulseObject);
            }
        }

        /// <summary>
        ///     Освобождение ресурсов.
        /// </summary>
        public void Dispose()
        {
            // Контроль работы
            this.cancellationTokenSource.Cancel();
            // Cancel is set before Join; without it, the controller's wait never ends and Join
            // blocks forever.
            this.PulseProcessing();

            var systemFactory = this.systemTasksFactory;
            if (systemFactory != null)
            {
                systemFactory.Dispose();
            }

            // Blocks until the controller finishes its current pass, which can take up to a second
            // plus the pass time.
            this.taskControllerThread.Join();
        }

        #endregion

        /// <summary>
        ///     Thread-static существующее задание.
        /// </summary>
        internal class ActiveTask
        {
            /// <summary>
            ///     Код для поиска данных.
            /// </summary>
            private static readonly string Id = "LorreNor.GenericPlatform.ActiveTask.1FBA8CEC7B7047DF8EE6CE6057E84F1E";

            /// <summary>
            ///     Корневое задание.
            /// </summary>
            private readonly ITaskInstanceInternal rootTaskInstanceInternal;

            /// <summary>
            ///     Создает экземпляр класса <see cref="ActiveTask" />.
            /// </summary>
            /// <param name="rootTaskInstanceInternal">Корневое активное <see cref="ITaskInstanceInternal" />.</param>
            private ActiveTask(ITaskInstanceInternal rootTaskInstanceInternal)
            {
                this.rootTaskInstanceInternal = rootTaskInstanceInternal;
            }

            /// <summary>
            ///     Функция привязывает текущее задание.
            /// </summary>
            /// <param name="taskInstanceInternal">Задание.</param>
            /// <returns>Привязанный к потоку активный заголовок.</returns>
            public static ActiveTask Bind(ITaskInstanceInternal taskInstanceInternal)
            {
                // An existing binding on the thread is kept; the given task becomes root only when
                // nothing is bound.
                var output = Thread.GetData(Thread.GetNamedDataSlot(Id)) as ActiveTask ?? new ActiveTask(taskInstanceInternal);
                Thread.SetData(Thread.GetNamedDataSlot(Id), output);
                return output;
            }

            /// <summary>
            ///     Текущий экземпляр задания.
            /// </summary>
            public static ActiveTask Instance
            {
                get
                {
                    // Never null: if nothing is bound, a new empty instance is returned without
                    // being stored.
                    return Thread.GetData(Thread.GetNamedDataSlot(Id)) as ActiveTask ?? new ActiveTask(null);
                }
            }

            /// <summary>
            ///     Корневое задание.
            /// </summary>
            public ITaskInstanceInternal RootTaskInstanceInternal
            {
                get
                {
                    return this.rootTaskInstanceInternal;
                }
            }
        }
    }

    /// <summary>
    ///     Статистика диспетчера задач.
    /// </summary>
    public class GenericTasksManagerStatistic
    {
        /// <summary>
        ///     Количество необработанных новых заданий.
        /// </summary>
        public int NewTaskCount { get; set; }

        /// <summary>
        ///     Количество заданий на контроль прерываний.
        /// </summary>
        public int TrackingTaskCount { get; set; }

        /// <summary>
        ///     Количество написаных сценариев.
        /// </summary>
        public int ScenarioCount { get; set; }

        /// <summary>
        ///     Количество живых фабрик заданий.
        /// </summary>
        public int AliveFactoryCount { get; set; }

        /// <summary>
        ///     Список сценариев.
        /// </summary>
        public IList<ITaskScenario> Scenarios { get; set; }
    }
}
