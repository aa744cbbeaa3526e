/*
 * Central registry that holds command definitions keyed by their type, one type context per owning
 * type for parameters, wrappers for owner objects, and a queue of deduplicated background tasks.
 * Command definitions are copy-on-write: readers take the volatile dictionary without locking, and
 * writers copy it under a lock and publish the copy. Adding or removing an owner bumps
 * elementsVersion, which registers the cleanup task, and RegisterTask then drains the task queue
 * on the calling thread. The cleanup task repeats its sweep until the broker version stops
 * changing, disposing and removing owners that are no longer alive. Handler and can-execute
 * delegates are checked against the owner's broker before dispatch through virtual hooks.
 */
namespace LorreNor.GenericPlatform
{
	using System.Collections.Concurrent;
	using System.Diagnostics;
	using System.Collections.Generic;
	using System.Threading;
	using System;
	using System.Runtime.CompilerServices;
	using System.Security.Principal;

	public class GenericCommandBroker
	{
		/// <summary>
		/// Builds all collections and the single cleanup task bound to this broker; commands starts
		/// empty and is only ever replaced, never mutated.
		/// </summary>
		internal GenericCommandBroker()
		{
			syncObject = new Object();
			commands = new Dictionary<Type, GenericCommandDefinition>();
			this.owners = new ConcurrentDictionary<GenericCommandOwner.ObjectReference, GenericCommandOwner>();
			this.parameters = new ConcurrentDictionary<Type, GenericCommandTypeContext>();
			this.taskQueue = new ConcurrentQueue<GenericCommandTask>();
			this.taskSet = new ConcurrentDictionary<GenericCommandTask, GenericCommandTask>();
			this.cleanObjectsTask = new GenericCommandTaskCleanObjects(this);
		}

		/// <summary>
		/// The static constructor leaves defaultBroker unset; Current creates the default on first
		/// use unless a broker was registered before.
		/// </summary>
		static GenericCommandBroker()
		{
		}

		/// <summary>
		/// Must run before the first read of Current, because Current fills defaultBroker on that
		/// read.
		/// </summary>
		internal static void RegisterCurrentCommandBroker(GenericCommandBroker broker)
		{
			if (broker == null) throw new ArgumentNullException("broker");
			// Only succeeds while defaultBroker is still null (before Current is first read); any
			// later call throws instead of replacing the existing broker.
			if (Interlocked.CompareExchange(ref defaultBroker, broker, null) != null)
				throw new InvalidOperationException("Недопустима повторная инииализация брокера по умолчанию.");
		}


		private static GenericCommandBroker defaultBroker;


		/// <summary>
		/// If two threads see null at once, each builds a broker but CompareExchange stores only
		/// the first, and both return the stored instance.
		/// </summary>
		public static GenericCommandBroker Current
		{
			get
			{
				if (defaultBroker == null)
					Interlocked.CompareExchange(ref defaultBroker, new GenericCommandBroker(), null);
				return defaultBroker;
			}
		}

		/// <summary>
		/// The fast path reads the published snapshot without locking, and only a miss takes the
		/// lock. Two threads asking for the same TCommand both reach the lock; the second finds the
		/// first's instance in the copy and returns it, so each command type gets exactly one
		/// instance.
		/// </summary>
		public TCommand EnsureCommand<TCommand>() where TCommand : GenericCommandDefinition, new()
		{
			var commandsSnapshot = commands;
			Thread.MemoryBarrier();

			if (commandsSnapshot.TryGetValue(typeof(TCommand), out var existCommand)) return (TCommand)(Object)existCommand;

			lock (syncObject)
			{
				// Mutates a private copy so readers holding the old snapshot never see a
				// dictionary being changed.
				var newCommands = new Dictionary<Type, GenericCommandDefinition>(commands);
				if (newCommands.TryGetValue(typeof(TCommand), out existCommand))
				{
					return (TCommand)(Object)existCommand;
				}

				var typeContext = EnsureType(typeof(TCommand));
				newCommands.Add(typeof(TCommand), existCommand = new TCommand());
				// Accept runs before the new dictionary is published, so no reader can get a
				// definition that has not received its type context.
				existCommand.Accept(typeContext);

				commands = newCommands;
				return (TCommand)(Object)existCommand;
			}
		}


