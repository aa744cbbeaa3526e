/*
 * Runs one task through a status lifecycle and lets other threads wait for or cancel it. Run moves
 * the status from Created to Executing, sets the active-execution marker and queues
 * ExecutingWorkItem through the owning factory. The worker calls the scenario and invoker hooks,
 * settles the status as Executed, Cancelled or Faulted and reports to the owner. It then clears
 * the marker and pulses waiters. Wait spins on the marker, then blocks on syncObject until that
 * pulse or a timeout.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;

namespace LorreNor.GenericPlatform
{
    internal sealed class TaskInstanceInternal<TInvoker, TContext, TContractContext> : ITaskInstanceInternal, ITaskInstance<TContractContext>, IDisposable
        where TInvoker : AbstractTask
        where TContext : TaskContext, TContractContext
        where TContractContext : ITaskContext
    {
        #region Constructors

        internal TaskInstanceInternal(
            string taskKey,
            long globalKey,
            AbstractTaskFactory owner,
            GenericTaskScenario scenario,
            TInvoker taskInvoker,
            TContext context)
        {
            this.taskKey = taskKey;
            this.globalKey = globalKey;
            this.owner = owner;
            this.scenario = scenario;
            this.taskInvoker = taskInvoker;
            this.context = context;
            syncObject = new object();
            // Lazy defers creating the token source until the token is first requested.
            cancellationToken = new Lazy<CancellationToken>(CancellationTokenFactory);
            manager = this.owner.Manager;

            // The context is bound before the task is registered, so it already reports this
            // instance and its token.
            context.BindToGenericTask(this);

            // The status must still be Undefined; anything else throws before the task is
            // registered.
            var factStatus = (GenericTaskStatus) Interlocked.CompareExchange(ref status, (int) GenericTaskStatus.Created, (int) GenericTaskStatus.Undefined);
            if (factStatus != GenericTaskStatus.Undefined)
                throw new GenericTaskInfrastructureException("Ошибка инфраструктуры. Задние находится в некорректном состоянии: " + factStatus);

            // Registration happens only after the status reads Created.
            manager.RegisterNewTask(this);

            // All four timers start together at construction. enqueueTime stops once queuing
            // returns, waitStartTime when a worker picks the task up, and fullTaskTime in the
            // worker's finally. executingTime covers only the invoker call.
            enqueueTime = new Stopwatch();
            waitStartTime = new Stopwatch();
            executingTime = new Stopwatch();
            fullTaskTime = new Stopwatch();
            fullTaskTime.Start(); // планируем постоянное время исполнения, в том числе с запуском-остановкой
            waitStartTime.Start(); // время ожидния на достпность ресурсов, в их числе - добавление в очередь. С последующим запуском и исполнением
            enqueueTime.Start(); // чистое время размещения в очереди. без времени последующего запуска 
        }

        #endregion Constructors

        #region ITaskInstance

        public bool IsAlive
        {
            get
            {
                AbstractTaskFactory taskFactory = owner;
                // A task whose factory reference is null or no longer alive reports itself dead.
                return taskFactory is { } && taskFactory.IsAlive;
            }
        }

        public bool Pooled
        {
            get { return pooled; }
        }

        public GenericTaskStatus AfterExecuteStatus
        {
            get { return afterDoExecute; }
        }

        public GenericTaskStatus GetStatus()
        {
            {
                var res = (GenericTaskStatus) status;
                // The fence after the read keeps later reads from moving ahead of it.
                Thread.MemoryBarrier();
                return res;
            }
        }

        #endregion ITaskInstance

        #region ITaskInstanceInternal

        public bool IsActiveExecuting
        {
            // A compare-exchange with equal value and comparand only reads the marker atomically.
            // The marker is 1 from queuing until the worker's finally.
            get { return Interlocked.CompareExchange(ref executing, ExecutingCode, ExecutingCode) == ExecutingCode; }
        }

        public bool IsExecuted
        {
            // Relies on enum order: any status numerically at or above Executed counts as
            // finished.
            get { return Interlocked.CompareExchange(ref status, 0, 0) >= (int) GenericTaskStatus.Executed; }
        }

        GenericTaskExecutionMode ITaskInstance.ExecutionMode
        {
            get { return taskInvoker.ExecutionMode; }
        }

        string ITaskInstance.Description
        {
            get { return taskInvoker.Description; }
        }

        ITaskContext ITaskInstance.Context
        {
            get { return context; }
        }

        string ITaskInstance.TaskKey
        {
            get { return taskKey; }
        }

        CancellationToken ITaskInstance.CancellationToken
        {
            // The first access creates the token source through the Lazy.
            get { return GetOrCreateCancellationToken(); }
        }

        long ITaskInstance.EnqueueTime
        {
            get { return enqueueTime.ElapsedMilliseconds; }
        }

        long ITaskInstance.WaitStartTime
        {
            get { return waitStartTime.ElapsedMilliseconds; }
        }

        long ITaskInstance.ExecutingTime
        {
            get { return executingTime.ElapsedMilliseconds; }
        }

        long ITaskInstance.FullTime
        {
            get { return fullTaskTime.ElapsedMilliseconds; }
        }

        public void Cancel()
        {
            CancelImplementation();
        }

        // ожидание результата выполнения задачи. еще не выполненная, но выполняющаяся, отмененная считается выполненной.

        /// <summary>
        /// Ожидание результата выполнения задачи. еще не выполненная, но выполняющаяся, отмененная считается выполненной.
        /// </summary>
        public bool Wait(int waitTime, CancellationToken waitCancellationToken, out GenericTaskStatus currentStatus)
        {
            // не активный режим. исполнения. что возможно после получения статуса исполнения. в этом случае проверяем предыдущий статус и возвращаем результат
            if (!IsActiveExecuting)
            {
                // Fast path: when no marker is set and the status is finished, there is nothing to
                // wait for.
                currentStatus = GetStatus();
                if (currentStatus >= GenericTaskStatus.Executed)
                {
                    return true;
                }
            }

            // Для случая выполнения того же задания, его передачи в настоящем режиме исполнения. Текущий поток уже Управляется данной задачей
            if (Thread.CurrentThread == managedThread)
            {
                // A wait called from the worker thread itself must not block, or the task would
                // wait on its own completion. It reports the current state at once.
                currentStatus = GetStatus();
                return !IsActiveExecuting && currentStatus >= GenericTaskStatus.Executed;
            }

            var curMThreadId = Thread.CurrentThread.ManagedThreadId;
            // в случае если задача запущена из основного потока интерфейса. Переходим в режим спин ожидания. Так как компонент интерфейса не доступен для взаимодействия.
            if (curMThreadId == manager.UiManagedThreadId)
            {
                // The UI thread never blocks on the monitor; it only spins five short rounds.
                // SpinWait with wait code 0 and expected code InitialCode just reads executing and
                // succeeds once it is back to 0; otherwise this returns false.
                var spinCompleted = GenericTasksThreadHelper.SpinWait(ref executing, 0, InitialCode, SpinCount2Execute);
                currentStatus = GetStatus();
                return spinCompleted && currentStatus >= GenericTaskStatus.Executed;
            }

            // ожидание снятия маркера активного исполнения - спин ожидание 
            if (GenericTasksThreadHelper.SpinWait(ref executing, 0, InitialCode, SpinCount2Execute))
            {
                // If the marker is cleared but the status is unfinished, for example Created
                // before Run, the code falls through. The blocking loop then exits at once and
                // returns false.
                currentStatus = GetStatus();
                if (currentStatus >= GenericTaskStatus.Executed)
                    return true;
            }

            // ожидание потери маркера активного исполнения
            var startTime = GenericTasksThreadHelper.GetTime();
            // The marker is tested under the same lock the worker takes to pulse, and the worker
            // clears the marker before taking that lock. This order means a pulse cannot slip in
            // between the test and Monitor.Wait.
            lock (syncObject)
            {
                while (IsActiveExecuting)
                {
                    if (waitCancellationToken.IsCancellationRequested)
                    {
                        currentStatus = GetStatus();
                        return false;
                    }

                    // The remaining time is recomputed from the start tick on each wakeup;
                    // waitTime 500 with 120 ms elapsed gives 380. A waitTime of zero or less
                    // returns false here at once.
                    var remaining = GenericTasksThreadHelper.UpdateTimeOut(startTime, waitTime);
                    if (remaining <= 0)
                    {
                        currentStatus = GetStatus();
                        return false;
                    }

                    // The worker calls PulseAll, so every waiting thread is woken when the task
                    // finishes.
                    if (!Monitor.Wait(syncObject, remaining))
                    {
                        // Monitor.Wait returning false means the remaining time ran out without a
                        // pulse.
                        currentStatus = GetStatus();
                        return false;
                    }
                }

                currentStatus = GetStatus(); 
                // The marker has cleared, but success still depends on the final status.
                return currentStatus >= GenericTaskStatus.Executed;
            }
        }

        /// <summary>
        /// These overloads pass CancellationToken.None or discard the status, as needed.
        /// </summary>
        public bool Wait(int waitTime, out GenericTaskStatus curStatus)
        {
            return Wait(waitTime, CancellationToken.None, out curStatus);
        }

        public bool Wait(int waitTime, CancellationToken waitCancellationToken)
        {
            GenericTaskStatus curStatus;
            return Wait(waitTime, waitCancellationToken, out curStatus);
        }

        public bool Wait(int waitTime)
        {
            GenericTaskStatus curStatus;
            return Wait(waitTime, CancellationToken.None, out curStatus);
        }

        #endregion ITaskInstanceInternal

        #region ITaskInstance<TContractContext>

        TContractContext ITaskInstance<TContractContext>.Context => context;

        #endregion ITaskInstance<TContractContext>

        #region ITaskInstanceInternal

        /// <summary> Глобальный ключ. инкрементально возрастающий по значению</summary>
        public long GlobalKey { get { return globalKey; } }

        GenericTaskScenario ITaskInstanceInternal.Scenario
        {
            get { return scenario; }
        }

        #region Methods

        public void Run()
        {
            RunInternal();
        }

        #endregion Methods

        #endregion ITaskInstanceInternal

        #region internal

        #region Methods

        /// <summary>
        /// Disposing requests cancellation through CancelImplementation.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            CancelImplementation();
            if (!disposing)
                return;

            CancelImplementation();
        }

        private void RunInternal()
        {
            #region pretest and current task status update

            // Only the thread that sees Created gets to queue the task. A second Run finds
            // Executing or later and only raises an alert.
            var factStatus = (GenericTaskStatus) Interlocked.CompareExchange(ref status, (int) GenericTaskStatus.Executing, (int) GenericTaskStatus.Created);
            // Undefined here means the constructor's transition never took place, so the task is
            // faulted without being queued.
            if (factStatus == GenericTaskStatus.Undefined)
            {
                // во избежание неопределенного состояния только для контекста и текущего объекта
                afterDoExecute = (GenericTaskStatus) Interlocked.Exchange(ref status, (int) GenericTaskStatus.Faulted);
                // Exceptions thrown while reporting the failure are swallowed, so Run itself does
                // not throw on this path.
                try
                {
                    context.SetFailed(new GenericTaskException("Ошибка инфраструктуры. Задние находится в неопределенном состоянии. Запуск задания невозможен."));
                    owner.OnFaulted(this, taskInvoker, context);
                }
                catch (Exception)
                {
                }

                return;
            }

            // пытаемся запустить задачу
            if (factStatus == GenericTaskStatus.Created)
            {
                var isSuccess = false;
                try
                {
                    // The marker is set before queuing because a pool thread may start
                    // ExecutingWorkItem before QueueTaskForExecuting returns, and that method
                    // asserts the marker is already set. From here on, Wait also treats the task
                    // as in progress.
                    Interlocked.CompareExchange(ref executing, ExecutingCode, InitialCode);

                    scenario.BeforeQueueTask(this);
                    // The factory receives the context as the work-item state, which
                    // ExecutingWorkItem expects. When no scheduler accepts the task,
                    // MultipleSchedulerFactory has already marked the context failed.
                    pooled = isSuccess = owner.QueueTaskForExecuting(this, owner, ExecutingWorkItem, context);

                    enqueueTime.Stop();
                }
                finally
                {
                    // Runs even if the factory throws; isSuccess is then reported as false, the
                    // failure branch runs, and the exception still propagates out of Run.
                    scenario.QueueTaskResult(this, isSuccess);
                    if (isSuccess)
                    {
                        // если задача добавлена в очередь, сбрасывать маркер активного исполнения не нужно. сброс будет произведен после окончательного исполнения
                    }
                    else
                    {
                        manager.RegisterTaskAllert(this, "Не удалось зарегистрировать задание в очереди.");
                        // No worker will clear the marker, so it is cleared here to let spinning
                        // waiters see the task as no longer active.
                        Interlocked.CompareExchange(ref executing, InitialCode, ExecutingCode);
                        // во избежание неопределенного состояния только для контекста и текущего объекта
                        afterDoExecute = (GenericTaskStatus) Interlocked.Exchange(ref status, (int) GenericTaskStatus.Faulted);

                        try
                        {
                            context.SetFailed(new GenericTaskException("Ошибка инфраструктуры. Не удалось разместить задание."));
                            owner.OnFaulted(this, taskInvoker, context);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                return;
            }

            #endregion pretest and current task status update

            // добавление в очередь ресурсов не произошло, поэтому понятия "неопределенное состояние" не существует.

            manager.RegisterTaskAllert(this, "Попытка зупустить задание в некорректном состоянии.");
        }

        private void ExecutingWorkItem(object state)
        {
            Debug.Assert(ReferenceEquals(context, state));

            // The context is read once into a local, so every step below uses the same instance.
            var locContext = context;
            try
            {
                // An exchange is used rather than a plain write so the previous value can be
                // checked against the queuing step.
                var lastExecMarker = Interlocked.Exchange(ref executing, ExecutingCode);
                Debug.Assert(lastExecMarker == ExecutingCode, "Ошибка инфраструктуры. Маркер должен быть установлен заранее при размещении задания в очередь");

                // Recorded so that a Wait called from inside the task on this thread returns
                // instead of blocking.
                managedThread = Thread.CurrentThread;
                GenericTasksManager.ActiveTask.Bind(this);
                waitStartTime.Stop();

                // The invoker runs only if no Cancel has moved the status to Cancelling and the
                // context is not already failed. Otherwise execution is skipped, and the outcome
                // is settled below, e.g. a task cancelled before it started ends Cancelled.
                if (Interlocked.CompareExchange(ref status, (int) GenericTaskStatus.Executing, (int) GenericTaskStatus.Executing) == (int) GenericTaskStatus.Executing &&
                    !locContext.IsFailed)
                {
                    scenario.DoExecute(this, locContext);
                    try
                    {
                        executingTime.Start();
                        taskInvoker.DoExecute(this, locContext);
                    }
                    finally
                    {
                        executingTime.Stop();
                        // The scenario's DoExecuted runs even when the invoker throws; the
                        // exception then reaches the catch below.
                        scenario.DoExecuted(this, locContext);
                    }
                }

                if (locContext.IsFailed)
                {
                    scenario.FailedContext(this, locContext);
                    // afterDoExecute keeps the status that was replaced, here Executing or
                    // Cancelling.
                    afterDoExecute = (GenericTaskStatus) Interlocked.Exchange(ref status, (int) GenericTaskStatus.Faulted);
                    owner.OnFaulted(this, taskInvoker, locContext);

                    return;
                }

                if (locContext.IsCancelled)
                {
                    // A task that cancelled its own context moves from Executing to Cancelling, so
                    // it ends Cancelled below rather than Executed.
                    CancelImplementation();
                }

                // Executed is reached only from Executing. If a Cancel won the race, the status is
                // Cancelling and the next step applies.
                GenericTaskStatus origStatus = (GenericTaskStatus) Interlocked.CompareExchange(ref status, (int) GenericTaskStatus.Executed, (int) GenericTaskStatus.Executing);
                afterDoExecute = origStatus;
                if (origStatus == GenericTaskStatus.Executing)
                {
                    scenario.OnExecuted(this, locContext);
                    owner.OnExecuted(this, taskInvoker, locContext);
                    return;
                }

                origStatus = (GenericTaskStatus) Interlocked.CompareExchange(ref status, (int) GenericTaskStatus.Cancelled, (int) GenericTaskStatus.Cancelling);
                afterDoExecute = origStatus;
                if (origStatus == GenericTaskStatus.Cancelling)
                {
                    // A cancellation requested through the instance is mirrored into the context,
                    // with a generic reason when the context holds none.
                    if (!locContext.IsCancelled)
                        locContext.SetCancelled(null);

                    scenario.OnCancelled(this, locContext);
                    owner.OnCancelled(this, taskInvoker, locContext);
                    return;
                }

                // Any other status, neither Executing nor Cancelling, becomes Faulted without
                // owner or scenario callbacks.
                afterDoExecute = (GenericTaskStatus) Interlocked.Exchange(ref status, (int) GenericTaskStatus.Faulted);
            }
            catch (Exception ex)
            {
                // An exception from the invoker or any hook faults the task. The original
                // exception is nested in the context's failure, and errors while reporting it are
                // swallowed so the finally still runs.
                afterDoExecute = (GenericTaskStatus) Interlocked.Exchange(ref status, (int) GenericTaskStatus.Faulted);
                try
                {
                    locContext.SetFailed(new GenericTaskException("Возникло исключение при исполнении задания. см вложенное исключение", new[] { ex }));
                    scenario.OnFailed(this, locContext);
                    owner.OnFaulted(this, taskInvoker, locContext);
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                fullTaskTime.Stop();
                // The marker is cleared before the pulse, the order Wait relies on, so a waiter
                // that wakes sees it cleared.
                var lastExecMarker = Interlocked.Exchange(ref executing, InitialCode);
                Debug.Assert(lastExecMarker == ExecutingCode, "Ошибка инфраструктуры.");
                lock (syncObject)
                {
                    // PulseAll wakes every waiter rather than one, because several threads may be
                    // waiting on the same task.
                    Monitor.PulseAll(syncObject);
                }
                // OnFinished runs last, after waiters are released, on every path including
                // faults.
                scenario.OnFinished(this, locContext);
            }
        }

        private void CancelImplementation()
        {
            // Only an Executing task moves to Cancelling, and a task in any other status keeps it.
            // An already created token source is cancelled either way.
            var lastStatus = (GenericTaskStatus) Interlocked.CompareExchange(ref status, (int) GenericTaskStatus.Cancelling, (int) GenericTaskStatus.Executing);
            {
                CancellationTokenSource locCancellationTokenSource = cancellationTokenSource;
                if (locCancellationTokenSource != null)
                    locCancellationTokenSource.Cancel();
            }
        }

        private CancellationToken CancellationTokenFactory()
        {
            // This runs inside the Lazy, so normally only once. A task already Cancelling hands
            // out a token that is cancelled from the start.
            cancellationTokenSource = cancellationTokenSource ?? new CancellationTokenSource();
            if (Interlocked.CompareExchange(ref status, (int) GenericTaskStatus.Cancelling, (int) GenericTaskStatus.Cancelling) == (int) GenericTaskStatus.Cancelling)
                cancellationTokenSource.Cancel();

            return cancellationTokenSource.Token;
        }

        private CancellationToken GetOrCreateCancellationToken()
        {
            return cancellationToken.Value;
        }

        #endregion Methods

        #endregion internal

        #region private fields

        /// <summary>
        /// Marker values for executing: 0 means no work is queued or running, 1 means it is queued
        /// or running.
        /// </summary>
        private const int InitialCode = 0;

        private const int ExecutingCode = 1;

        /// <summary>
        /// The number of spin rounds Wait uses before blocking; each round spins longer than the
        /// one before.
        /// </summary>
        private const int SpinCount2Execute = 5;

        private int executing;

        private readonly string taskKey;
        private readonly long globalKey;
        private readonly AbstractTaskFactory owner;
        private readonly GenericTaskScenario scenario;
        private readonly GenericTasksManager manager;
        private readonly TInvoker taskInvoker;
        private readonly TContext context;

        private readonly object syncObject;

        private readonly Lazy<CancellationToken> cancellationToken;
        private volatile CancellationTokenSource cancellationTokenSource;

        private readonly Stopwatch enqueueTime;
        private readonly Stopwatch waitStartTime;
        private readonly Stopwatch executingTime;
        private readonly Stopwatch fullTaskTime;

        private Thread managedThread;
        /// <summary>
        /// Set to true once the owning factory accepts the task for queuing.
        /// </summary>
        private bool pooled;
        /// <summary>
        /// Holds a GenericTaskStatus as an int so that Interlocked calls can change it.
        /// </summary>
        private int status;
        /// <summary>
        /// The status replaced by the last settling transition, exposed through AfterExecuteStatus.
        /// </summary>
        private GenericTaskStatus afterDoExecute;

        #endregion private fields
    }
}
