/*
 * Keeps one scenario per task key in a concurrent dictionary, and starts at most one root task
 * instance in each scenario. Each Run overload validates the task through CheckTask, which relies
 * on the subclass's CheckSupport. It then gets or adds the scenario for the key and, while holding
 * a lock on that scenario, either returns the existing root or creates and runs a new one. When an
 * instance finishes, is cancelled or fails, OnExecuted, OnCancelled and OnFaulted run the matching
 * follow-up task in the same scenario, or drop the scenario from the dictionary when there is
 * none. TryGet looks up a scenario's root without starting anything.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Фабрика для создания экземпляров заданий.
	/// </summary>
	abstract class AbstractTaskFactory :ITaskFactory, IDisposable
	{
		/// <summary>
		/// Scenarios keyed by task key. Run adds entries through GetOrAdd, and the completion
		/// handlers remove them when a chain has no follow-up task. Until an entry is removed,
		/// every Run with that key reuses its scenario.
		/// </summary>
		private readonly ConcurrentDictionary<string, GenericTaskScenario> executingTasks;

        private readonly GenericTasksManager manager;

		/// <summary>
		/// Read from the manager once, in the constructor. It is used as FactoryKey and inside the
		/// keys of follow-up instances.
		/// </summary>
		private readonly long factoryIndex;


		/// <summary>
		/// Dispose(true) sets this flag; Dispose() then sets isDisposed and clears this flag again.
		/// </summary>
		private volatile bool isDisposing;
		private volatile bool isDisposed;


		protected AbstractTaskFactory(GenericTasksManager manager)
		{
			// Checked before anything else, because the next line already calls the manager to get
			// the factory index.
			if (manager == null)
				throw new ArgumentNullException("manager");

			this.manager = manager;
			this.factoryIndex = this.manager.GetFactoryIndex();
			this.executingTasks = new ConcurrentDictionary<string, GenericTaskScenario>();
		}


		/// <summary>
		/// Уникальный ключ фабрики.
		/// </summary>
		public string FactoryKey
		{
			// The key is the decimal text of the index, so index 3 gives "3".
			get { return this.factoryIndex.ToString(); }
		}

		/// <summary>
		/// Индекс фабрики для построения ключей.
		/// </summary>
        public long FactoryIndex
		{
			get { return this.factoryIndex; }
		}

        public GenericTasksManager Manager
		{
			get { return this.manager; }
		}


		/// <summary>
		/// Показывает активна ли фабрика.
		/// </summary>
		public abstract bool IsAlive { get; }

		public bool IsDisposing
		{
			get { return this.isDisposing; }
		}

		public bool IsDisposed
		{
			get { return this.isDisposed; }
		}


		public abstract bool QueueTaskForExecuting(ITaskInstanceInternal taskInstance, AbstractTaskFactory owner, WaitCallback callback, TaskContext taskContext);


		public virtual void AsyncDispose()
		{ }

		protected abstract bool CheckSupport(GenericTaskExecutionMode executionMode);

		/// <summary>
		/// Обработка завершения выполнения задания.
		/// </summary>
		/// <param name="taskInstance">Контекст исполняемого задания.</param>
		/// <param name="taskInvoker">Задание, породившее контекст выполнения.</param>
		/// <param name="taskContext">Контекст выполнения.</param>
		public virtual void OnExecuted(ITaskInstanceInternal taskInstance, AbstractTask taskInvoker, TaskContext taskContext)
		{
			// Only a successful finish follows SuccessActionTask; OnCancelled and OnFaulted both
			// follow FailedActionTask.
			var nextTask = taskInvoker.SuccessActionTask;
			if (nextTask != null)
			{
				// Re-validates the follow-up task, so CheckTask can throw here, inside completion
				// handling.
				var executeTask = this.CheckTask(nextTask);
				var nextIndex = this.manager.GetNextTaskIndex();
				// The key is an index from the manager, a colon, the factory index, then
				// DefaultKey with no separator. Manager index 8, factory index 2 and DefaultKey
				// "load" give "8:2load".
				var executeKey = this.manager.GetNextTaskIndex() + ":" + this.factoryIndex + executeTask.DefaultKey;
				// The follow-up instance joins the finished instance's scenario and gets its
				// context. The scenario's dictionary entry is therefore kept while the chain goes
				// on.
				var currentNextTask = executeTask.CreateContinueTaskInstance(executeKey, nextIndex, this, taskInstance.Scenario, taskContext);
				currentNextTask.Run();
			}
			else
			{
				GenericTaskScenario removedTask;
				// The chain is over, so the scenario is removed and a later Run with this key
				// starts a new one. The result is ignored: if the key is already gone, nothing
				// happens.
				if (this.executingTasks.TryRemove(taskInstance.Scenario.Key, out removedTask))
				{ }
			}
		}

		/// <summary>
		/// Обработка отмены выполнения задания.
		/// </summary>
		/// <param name="taskInstance">Контекст исполняемого задания.</param>
		/// <param name="taskInvoker">Задание, породившее контекст выполнения.</param>
		/// <param name="taskContext">Контекст выполнения.</param>
		public virtual void OnCancelled(ITaskInstanceInternal taskInstance, AbstractTask taskInvoker, TaskContext taskContext)
		{
			var nextTask = taskInvoker.FailedActionTask;
			if (nextTask != null)
			{
				var executeTask = this.CheckTask(nextTask);
				var nextIndex = this.manager.GetNextTaskIndex();
				var executeKey = this.manager.GetNextTaskIndex() + ":" + this.factoryIndex + executeTask.DefaultKey;
				var currentNextTask = executeTask.CreateContinueTaskInstance(executeKey, nextIndex, this, taskInstance.Scenario, taskContext);
				currentNextTask.Run();
			}
			else
			{
				GenericTaskScenario removedTask;
				if (this.executingTasks.TryRemove(taskInstance.Scenario.Key, out removedTask))
				{ }
			}
		}

		/// <summary>
		/// Обработка сбойного завершения выполнения задания.
		/// </summary>
		/// <param name="taskInstance">Контекст исполняемого задания.</param>
		/// <param name="taskInvoker">Задание, породившее контекст выполнения.</param>
		/// <param name="taskContext">Контекст выполнения.</param>
		public virtual void OnFaulted(ITaskInstanceInternal taskInstance, AbstractTask taskInvoker, TaskContext taskContext)
		{
			var nextTask = taskInvoker.FailedActionTask;
			if (nextTask != null)
			{
				var executeTask = this.CheckTask(nextTask);
				var nextIndex = this.manager.GetNextTaskIndex();
                var executeKey = this.manager.GetNextTaskIndex() + ":" + this.factoryIndex + executeTask.DefaultKey;
				var currentNextTask = executeTask.CreateContinueTaskInstance(executeKey, nextIndex, this, taskInstance.Scenario, taskContext);
				currentNextTask.Run();
			}
			else
			{
				// Only a failure with no FailedActionTask registers this alert; a cancellation
				// without one just ends the chain. The alert is registered before the scenario is
				// removed.
				manager.RegisterTaskAllert(taskInstance, "Для данного задания не определен обработчик нештатной ситуации.");

				GenericTaskScenario removedTask;
				if (this.executingTasks.TryRemove(taskInstance.Scenario.Key, out removedTask))
				{ }
			}	
		}


		/// <summary>
		/// The cast throws InvalidCastException for a task that does not derive from AbstractTask.
		/// Support is checked for the task and for its direct success and failure follow-ups only,
		/// one level deep. Deeper follow-ups are checked when the handlers pass them through here
		/// in turn.
		/// </summary>
		protected AbstractTask CheckTask(IGenericTask task)
		{
			var typedTask = (AbstractTask)task;
			if (!CheckSupport(typedTask.ExecutionMode))
			{
				throw new GenericTaskException("Данный тип заданий не поддерживается");
			}

			if (typedTask.SuccessActionTask != null)
			{
				if (!CheckSupport(typedTask.SuccessActionTask.ExecutionMode))
				{
					throw new GenericTaskException("Данный тип заданий не поддерживается");
				}
			}

			if (typedTask.FailedActionTask != null)
			{
				if (!CheckSupport(typedTask.FailedActionTask.ExecutionMode))
				{
					throw new GenericTaskException("Данный тип заданий не поддерживается");
				}
			}

			return typedTask;
		}


		/// <summary>
		/// The flag is set only for an explicit dispose (disposing true), never for a call with
		/// false.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.isDisposing = true;
			}
		}


		/// <summary>
		/// Returns false in three cases: the key has no scenario, the scenario has no root, or the
		/// root is not a TTaskInstance. A type mismatch uses "as", so it gives false rather than an
		/// exception. The scenario is still returned through the out parameter when the root is
		/// missing.
		/// </summary>
		private bool TryGetTaskInternal<TTaskInstance>(string taskKey, out GenericTaskScenario scenario, out TTaskInstance instance)
			where TTaskInstance : class, ITaskInstance
		{
			if (!this.executingTasks.TryGetValue(taskKey, out scenario))
			{
				instance = null;
				return false;
			}

			ITaskInstanceInternal rootInstance;
			if (!scenario.TryGetRoot(out rootInstance))
			{
				instance = null;
				return false;
			}

			instance = rootInstance as TTaskInstance;
			return instance != null;
		}


		#region ITaskFactory Members

		/// <summary>
		/// Order matters: Dispose(true) first sets isDisposing, then this method marks the factory
		/// disposed and clears isDisposing.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);

			this.isDisposed = true;
			this.isDisposing = false;

			GC.SuppressFinalize(this);
		}

		#endregion

		#region ITaskFactory Members

		public ITaskInstance Run(IActionTask actionTask)
		{
			// A keyless Run uses the task's DefaultKey, so repeated runs of the same task object
			// share one scenario.
			return this.Run(actionTask.DefaultKey, actionTask);
		}

		public ITaskInstance<ITaskContext<TParameter>> Run<TParameter>(IActionTaskWithParameter<TParameter> actionTask, TParameter parameterValue)
		{
			return this.Run<TParameter>(actionTask.DefaultKey, actionTask, parameterValue);
		}

		public ITaskInstance<ITaskContext<TResult>> Run<TResult>(IFunctionTask<TResult> functionTask)
		{
			return this.Run<TResult>(functionTask.DefaultKey, functionTask);
		}

		public ITaskInstance<ITaskContext<TResult, TParameter>> Run<TResult, TParameter>(IFunctionTaskWithParameter<TResult, TParameter> actionFunctionTask, TParameter parameterValue)
		{
			return this.Run<TResult, TParameter>(actionFunctionTask.DefaultKey, actionFunctionTask, parameterValue);
		}

		#endregion

		#region ITaskFactory Members

		public ITaskInstance Run(string taskKey, IActionTask actionTask)
		{
			var executeTask = this.CheckTask(actionTask);

			// Under contention, ConcurrentDictionary may run this factory lambda more than once,
			// each time taking an index from the manager, but only one scenario is stored. The
			// lock below makes the check-then-create step atomic, so a scenario gets one root.
			var scenario = this.executingTasks.GetOrAdd(taskKey, key => new GenericTaskScenario(key, this, this.manager.GetNextTaskIndex()));
			
			lock (scenario)
			{
				ITaskInstanceInternal current;
				if (scenario.TryGetRoot(out current))
				{
					// When a root already exists, the new task is never run and the existing
					// instance is returned. The explicit cast throws if that root is not of the
					// requested instance type.
					return (ITaskInstance)current;
				}				

				var nextIndex = this.manager.GetNextTaskIndex();
				current = executeTask.CreateTaskInstance(taskKey, nextIndex, this, scenario);
				current.Run();

				return current;
			}
		}

		public ITaskInstance<ITaskContext<TParameter>> Run<TParameter>(string taskKey, IActionTaskWithParameter<TParameter> actionTask, TParameter parameterValue)
		{
			var executeTask = this.CheckTask(actionTask);

			var scenario = this.executingTasks.GetOrAdd(taskKey, key => new GenericTaskScenario(key, this, this.manager.GetNextTaskIndex()));

			lock (scenario)
			{
				ITaskInstanceInternal current;
				if (scenario.TryGetRoot(out current))
				{
					// The cast throws InvalidCastException if the existing root under this key was
					// started by a different kind of task.
					return (ITaskInstance<ITaskContext<TParameter>>)current;
				}

				var nextIndex = this.manager.GetNextTaskIndex();
				// The parameter value is stored only in a newly created instance; a caller that
				// gets an existing root back has its parameterValue ignored.
				current = executeTask.CreateTaskInstance<TParameter>(taskKey, nextIndex, this, scenario, parameterValue);
				current.Run();

				return (ITaskInstance<ITaskContext<TParameter>>)current;
			}
		}

		public ITaskInstance<ITaskContext<TResult>> Run<TResult>(string taskKey, IFunctionTask<TResult> functionTask)
		{			
			var executeTask = this.CheckTask(functionTask);

			var scenario = this.executingTasks.GetOrAdd(taskKey, key => new GenericTaskScenario(key, this, this.manager.GetNextTaskIndex()));

			lock (scenario)
			{
				ITaskInstanceInternal current;
				if (scenario.TryGetRoot(out current))
				{
					return (ITaskInstance<ITaskContext<TResult>>)current;
				}

				var nextIndex = this.manager.GetNextTaskIndex();
				current = executeTask.CreateTaskInstance(taskKey, nextIndex, this, scenario);
				current.Run();

				return (ITaskInstance<ITaskContext<TResult>>)current;
			}
		}

		public ITaskInstance<ITaskContext<TResult, TParameter>> Run<TResult, TParameter>(string taskKey, IFunctionTaskWithParameter<TResult, TParameter> actionFunctionTask, TParameter parameterValue)
		{
			var executeTask = this.CheckTask(actionFunctionTask);

			var scenario = this.executingTasks.GetOrAdd(taskKey, key => new GenericTaskScenario(key, this, this.manager.GetNextTaskIndex()));

			lock (scenario)
			{
				ITaskInstanceInternal current;
				if (scenario.TryGetRoot(out current))
				{
					return (ITaskInstance<ITaskContext<TResult, TParameter>>)current;
				}

				var nextIndex = this.manager.GetNextTaskIndex();
				current = executeTask.CreateTaskInstance<TParameter>(taskKey, nextIndex, this, scenario, parameterValue);
				current.Run();

				return (ITaskInstance<ITaskContext<TResult, TParameter>>)current;
			}
		}

		#endregion


		#region ITaskFactory members

		public bool TryGet(IActionTask actionTask, out ITaskInstance instance)
		{
			// Looks up by DefaultKey, so it finds only instances started by a keyless Run, or
			// under an explicit key equal to DefaultKey.
			var taskKey = actionTask.DefaultKey;

			GenericTaskScenario scenario;
			return TryGetTaskInternal<ITaskInstance>(taskKey, out scenario, out instance);
		}

		public bool TryGet<TParameter>(IActionTaskWithParameter<TParameter> actionTask, out ITaskInstance<ITaskContext<TParameter>> instance)
		{
			var taskKey = actionTask.DefaultKey;

			GenericTaskScenario scenario;
			return TryGetTaskInternal<ITaskInstance<ITaskContext<TParameter>>>(taskKey, out scenario, out instance);
		}

		public bool TryGet<TResult>(IFunctionTask<TResult> actionTask, out ITaskInstance<ITaskContext<TResult>> instance)
		{
			var taskKey = actionTask.DefaultKey;

			GenericTaskScenario scenario;
			return TryGetTaskInternal<ITaskInstance<ITaskContext<TResult>>>(taskKey, out scenario, out instance);
		}

		public bool TryGet<TResult, TParameter>(IFunctionTaskWithParameter<TResult, TParameter> actionTask, out ITaskInstance<ITaskContext<TResult, TParameter>> instance)
		{
			var taskKey = actionTask.DefaultKey;

			GenericTaskScenario scenario;
			return TryGetTaskInternal<ITaskInstance<ITaskContext<TResult, TParameter>>>(taskKey, out scenario, out instance);
		}


		/// <summary>
		/// Lookup by an explicit key, for instances started by the Run overloads that take one.
		/// </summary>
		public bool TryGet(string taskKey, out ITaskInstance instance)
		{
			GenericTaskScenario scenario;
			return TryGetTaskInternal<ITaskInstance>(taskKey, out scenario, out instance);
		}

		public bool TryGet<TItem>(string taskKey, out ITaskInstance<ITaskContext<TItem>> instance)
		{
			GenericTaskScenario scenario;
			return TryGetTaskInternal<ITaskInstance<ITaskContext<TItem>>>(taskKey, out scenario, out instance);
		}

		public bool TryGet<TResult, TParameter>(string taskKey, out ITaskInstance<ITaskContext<TResult, TParameter>> instance)
		{
			GenericTaskScenario scenario;
			return TryGetTaskInternal<ITaskInstance<ITaskContext<TResult, TParameter>>>(taskKey, out scenario, out instance);
		}

		#endregion
	}
}