		public TParameter EnsureParameter<TParameter>(Type parameterOwner, String parameterName) where TParameter : GenericCommandParameter
		{
			var typeContext = EnsureType(parameterOwner);
			return typeContext.EnsureParameter<TParameter>(parameterName);
		}

		/// <summary>
		/// Unlike EnsureCommand this never creates: it returns null when the command was not
		/// ensured yet.
		/// </summary>
		public TCommand GetCommand<TCommand>() where TCommand : GenericCommandDefinition, new()
		{
			var commandsSnapshot = commands;
			Thread.MemoryBarrier();

			if (commandsSnapshot.TryGetValue(typeof(TCommand), out var existCommand)) return (TCommand)(Object)existCommand;
			return default(TCommand);
		}

		/// <summary>
		/// A lookup only; an owner that is not registered yields false and null without being
		/// added.
		/// </summary>
		public Boolean TryGetOwner(Object owner, out IGenericCommandOwner genericCommandOwner)
		{
			var reference = GenericCommandOwner.CreateReference(owner);
			var returnResult = owners.TryGetValue(reference, out var existOwner);
			genericCommandOwner = existOwner;
			return returnResult;
		}



		public IGenericCommandOwner GetOrAddOwner(Object owner)
		{
			return GetOrAddOwnerInternal(owner);
		}

		/// <summary>
		/// Disposes the owner wrapper but does not remove it from owners here; returns false when
		/// the object has no wrapper.
		/// </summary>
		public Boolean MarkOwnerToDelete(object owner, out IGenericCommandOwner genericCommandOwner)
		{
			var reference = GenericCommandOwner.CreateReference(owner);

			owners.TryGetValue(reference, out var genericCommandOwnerInteral);
			genericCommandOwner = genericCommandOwnerInteral;
			if (genericCommandOwnerInteral == null) return false;

			genericCommandOwnerInteral.Dispose();
			return true;
		}

		/// <summary>
		/// Owner indices come from ownerIndexer and start at 1. The version is bumped only when
		/// this call ran the factory, so lookups of existing owners do not trigger the cleanup
		/// task.
		/// </summary>
		internal GenericCommandOwner GetOrAddOwnerInternal(Object owner)
		{
			var reference = GenericCommandOwner.CreateReference(owner);

			var ownerWasChanted = false;
			var result = owners.GetOrAdd(reference, (ref0) =>
			{
				var newIndex = Interlocked.Increment(ref ownerIndexer);
				ownerWasChanted = true;
				return new GenericCommandOwner(newIndex, ref0, this);
			});

			if (ownerWasChanted)
			{
				IncrementElementsVersion();
			}

			return result;
		}

		internal GenericCommandParameters RegisterCommandParameters(Type parameterOwner, ICollection<GenericCommandParameter> newParameters)
		{
			var typeContext = EnsureType(parameterOwner);
			return typeContext.RegisterParameters(newParameters);
		}

		internal Boolean TryGetOwnerInternal(Object owner, out GenericCommandOwner commandOwner)
		{
			var reference = GenericCommandOwner.CreateReference(owner);
			return owners.TryGetValue(reference, out commandOwner);
		}

		/// <summary>
		/// Only a successful removal bumps the version; removing an unknown owner changes nothing.
		/// </summary>
		internal Boolean TryRemoveOwnerInternal(Object owner, out GenericCommandOwner commandOwner)
		{
			var reference = GenericCommandOwner.CreateReference(owner);
			var result = owners.TryRemove(reference, out commandOwner);

			if (result)
			{
				IncrementElementsVersion();
			}
			return result;
		}

		/// <summary>
		/// Увеличение текущей версии всех элементов.
		/// Позволяет обнаруживать и фиксировать наличие изменений до момента
		/// наступления существенных изменений и потребности обновления объектов.
		/// </summary>
		internal Int64 IncrementElementsVersion()
		{
			// Registering the cleanup task also drains the queue on this thread, so the caller
			// adding or removing an owner can wait while the sweep runs.
			var newVersionId = Interlocked.Increment(ref this.elementsVersion);
			RegisterTask(this.cleanObjectsTask);
			return newVersionId;
		}

		/// <summary>
		/// Element keys combine this broker, a fresh Guid, a counter value starting at 1 and the
		/// element's runtime type.
		/// </summary>
		internal GenericCommandKey GetNextElementIndex(GenericCommandElement genericCommandElement)
		{
			if (genericCommandElement == null) throw new ArgumentNullException("genericCommandElement");

			var newIndex = Interlocked.Increment(ref this.elementCounter);
			return new GenericCommandKey(this, Guid.NewGuid(), newIndex, genericCommandElement.GetType());
		}

		/// <summary>
		/// Once the task leaves taskSet, the next RegisterTask for it enqueues it again.
		/// </summary>
		internal void UnregisterTask(GenericCommandTask task)
		{
			GenericCommandTask removingTask;
			this.taskSet.TryRemove(task, out removingTask);
		}

		/// <summary>
		/// Runs until the queue is empty, including tasks enqueued by other threads meanwhile; any
		/// thread calling RegisterTask drains, so tasks can run on several threads.
		/// </summary>
		internal void TaskProcessing()
		{
			while (true)
			{
				GenericCommandTask executedTask;
				if (!this.taskQueue.TryDequeue(out executedTask))
				{
					break;
				}

				executedTask.Execute();
			}
		}

		/// <summary>
		/// taskSet acts as a set: the factory enqueues the task only when it is not already
		/// pending, while IncrementRequestIndex is called either way, so a pending task records the
		/// extra request instead of being queued twice.
		/// </summary>
		internal void RegisterTask(GenericCommandTask task)
		{
			var registeredTask = this.taskSet.GetOrAdd(task, (ref0) =>
			{
				this.taskQueue.Enqueue(ref0);
				return ref0;
			});

			registeredTask.IncrementRequestIndex();

			TaskProcessing();
		}

		internal void RegisterException(String category, String source, Exception exception)
		{
		}

		/// <summary>
		/// One type context per Type; its key uses typeIndexer (first value 1), a new Guid and the
		/// type itself.
		/// </summary>
		private GenericCommandTypeContext EnsureType(Type parameterOwner)
		{
			var result = parameters.GetOrAdd(
				parameterOwner,
				(owner) =>
				{
					var newIndex = Interlocked.Increment(ref typeIndexer);
					var parameterKey = new GenericCommandKey(this, Guid.NewGuid(), newIndex, owner);
					return new GenericCommandTypeContext(this, parameterKey, owner);
				});
			return result;
		}

		/// <summary>
		/// Executes in enumeration order; a null collection throws before anything runs.
		/// </summary>
		internal void ExecuteInternal(IEnumerable<GenericCommandExecutor> executableCommands)
		{
			if (executableCommands == null) throw new ArgumentNullException(nameof(executableCommands));

			foreach (var executor in executableCommands)
			{
				ExecuteInternal(executor);
			}
		}

		/// <summary>
		/// Waits on the definition's WaitCanExecute once before any handler; handlers whose
		/// CheckCanExecuteInternal returns false are skipped.
		/// </summary>
		internal void ExecuteInternal(GenericCommandExecutor executor)
		{
			var genericCommandInstance = executor.CommandInstance;
			genericCommandInstance.CommandDefinition.WaitCanExecute();
			foreach (var commandHandler in executor.CommandHandlers)
			{
				if (commandHandler.CheckCanExecuteInternal())
				{
					commandHandler.ExecuteInternal(genericCommandInstance);
				}
			}
		}

		/// <summary>
		/// An activator without an owner is ignored silently; one whose owner belongs to another
		/// broker throws instead of being dispatched.
		/// </summary>
		internal void CallCanExecuteDelegateInternal(GenericCommandCanExecuteDelegate handler, GenericCommandActivator commandActivator,
			GenericCommandCanExecuteEventArgs eventArgs)
		{
			if (handler == null) throw new ArgumentNullException(nameof(handler));
			if (commandActivator == null) throw new ArgumentNullException(nameof(commandActivator));
			if (eventArgs == null) throw new ArgumentNullException(nameof(eventArgs));

			GenericCommandOwner genericCommandOwner = commandActivator.Owner;
			if (genericCommandOwner == null) return;

			if (genericCommandOwner.Broker != this)
				throw new ArgumentException("Брокер активатора отличен от текущего", nameof(commandActivator));

			CallCanExecuteDelegate(handler, commandActivator, eventArgs);
		}

		internal void CallCommandHandlerDelegateInternal(GenericCommandHandlerDelegate handler, GenericCommandHandler commandHandler,
			GenericCommandExecuteEventArgs eventArgs)
		{
			if (handler == null) throw new ArgumentNullException(nameof(handler));
			if (commandHandler == null) throw new ArgumentNullException(nameof(commandHandler));
			if (eventArgs == null) throw new ArgumentNullException(nameof(eventArgs));

			GenericCommandOwner genericCommandOwner = commandHandler.Owner;
			if (genericCommandOwner == null) return;

			if (commandHandler.Owner?.Broker != this)
				throw new ArgumentException("Брокер обработчик отличен от текущего", nameof(commandHandler));

			CallCommandHandlerDelegate(handler, commandHandler, eventArgs);
		}
		
		/// <summary>
		/// No owner or broker check here, unlike the two delegate paths above.
		/// </summary>
		internal void CallCommandControllerDelegateInternal(GenericCommandController controller, 
			GenericCommandChangedEventArgs eventArgs)
		{
			if(controller == null) throw new ArgumentNullException(nameof(controller));
			if(eventArgs == null) throw new ArgumentNullException(nameof(eventArgs));

			CallCommandController(controller, eventArgs);
		}

		/// <summary>
		/// Default dispatch starts the delegate through BeginInvoke with an empty callback and
		/// returns without waiting; derived brokers can override how delegates run.
		/// </summary>
		protected virtual void CallCanExecuteDelegate(GenericCommandCanExecuteDelegate handler, GenericCommandActivator commandActivator,
			GenericCommandCanExecuteEventArgs eventArgs)
		{
			var asyncMode = commandActivator.AsyncMode;
			var asyncResult = handler.BeginInvoke(commandActivator, eventArgs, ar =>
			{
			}, null);
		}

		protected virtual void CallCommandHandlerDelegate(GenericCommandHandlerDelegate handler, GenericCommandHandler commandHandler,
			GenericCommandExecuteEventArgs eventArgs)
		{
			var asyncMode = commandHandler.AsyncMode;
			var asyncResult = handler.BeginInvoke(commandHandler, eventArgs, ar =>
			{
			}, null);
		}

		/// <summary>
		/// The controller is notified synchronously on the calling thread.
		/// </summary>
		protected virtual void CallCommandController(GenericCommandController commandController, 
			GenericCommandChangedEventArgs eventArgs)
		{
			var asyncMode = commandController.AsyncMode;
			commandController.CommandInstancesChangedInternal(this, eventArgs);
		}


		/// <summary>
		/// Guards only writes to commands; reads go through the volatile snapshot.
		/// </summary>
		private readonly Object syncObject;
		private readonly ConcurrentDictionary<GenericCommandOwner.ObjectReference, GenericCommandOwner> owners;
		/// <summary>
		/// Despite its name, holds the per-type contexts created by EnsureType.
		/// </summary>
		private readonly ConcurrentDictionary<Type, GenericCommandTypeContext> parameters;
		private readonly ConcurrentDictionary<GenericCommandTask, GenericCommandTask> taskSet;
		private readonly ConcurrentQueue<GenericCommandTask> taskQueue;
		private readonly GenericCommandTaskCleanObjects cleanObjectsTask;


		/// <summary>
		/// Replaced as a whole on each new command, so a snapshot taken by a reader stays
		/// consistent.
		/// </summary>
		private volatile Dictionary<Type, GenericCommandDefinition> commands;
		/// <summary>
		/// These counters start at 0 and are incremented before use, so the first issued value is
		/// 1.
		/// </summary>
		private Int32 typeIndexer;
		private Int64 ownerIndexer;
		private Int64 elementCounter;

		/// <summary>
		/// Bumped on every owner add or remove; the cleanup task compares it with the version it
		/// saw last.
		/// </summary>
		private Int64 elementsVersion;

		/// <summary>
		/// Cleanup task that sweeps dead owners until the broker's element version is stable.
		/// </summary>
		private class GenericCommandTaskCleanObjects : GenericCommandTask
		{
			public GenericCommandTaskCleanObjects(GenericCommandBroker broker)
			{
				this.broker = broker;

				this.timer = Stopwatch.StartNew();
				this.lastDateTime = DateTime.Now;
			}

			protected override GenericCommandBroker Broker
			{
				get
				{
					return broker;
				}
			}

			/// <summary>
			/// If the previous sweep ended under 100 ms ago, it waits 100 ms first so bursts of
			/// owner changes share one sweep. Each loop turn records the broker version; if it
			/// equals the version recorded before, nothing changed and the task stops. Example:
			/// task version 0, broker version 1, so a sweep runs and the task stores 1; next turn
			/// the broker is still 1, so it stops.
			/// </summary>
			protected override void ExecuteInternal()
			{
				var attempeRepeat = 0;

				var currentTimer = timer.ElapsedMilliseconds;
				if (currentTimer - lastTimer < 100)
				{
					Console.WriteLine("...");
					Thread.Sleep(100);
				}
				

				while (true)
				{
					Int64 brokerVersion;
					Int64 oldTaskVersion;
					if (StepInStabilized(out brokerVersion, out oldTaskVersion))
					{
						break;
					}

					if (attempeRepeat > 0)
						Thread.Sleep(100);

					var sw = Stopwatch.StartNew();

					// Sweeps an array copy, so owners added or removed during the sweep do not
					// disturb enumeration.
					var ownerArray = broker.owners.ToArray();
					var index = 0;
					var deletedCount = 0;
					foreach (var ownerValue in ownerArray)
					{
						var genericCommandOwner = ownerValue.Value;
						index ++;
						if (genericCommandOwner.IsAlive)
						{
							continue;
						}

						genericCommandOwner.Dispose();
						GenericCommandOwner removerdVlaue;
						// Removes directly from owners rather than through TryRemoveOwnerInternal,
						// so its own deletions do not bump elementsVersion and restart the loop.
						broker.owners.TryRemove(ownerValue.Key, out removerdVlaue);
						deletedCount++;
					}


					sw.Stop();
					// Stored for the 100 ms check at the start of the next run.
					this.lastTimer = timer.ElapsedMilliseconds;
					var endDateTime = DateTime.Now;
					Console.WriteLine($"Clean [{this.totalIteration}-{attempeRepeat}]" +
					                  $":[{this.lastDateTime} - {endDateTime}]  "+
					                  $"Версии [{oldTaskVersion} - {brokerVersion}]   " +
					                  $"Объектов [All:{index} Del:{deletedCount}]  "+
					                  $"Время сбора: {sw.ElapsedMilliseconds} ms");

					attempeRepeat++;
					this.totalIteration++;
					this.lastDateTime = endDateTime;
				}
			}

			/// <summary>
			/// Производится попытка обновления версии задачи.
			/// Версия задачи в дальнейшем будут использована как стартовая при переборке всех элементов.
			/// Делается это до момента начала обхода ВСЕХ элементов.
			/// </summary>
			private bool StepInStabilized(out Int64 brokerVersion, out Int64 oldTaskVersion)
			{
				//Получить версию
				brokerVersion = Interlocked.CompareExchange(ref this.broker.elementsVersion, 0, 0);

				//Обновить версию
				oldTaskVersion = Interlocked.Exchange(ref this.elementsVersion, brokerVersion);

				//Убедится в стабилности.
				return oldTaskVersion == brokerVersion;
			}

			private readonly GenericCommandBroker broker;
			private readonly Stopwatch timer;
			/// <summary>
			/// Last broker version this task recorded; starts at 0.
			/// </summary>
			private Int64 elementsVersion;
			private Int64 lastTimer;
			private DateTime lastDateTime;
			/// <summary>
			/// Counts sweeps across all runs, only for the log line.
			/// </summary>
			private int totalIteration;
		}
	}
}
