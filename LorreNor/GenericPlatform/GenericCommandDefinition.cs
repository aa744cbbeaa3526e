/*
 * Holds one command definition: its declared parameters, the instances, activators and handlers
 * created for it (each in its own element collection), and the controllers that observe it. The
 * create methods resolve an owner record through the broker and register the new element.
 * InformAboutEvent receives element notifications, bumps Interlocked version counters and
 * registers three reusable tasks with the broker. ChangeElementsTask links instances with matching
 * handlers and activators, GenericCommandTaskCeRefresh re-evaluates activators until the counters
 * hold still, and GenericCommandTaskDfChanged pushes instance snapshots and events to controllers.
 * AddParameter must run before Accept, and Accept before CreateInstance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using JetBrains.Annotations;


namespace LorreNor.GenericPlatform
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public abstract partial class GenericCommandDefinition : IEquatable<GenericCommandDefinition>
    {
        /// <summary>
        /// Lock taken around element and controller registration in the create and register
        /// methods; the Remove methods and the tasks do not take it.
        /// </summary>
        private readonly Object elementsSyncObject = new Object();
        /// <summary>
        /// Parameters keyed by ParameterKey; filled only by AddParameter before Accept, then handed
        /// over to the type context in Accept.
        /// </summary>
        private readonly Dictionary<String, GenericCommandParameter> parameters;
        /// <summary>
        /// Identity hash captured once at construction, so the hash stays fixed and agrees with the
        /// reference equality used by Equals.
        /// </summary>
        private readonly Int32 hashCode;
        /// <summary>
        /// Controllers observing this definition, each mapped to the owner record the broker
        /// resolved for it; the key set is what GenericCommandTaskDfChanged notifies.
        /// </summary>
        private readonly ConcurrentDictionary<GenericCommandController, GenericCommandOwner> controllers;
        //Периодически запускаемый поток для пересчета состояния CanExecute команд и уведомления контролеров об этом
        private readonly GenericCommandTaskCeRefresh ceRefreshTask;
        //Периодически запускаемый поток для обновление внутренних списков команд и уведомления контролеров об изменениях
        private readonly GenericCommandTaskDfChanged dfChangedTask;
        /// <summary>
        /// Single reused task that consumes queued add/remove events and links instances with the
        /// handlers and activators that apply to them.
        /// </summary>
        private readonly ChangeElementsTask changedElementsTask;

        /// <summary>
        /// Live element collections; the tasks never iterate these directly but work on GetItems
        /// snapshots, which report when they have expired or been disposed.
        /// </summary>
        private readonly GenericCommandElements<GenericCommandHandler> commandHandlers;
        private readonly GenericCommandElements<GenericCommandActivator> commandActivators;
        private readonly GenericCommandElements<GenericCommandInstance> commandInstances;
        /// <summary>
        /// Counters bumped with Interlocked by InformAboutEvent; each task keeps its own copy and
        /// compares it with these to decide whether another pass is needed.
        /// </summary>
        private Int64 instanceVersion;
        private Int64 activatorVersion;
        private Int64 handlerVersion;
        /// <summary>
        /// canExecuteRequestVersion counts requests to recompute CanExecute;
        /// canExecuteAcceptVersion is set by the refresh task to the request version it last
        /// finished, so accept lower than request means a refresh is still pending.
        /// </summary>
        private Int64 canExecuteRequestVersion;
        private Int64 canExecuteAcceptVersion;

        /// <summary>
        /// Everything is built eagerly, and the order matters: ChangeElementsTask takes its first
        /// snapshots of the three element collections in its constructor, so those collections are
        /// created before it.
        /// </summary>
        protected GenericCommandDefinition()
        {
            hashCode = RuntimeHelpers.GetHashCode(this);
            // Stays Unregistered until Accept; Accept refuses to run once it changes, and
            // CreateInstance refuses to run while it holds.
            Id = GenericCommandKey.Unregistered;
            commandHandlers = new GenericCommandElements<GenericCommandHandler>(true);
            commandActivators = new GenericCommandElements<GenericCommandActivator>(true);
            commandInstances = new GenericCommandElements<GenericCommandInstance>(true);
            dfChangedTask = new GenericCommandTaskDfChanged(this);
            ceRefreshTask = new GenericCommandTaskCeRefresh(this);
            changedElementsTask = new ChangeElementsTask(this);
            parameters = new Dictionary<String, GenericCommandParameter>();
            controllers = new ConcurrentDictionary<GenericCommandController, GenericCommandOwner>();
        }

        #region Overrides of Object

        /// <summary>
        /// Null and objects of a different runtime type are rejected before the typed overload,
        /// which reduces to reference equality, so two distinct definitions are never equal.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((GenericCommandDefinition)obj);
        }
        /// <summary>
        /// Int32.GetHashCode returns the value itself, so the result equals the identity hash
        /// RuntimeHelpers.GetHashCode gave for this object at construction.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return hashCode.GetHashCode();
        }

        #endregion

        #region Методы для публичных потомков

        /// <summary>
        /// Explicit-owner overload: the activator gets no CanExecute delegate; the next overload
        /// derives the owner from the delegate's target instead.
        /// </summary>
        public virtual GenericCommandActivator CreateActivator([CanBeNull] String name, [NotNull] GenericCommandFilterDelegate commandFilter, GenericCommandAsyncMode asyncMode, [NotNull] Object owner)
        {
            return CreateActivatorInternal(name, commandFilter, asyncMode, owner);
        }

        /// <summary>
        /// The owner is canExecuteHandler.Target, so a delegate to a static method is refused with
        /// NotSupportedException.
        /// </summary>
        public virtual GenericCommandActivator CreateActivator([CanBeNull] String name, [NotNull] GenericCommandFilterDelegate commandFilter, GenericCommandAsyncMode asyncMode, [NotNull] GenericCommandCanExecuteDelegate canExecuteHandler)
        {
            return CreateActivatorInternal(name, commandFilter, asyncMode, canExecuteHandler);
        }

        /// <summary>
        /// The handler's owner is the delegate's target; a static-method delegate is refused with
        /// NotSupportedException.
        /// </summary>
        public virtual GenericCommandHandler CreateHandler([CanBeNull] String name, [NotNull] GenericCommandFilterDelegate commandFilter, GenericCommandAsyncMode asyncMode, [NotNull] GenericCommandHandlerDelegate handler)
        {
            return CreateHandlerInternal(name, commandFilter, asyncMode, handler);
        }
        /// <summary>
        /// Requires Accept to have run; the broker returns or adds the owner record for owner, and
        /// the instance is registered under elementsSyncObject. An empty values array passes the
        /// null check and is accepted.
        /// </summary>
        protected virtual GenericCommandInstance CreateInstance([NotNull] Object owner, [CanBeNull]String name, [NotNull] params GenericCommandValue[] values)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");
            if (values == null)
                throw new ArgumentNullException("values");
            if (Id == GenericCommandKey.Unregistered) //Не зарегистрирована
                throw new InvalidOperationException("Команда не зарегистрирована");
            var commandOwner = Broker.GetOrAddOwnerInternal(owner);
            var commandInstance = new GenericCommandInstance(commandOwner, this, name, values);
            lock (elementsSyncObject)
            {
                commandInstances.RegisterElement(commandInstance);
            }
            return commandInstance;
        }
        /// <summary>
        /// Only allowed before Accept sets TypeContext; afterwards it throws ReadOnlyException.
        /// Returns the same argument, typed as TParameter.
        /// </summary>
        protected TParameter AddParameter<TParameter>([NotNull]TParameter parameter) where TParameter : GenericCommandParameter
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter");
            if (TypeContext != null)
                throw new ReadOnlyException(String.Format("Команда с типом: [{0}] и именм: [{1}] уже инициализирована. Регистрация новых параметров запрещена.", GetType().FullName, Id));
            GenericCommandParameter innerParameter;
            // A second parameter with an already used ParameterKey is rejected before anything is
            // stored.
            if (parameters.TryGetValue(parameter.ParameterKey, out innerParameter))
                throw new InvalidOperationException("Параметер с именем: [" + parameter.Name+ "] уже зарегистрирован.");
            // Catches a parameter equal to one already stored even under a different key;
            // ContainsValue scans all values, so this check is linear in the parameter count.
            if (parameters.ContainsValue(parameter))
                throw new InvalidOperationException("Параметер с именем: [" + parameter.Name + "] уже зарегистрирован.");
            parameters.Add(parameter.ParameterKey, parameter);
            return parameter;
        }
        #endregion

        #region Методы для внутреннего использования

        /// <summary>
        /// One-time registration: stores the context, hands it the collected parameters and only
        /// then assigns Id. If RegisterParameters throws, TypeContext is already set while Id is
        /// still Unregistered, so Accept can be called again and AddParameter is already blocked.
        /// </summary>
        internal void Accept([NotNull] GenericCommandTypeContext typeContext)
        {
            if (Id != GenericCommandKey.Unregistered) //Уже зарегистрирована
                throw new InvalidOperationException("Команда была ранее зарегистрирована");
            // A null typeContext throws here before any field is assigned.
            TypeContext = typeContext ?? throw new ArgumentNullException("typeContext");
            typeContext.RegisterParameters(parameters.Values);
            Id = typeContext.TypeId;
        }
        /// <summary>
        /// Only controllers bound to this definition are accepted. If the same controller registers
        /// again, TryAdd keeps the first mapping, and the owner the broker just resolved is still
        /// returned.
        /// </summary>
        internal GenericCommandOwner RegisterCommandController([NotNull] GenericCommandController commandController)
        {
            if (commandController == null)
                throw new ArgumentNullException("commandController");
            if (commandController.CommandDefinition != this)
                throw new ArgumentException("Переданный контроллер ассоциирован с другим определением команды", "commandController");
            var commandOwner = Broker.GetOrAddOwnerInternal(commandController);
            lock (elementsSyncObject)
            {
                controllers.TryAdd(commandController, commandOwner);   
            }
            return commandOwner;
        }
        /// <summary>
        /// Drops the controller from the set GenericCommandTaskDfChanged notifies; an unknown
        /// controller is a no-op, and a null one makes TryRemove throw ArgumentNullException.
        /// </summary>
        internal void UnregisterController([NotNull] GenericCommandController commandController)
        {
            GenericCommandOwner commandOwner;
            controllers.TryRemove(commandController, out commandOwner);
        }
        /// <summary>
        /// Waits until the refresh task has accepted at least the request version seen on entry.
        /// Example: request 7, accept 5 → spins until accept reaches 7 or 30 ms pass; accept
        /// already 7 → returns at once. The SpinUntil result is ignored, so after the timeout it
        /// returns even if the refresh has not caught up.
        /// </summary>
        internal void WaitCanExecute()
        {
            var curRv = GetCanExecuteRequestVersion();
            var accRv = GetCanExecuteAcceptVersion();
            if (accRv < curRv) // нужно подождать
                SpinWait.SpinUntil(
                    () =>
                    {
                        Int64 cRv = GetCanExecuteAcceptVersion();
                        return curRv <= cRv;
                    }, 30);
        }

        /// <summary>
        /// Routes element notifications. Instance add/remove relinks elements, notifies controllers
        /// and requests a CanExecute refresh. Handler add/remove relinks and refreshes. CanExecute
        /// changes only refresh. Activator add/remove only relinks. The element is cast to the type
        /// implied by eventType, so a mismatched element throws InvalidCastException.
        /// </summary>
        internal void InformAboutEvent([NotNull]GenericCommandElement commandElement, GenericCommandEventType eventType)
        {
            switch (eventType)
            {
                case GenericCommandEventType.Unknown:
                    break;
                case GenericCommandEventType.RegisterCommandInstance:
                case GenericCommandEventType.UnregisterCommandInstance:
                    {
                        // The counter is bumped before the event is built, so the event carries
                        // the new value, and before the tasks are queued, so
                        // GenericCommandTaskDfChanged sees the counter as moved.
                        var newRv = Interlocked.Increment(ref instanceVersion);
                        var cEvent = new GenericCommandDefenitionChangeEvent<GenericCommandInstance>((GenericCommandInstance)commandElement, eventType, newRv);
                        AsyncChangeElements(cEvent);
                        AsyncRefreshDfChanged(cEvent);
                        // The request counter moves before the task is registered, so a refresh
                        // pass already running notices the change and loops again.
                        Interlocked.Increment(ref canExecuteRequestVersion);
                        AsyncRefreshCanExecute();
                        break;
                    }
                case GenericCommandEventType.RegisterCommandHandler:
                case GenericCommandEventType.UnregisterCommandHandler:
                    {
                        var newRv = Interlocked.Increment(ref handlerVersion);
                        var cEvent = new GenericCommandDefenitionChangeEvent<GenericCommandHandler>((GenericCommandHandler)commandElement, eventType, newRv);
                        AsyncChangeElements(cEvent);
                        Interlocked.Increment(ref canExecuteRequestVersion);
                        AsyncRefreshCanExecute();
                        break;
                    }
                case GenericCommandEventType.CommandInstanceChangeCanExecute:
                case GenericCommandEventType.CommandHandlerChangeCanExecute:
                    {
                        Interlocked.Increment(ref canExecuteRequestVersion);
                        AsyncRefreshCanExecute();
                        break;
                    }
                case GenericCommandEventType.RegisterCommandActivator:
                case GenericCommandEventType.UnregisterCommandActivator:
                    {
                        var newRv = Interlocked.Increment(ref instanceVersion);
                        var cEvent = new GenericCommandDefenitionChangeEvent<GenericCommandActivator>((GenericCommandActivator)commandElement, eventType, newRv);
                        AsyncChangeElements(cEvent);
                        Interlocked.Increment(ref activatorVersion);
                        break;
                    }
                default:
                    // Any eventType outside the listed cases throws; Unknown is the only listed
                    // value that is silently ignored.
                    throw new ArgumentOutOfRangeException("eventType", eventType, null);
            }
           
        }
        /// <summary>
        /// Удаление экземпляра команды
        /// </summary>
        /// <param name="instance">Удаляемый экземпляр</param>
        internal void RemoveInstance(GenericCommandInstance instance)
        {
            // The removed element returned through value is discarded; only the removal by Key
            // matters. A null instance throws NullReferenceException when Key is read.
            GenericCommandInstance value;
            commandInstances.TryUnregisterElement(instance.Key, out value);
        }
        /// <summary>
        /// Удаление экземпляра активатора
        /// </summary>
        /// <param name="element">Удаляемый экземпляра</param>
        internal void RemoveActivator(GenericCommandActivator element)
        {
            GenericCommandActivator value;
            commandActivators.TryUnregisterElement(element.Key, out value);
        }
        /// <summary>
        /// Удаление экземпляра обработчика
        /// </summary>
        /// <param name="element">Удаляемый экземпляра</param>
        internal void RemoveHandler(GenericCommandHandler element)
        {
            GenericCommandHandler value;
            commandHandlers.TryUnregisterElement(element.Key, out value);
        }
        #endregion

        #region Создание регстраторов обработчиков


        /// <summary>
        /// Explicit-owner variant: the selector is obtained per owner and filter through
        /// GetOrAddCommandSelector, there is no CanExecute delegate, and the first CanExecute
        /// evaluation runs under elementsSyncObject after registration.
        /// </summary>
        private GenericCommandActivator CreateActivatorInternal(String name, GenericCommandFilterDelegate commandFilter, GenericCommandAsyncMode asyncMode, Object owner)
        {
            if (commandFilter == null)
                throw new ArgumentNullException("commandFilter");
            if (owner == null)
                throw new ArgumentNullException("owner");
            var commandOwner = Broker.GetOrAddOwnerInternal(owner);
            var commandSelector = commandOwner.GetOrAddCommandSelector(commandFilter);
            var commandActivator = new GenericCommandActivator(this, commandOwner, name, asyncMode, commandSelector, null);
            commandActivators.RegisterElement(commandActivator);
            lock (elementsSyncObject)
            {
                commandActivator.RefreshCanExecute();
            }
            return commandActivator;
        }
        /// <summary>
        /// Delegate variant: the CanExecute delegate is wrapped per owner, registration happens
        /// under the lock, and the first evaluation runs after the lock is released.
        /// </summary>
        private GenericCommandActivator CreateActivatorInternal(String name, GenericCommandFilterDelegate commandFilter, GenericCommandAsyncMode asyncMode, GenericCommandCanExecuteDelegate canExecuteHandler)
        {
            if (commandFilter == null)
                throw new ArgumentNullException("commandFilter");

            if (canExecuteHandler == null)
                throw new ArgumentNullException("canExecuteHandler");
            // Target is null for a static method, leaving no owner to key the selector and
            // delegate caches on.
            var owner = canExecuteHandler.Target;
            if (owner == null)
                throw new NotSupportedException("Обработчики статических методов не поддерживаются");
            var commandOwner = Broker.GetOrAddOwnerInternal(owner);
            var commandSelector = commandOwner.GetOrAddCommandSelector(commandFilter);
            var сomExecuteInvoker = commandOwner.GetOrAddCanExecuteDelegate(canExecuteHandler);
            var commandActivator = new GenericCommandActivator(this, commandOwner, name, asyncMode, commandSelector, сomExecuteInvoker);
            lock (elementsSyncObject)
            {
                commandActivators.RegisterElement(commandActivator);
            }
            commandActivator.RefreshCanExecute();
            return commandActivator;
        }
        /// <summary>
        /// Same owner, selector and invoker resolution as the activator path; the handler is
        /// registered under elementsSyncObject, and no CanExecute evaluation is run here.
        /// </summary>
        private GenericCommandHandler CreateHandlerInternal(String name, GenericCommandFilterDelegate commandFilter, GenericCommandAsyncMode asyncMode, GenericCommandHandlerDelegate handler)
        {
            if (commandFilter == null)
                throw new ArgumentNullException("commandFilter");
            if (handler == null)
                throw new ArgumentNullException("handler");
            var owner = handler.Target;
            if (owner == null)
                throw new NotSupportedException("Обработчики статических методов не поддерживаются");
            var commandOwner = Broker.GetOrAddOwnerInternal(owner);
            var commandSelector = commandOwner.GetOrAddCommandSelector(commandFilter);
            var invoker = commandOwner.GetOrAddHandlerDelegate(handler);
            var commandHandler = new GenericCommandHandler(this, commandOwner, name, asyncMode, commandSelector, invoker);
            lock (elementsSyncObject)
            {
                commandHandlers.RegisterElement(commandHandler);
            }
            return commandHandler;
        }
        #endregion

        #region Задачи

        /// <summary>
        /// Appends the current controller keys to the caller's buffer without clearing it.
        /// Enumerating a ConcurrentDictionary is allowed during concurrent adds and removes, so
        /// controllers changing at the same moment may or may not be included.
        /// </summary>
        private void DetermineControllers(List<GenericCommandController> buffer)
        {
            foreach (var controller in controllers)
            {
                buffer.Add(controller.Key);
            }
        }

        #endregion

        #region Управление счетчиками версий

        /// <summary>
        /// Only the refresh task writes this; Exchange keeps the 64-bit store atomic even where
        /// plain Int64 writes are not.
        /// </summary>
        private void SetCanExecuteAcceptVersion(Int64 version)
        {
            Interlocked.Exchange(ref canExecuteAcceptVersion, version);
        }
        /// <summary>
        /// CompareExchange with equal comparand and value never changes the field (MinValue would
        /// be replaced by MinValue) and returns it atomically, giving a torn-free 64-bit read.
        /// </summary>
        private Int64 GetCanExecuteAcceptVersion()
        {
            return Interlocked.CompareExchange(ref canExecuteAcceptVersion, Int64.MinValue, Int64.MinValue);
        }

        #endregion

        #region GetVersions
        /// <summary>
        /// Same atomic-read pattern for the counters InformAboutEvent increments; the tasks compare
        /// these results with their own recorded copies.
        /// </summary>
        private Int64 GetCanExecuteRequestVersion()
        {
            return Interlocked.CompareExchange(ref canExecuteRequestVersion, Int64.MinValue, Int64.MinValue);
        }
        private Int64 GetInstanceRequestVersion()
        {
            return Interlocked.CompareExchange(ref instanceVersion, Int64.MinValue, Int64.MinValue);
        }
        private Int64 GetActivatorVersion()
        {
            return Interlocked.CompareExchange(ref activatorVersion, Int64.MinValue, Int64.MinValue);
        }
        private Int64 GetHandlerVersion()
        {
            return Interlocked.CompareExchange(ref handlerVersion, Int64.MinValue, Int64.MinValue);
        }
        #endregion
        /// <summary>
        /// Each call wraps a fresh GetItems snapshot in a new view, so the refresh task can retake
        /// it whenever the activator counter moves.
        /// </summary>
        private GenericCommandActivators DetermineCommandActivators()
        {
            var activators = new GenericCommandActivators();
            var container = commandActivators.GetItems();
            activators.SetDataContainer(container);
            return activators;
        }

        /// <summary>
        /// The refresh task carries no payload, so every request registers the same object; pending
        /// requests are tracked only through canExecuteRequestVersion.
        /// </summary>
        private void AsyncRefreshCanExecute()
        {
            var task = ceRefreshTask;
            Broker.RegisterTask(task);
        }
        /// <summary>
        /// The event is queued before the task is registered, so the run that follows already finds
        /// it in the queue.
        /// </summary>
        private void AsyncChangeElements(GenericCommandDefenitionChangeEvent changeEvent)
        {
            var task = changedElementsTask;
            task.EqueueEvent(changeEvent);
            Broker.RegisterTask(task);
        }
        /// <summary>
        /// Only instance events reach this task; as above, the event is enqueued before
        /// registration.
        /// </summary>
        private void AsyncRefreshDfChanged(GenericCommandDefenitionChangeEvent<GenericCommandInstance> changeEvent)
        {
            var task = dfChangedTask;
            task.EqueueEvent(changeEvent);
            Broker.RegisterTask(task);
        }
        private GenericCommandInstances GetCommandInstances()
        {
            var instances = new GenericCommandInstances();
            var container = commandInstances.GetItems();
            instances.SetDataContainer(container);
            return instances;
        }

        //Задача для обновления списка команд
        private class ChangeElementsTask : GenericCommandTask
        {
            private readonly GenericCommandDefinition definition;
            /// <summary>
            /// Change events wait here in arrival order until ExecuteInternal drains them.
            /// </summary>
            private readonly ConcurrentQueue<GenericCommandDefenitionChangeEvent> registeredEvents;

            /// <summary>
            /// Cached snapshots of the definition's collections; the TryGet helpers replace them
            /// once they report expired, and only this task reads or writes them.
            /// </summary>
            private IGenericCommandElements<GenericCommandInstance> commandInstancesBuffer;
            private IGenericCommandElements<GenericCommandActivator> commandActivatorsBuffer;
            private IGenericCommandElements<GenericCommandHandler> commandHandlersBuffer;

            public ChangeElementsTask(GenericCommandDefinition definition)
            {
                this.definition = definition;
                registeredEvents = new ConcurrentQueue<GenericCommandDefenitionChangeEvent>();
                // The initial snapshots are taken here, which is why the definition builds its
                // collections before this task.
                commandInstancesBuffer = this.definition.commandInstances.GetItems();
                commandActivatorsBuffer = this.definition.commandActivators.GetItems();
                commandHandlersBuffer = this.definition.commandHandlers.GetItems();
            }

            #region Overrides of GenericCommandTask

            protected override GenericCommandBroker Broker
            {
                get
                {
                    return definition.Broker;
                }
            }
            public void EqueueEvent(GenericCommandDefenitionChangeEvent changeEvent)
            {
                registeredEvents.Enqueue(changeEvent);
            }
            /// <summary>
            /// Drains every queued event and dispatches by action; CanExecute and Unknown events
            /// need no relinking. It does nothing while the broker is null, and it stops early,
            /// leaving the remaining events queued, once the instance snapshot reports disposal.
            /// </summary>
            protected override void ExecuteInternal()
            {
                var broker = definition.Broker;
                if (broker == null)
                    return;
                while (registeredEvents.TryDequeue(out var oneEvent)) //Обработка всех событий
                {
                    if (commandInstancesBuffer.IsDisposed())
                        return;
                    switch (oneEvent.Action)
                    {
                        case GenericCommandEventType.RegisterCommandHandler:
                            RegisterCommandHandler(oneEvent);
                            break;
                        case GenericCommandEventType.UnregisterCommandHandler:
                            UnregisterCommandHandler(oneEvent);
                            break;
                        case GenericCommandEventType.RegisterCommandInstance:
                            RegisterCommandInstance(oneEvent);
                            break;
                        case GenericCommandEventType.UnregisterCommandInstance:
                            UnrgisterCommandInstance(oneEvent);
                            break;
                        case GenericCommandEventType.RegisterCommandActivator:
                            RegisterCommandActivator(oneEvent);
                            break;
                        case GenericCommandEventType.UnregisterCommandActivator:
                            UnrgisterCommandActivator(oneEvent);
                            break;
                        case GenericCommandEventType.Unknown:
                            break;
                        case GenericCommandEventType.CommandInstanceChangeCanExecute:
                            break;
                        case GenericCommandEventType.CommandHandlerChangeCanExecute:
                            break;
                        default:
                            // An action outside the enum throws, which leaves the rest of the
                            // queue for a later run.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            /// <summary>
            /// Offers the new handler to each instance its selector accepts. The do/while repeats
            /// the whole pass whenever the instance snapshot had expired, so instances added during
            /// a pass are covered too.
            /// </summary>
            private void RegisterCommandHandler(GenericCommandDefenitionChangeEvent oneEvent)
            {
                // The return value here does not matter; only the call in the loop condition
                // decides whether to repeat.
                TryGetCommandInstances(out var commandInstances);
                do
                {
                    // Also catches the disposed case, in which TryGetCommandInstances returns a
                    // null list; returning here keeps that null from being indexed.
                    if (commandInstancesBuffer.IsDisposed())
                        return;
                    var comHandler = (GenericCommandHandler)oneEvent.Element;
                    for (int j = 0; j < commandInstances.Count; j++)
                    {
                        var instance = commandInstances[j];
                        if (comHandler.CommandSelector.IsApplicable(instance))
                        {
                            instance.TryRegisterApplicableHandler(comHandler);
                        }
                    }
                } while (TryGetCommandInstances(out commandInstances));
            }
            /// <summary>
            /// Asks every instance to drop the handler without consulting the selector, so any
            /// instance holding it lets it go; repeated on an expired snapshot.
            /// </summary>
            private void UnregisterCommandHandler(GenericCommandDefenitionChangeEvent oneEvent)
            {
                TryGetCommandInstances(out var commandInstances);
                do
                {
                    if (commandInstancesBuffer.IsDisposed())
                        return;
                    var comHandler = (GenericCommandHandler)oneEvent.Element;
                    for (int j = 0; j < commandInstances.Count; j++)
                    {
                        var instance = commandInstances[j];
                        instance.TryUnregisterApplicableHandler(comHandler);
                    }
                } while (TryGetCommandInstances(out commandInstances));
            }
            /// <summary>
            /// Two passes, each repeated on an expired snapshot. First the instance is offered to
            /// every activator whose selector accepts it, then every accepting handler is
            /// registered on the instance. Disposal of the activator collection ends the method
            /// before the handler pass.
            /// </summary>
            private void RegisterCommandInstance(GenericCommandDefenitionChangeEvent oneEvent)
            {
                TryGetCommandActivators(out var commandActivators);
                do
                {
                    if (commandActivatorsBuffer.IsDisposed())
                        return;
                    var instance = (GenericCommandInstance)oneEvent.Element;
                    for (int j = 0; j < commandActivators.Count; j++)
                    {
                        var activator = commandActivators[j];
                        // Activators, like handlers, are filtered by their selector here.
                        if (activator.CommandSelector.IsApplicable(instance))
                            activator.TryRegisterApplicableInstance(instance);
                    }
                } while (TryGetCommandActivators(out commandActivators));
                TryGetCommandHandlers(out var commandHandlers);
                do
                {
                    if (commandHandlersBuffer.IsDisposed())
                        return;
                    var instance = (GenericCommandInstance)oneEvent.Element;
                    for (int j = 0; j < commandHandlers.Count; j++)
                    {
                        var handler = commandHandlers[j];
                        if (handler.CommandSelector.IsApplicable(instance))
                            instance.TryRegisterApplicableHandler(handler);
                    }
                } while (TryGetCommandHandlers(out commandHandlers));
            }
            /// <summary>
            /// Mirrors RegisterCommandInstance in two passes: every activator is told to drop the
            /// instance, then the handler pass clears handler links on the instance; disposal ends
            /// it early in the same way.
            /// </summary>
            private void UnrgisterCommandInstance(GenericCommandDefenitionChangeEvent oneEvent)
            {
                TryGetCommandActivators(out var commandActivators);
                do
                {
                    if (commandActivatorsBuffer.IsDisposed())
                        return;
                    var instance = (GenericCommandInstance)oneEvent.Element;
                    for (int j = 0; j < commandActivators.Count; j++)
                    {
                        var activator = commandActivators[j];
                        activator.TryUnregisterApplicableInstance(instance);
                    }
                } while (TryGetCommandActivators(out commandActivators));
                TryGetCommandHandlers(out var commandHandlers);
                do
                {
                    if (commandHandlersBuffer.IsDisposed())
                        return;
                    var instance = (GenericCommandInstance)oneEvent.Element;
                    for (int j = 0; j < commandHandlers.Count; j++)
                    {
                        var handler = commandHandlers[j];
                        if (handler.CommandSelector.IsApplicable(instance))
                            instance.TryUnregisterApplicableHandler(handler);
                    }
                } while (TryGetCommandHandlers(out commandHandlers));
            }
            /// <summary>
            /// Links the new activator with each instance its selector accepts, repeating whenever
            /// the instance snapshot had expired.
            /// </summary>
            private void RegisterCommandActivator(GenericCommandDefenitionChangeEvent oneEvent)
            {
                TryGetCommandInstances(out var commandInstances);
                do
                {
                    if (commandInstancesBuffer.IsDisposed())
                        return;
                    var comActivator = (GenericCommandActivator)oneEvent.Element;
                    for (int j = 0; j < commandInstances.Count; j++)
                    {
                        var instance = commandInstances[j];
                        if (comActivator.CommandSelector.IsApplicable(instance))
                        {
                            comActivator.TryRegisterApplicableInstance(instance);
                        }
                    }
                } while (TryGetCommandInstances(out commandInstances));
            }
            /// <summary>
            /// Passes every instance to the activator for removal regardless of its selector,
            /// repeating on an expired snapshot.
            /// </summary>
            private void UnrgisterCommandActivator(GenericCommandDefenitionChangeEvent oneEvent)
            {
                TryGetCommandInstances(out var commandInstances);
                do
                {
                    if (commandInstancesBuffer.IsDisposed())
                        return;
                    var comActivator = (GenericCommandActivator)oneEvent.Element;
                    for (int j = 0; j < commandInstances.Count; j++)
                    {
                        var instance = commandInstances[j];
                        comActivator.TryUnregisterApplicableInstance(instance);
                    }
                } while (TryGetCommandInstances(out commandInstances));
            }


            /// <summary>
            /// Returns false with the cached list while the snapshot is current. When it has
            /// expired, it fetches snapshots until one is current and returns true, telling the
            /// caller its last pass may have missed changes. Disposal returns false with null.
            /// Example: the snapshot expired once → one GetItems call, true; the caller's loop runs
            /// again, and the next call sees a current snapshot → false, and the loop ends.
            /// </summary>
            private bool TryGetCommandInstances(out IReadOnlyList<GenericCommandInstance> commandInstances)
            {
                if (!commandInstancesBuffer.IsExpired())
                {
                    commandInstances = commandInstancesBuffer.Values;
                    return false;
                }
                // Disposal is tested on every turn before fetching, since a disposed collection
                // would never yield a current snapshot.
                while (commandInstancesBuffer.IsExpired())
                {
                    if (commandInstancesBuffer.IsDisposed())
                    {
                        commandInstances = null;
                        return false;
                    }
                    commandInstancesBuffer = definition.commandInstances.GetItems();
                }
                commandInstances = commandInstancesBuffer.Values;
                return true;
            }
            /// <summary>
            /// Same contract as TryGetCommandInstances, for the handler collection.
            /// </summary>
            private bool TryGetCommandHandlers(out IReadOnlyList<GenericCommandHandler> commandHandlerss)
            {
                if (!commandHandlersBuffer.IsExpired())
                {
                    commandHandlerss = commandHandlersBuffer.Values;
                    return false;
                }
                while (commandHandlersBuffer.IsExpired())
                {
                    if (commandHandlersBuffer.IsDisposed())
                    {
                        commandHandlerss = null;
                        return false;
                    }
                    commandHandlersBuffer = definition.commandHandlers.GetItems();
                }
                commandHandlerss = commandHandlersBuffer.Values;
                return true;
            }
            /// <summary>
            /// Same contract as TryGetCommandInstances, for the activator collection.
            /// </summary>
            private bool TryGetCommandActivators(out IReadOnlyList<GenericCommandActivator> commandActivators)
            {
                if (!commandActivatorsBuffer.IsExpired())
                {
                    commandActivators = commandActivatorsBuffer.Values;
                    return false;
                }
                while (commandActivatorsBuffer.IsExpired())
                {
                    if (commandActivatorsBuffer.IsDisposed())
                    {
                        commandActivators = null;
                        return false;
                    }
                    commandActivatorsBuffer = definition.commandActivators.GetItems();
                }
                commandActivators = commandActivatorsBuffer.Values;
                return true;
            }
            #endregion

        }
        // Задача для перевычеслений доступности команды
        private class GenericCommandTaskCeRefresh : GenericCommandTask
        {
            private readonly GenericCommandDefinition definition;
            /// <summary>
            /// This task's last-seen copies of the definition's request and activator counters;
            /// starting at 0 makes the first run see any counter already bumped as changed.
            /// </summary>
            private Int64 canExecuteVersion;
            private Int64 activatorVersion;

            public GenericCommandTaskCeRefresh(GenericCommandDefinition definition)
            {
                this.definition = definition;
                activatorVersion = 0;
                canExecuteVersion = 0;
            }
            #region Overrides of GenericCommandTask

            protected override GenericCommandBroker Broker
            {
                get
                {
                    return definition.Broker;
                }
            }
            /// <summary>
            /// Repeats until the request counter stops moving between passes; if it has not moved
            /// since the previous run, nothing is refreshed. Each pass takes a stable activator
            /// snapshot, abandons the pass if either counter moved meanwhile, refreshes every live
            /// activator, and publishes the handled version as accepted. Example: counter 3, local
            /// 0 → pass runs, accept becomes 3; with nothing new, the next check sees 3 = 3 and
            /// returns.
            /// </summary>
            protected override void ExecuteInternal()
            {
                var broker = definition.Broker;
                if (broker == null)
                    return;
                while (!StepInExecutorStabilized())
                {
                    GenericCommandActivators activators = null;
                    // activators == null forces one snapshot before the counter check. After that,
                    // a snapshot is retaken until the counter matches the value recorded at the
                    // previous check. Example: local 0, counter 2 → snapshot; the check sees 0 ≠ 2
                    // and records 2; snapshot again; the check sees 2 = 2 and stops.
                    while (activators == null || !StepInActivatorStabilized())
                    {
                        activators = definition.DetermineCommandActivators();
                    }
                    // A counter moved after it was recorded, so this pass is abandoned and the
                    // outer condition is evaluated again.
                    if (!PeekIsExecutorStabilized() || !PeekActivatorStabilized())
                        continue;
                    foreach (var activator in activators.SelectValues(a => a.IsAlive))
                    {
                        activator.RefreshCanExecute();
                    }
                    // Publishing the handled version releases WaitCanExecute callers that wait for
                    // this version or an earlier one.
                    definition.SetCanExecuteAcceptVersion(canExecuteVersion);
                    // Returns only if no request or activator change arrived during the refresh;
                    // otherwise the outer loop records the new version and runs again.
                    if (PeekIsExecutorStabilized() && PeekActivatorStabilized())
                        return;
                }
            }
            /// <summary>
            /// Records the current counter and reports whether it equals the value recorded before;
            /// unlike the Peek methods this changes state, so a second call right after usually
            /// returns true.
            /// </summary>
            private Boolean StepInActivatorStabilized()
            {
                var activatorVer = definition.GetActivatorVersion();
                var old = Interlocked.Exchange(ref activatorVersion, activatorVer);
                return old == activatorVer;
            }
            private Boolean StepInExecutorStabilized()
            {
                var rVer = definition.GetCanExecuteRequestVersion();
                var old = Interlocked.Exchange(ref canExecuteVersion, rVer);
                return old == rVer;
            }
            /// <summary>
            /// Compare without recording, to detect changes that arrived after the last Step call.
            /// </summary>
            private Boolean PeekActivatorStabilized()
            {
                var handlerVer = definition.GetActivatorVersion();
                return activatorVersion == handlerVer;
            }
            private Boolean PeekIsExecutorStabilized()
            {
                var rVer = definition.GetCanExecuteRequestVersion();
                return canExecuteVersion == rVer;
            }
            #endregion
        }
        private class GenericCommandTaskDfChanged : GenericCommandTask
        {
            private readonly GenericCommandDefinition definition;
            private readonly ConcurrentQueue<GenericCommandDefenitionChangeEvent<GenericCommandInstance>> registeredEvents;
            /// <summary>
            /// The last instance counter value this task notified controllers about.
            /// </summary>
            private Int64 instanceVersion;

            public GenericCommandTaskDfChanged(GenericCommandDefinition definition)
            {
                this.definition = definition;
                instanceVersion = 0;
                registeredEvents = new ConcurrentQueue<GenericCommandDefenitionChangeEvent<GenericCommandInstance>>();
            }

            #region Overrides of GenericCommandTask

            protected override GenericCommandBroker Broker
            {
                get
                {
                    return definition.Broker;
                }
            }

            public void EqueueEvent(GenericCommandDefenitionChangeEvent<GenericCommandInstance> changeEvent)
            {
                registeredEvents.Enqueue(changeEvent);
            }


            /// <summary>
            /// Loops until the instance counter stops moving. Each pass snapshots all instances,
            /// drains queued events, gathers the current controllers, hands each controller the
            /// pass's args through the broker, then clears the reused buffers. Example: counter 2,
            /// local 0 → one pass, 2 recorded; the next check sees 2 = 2 and exits.
            /// </summary>
            protected override void ExecuteInternal()
            {
                var broker = definition.Broker;
                if (broker == null)
                    return;
                var controllersBuffer = new List<GenericCommandController>();
                var eventsBuffer = new List<GenericCommandDefenitionChangeEvent>();
                while (true)
                {
                    if (IsInstanceStabilized(out var defVer, out var locVer))
                        break;
                    // ToArray fixes the instance list for this pass, so every controller in it
                    // receives the same instances.
                    var instances = definition.GetCommandInstances().SelectValues().ToArray();
                    //Событий может приходить во время вычисления
                    while (registeredEvents.TryDequeue(out var registeredEvent))
                    {
                        eventsBuffer.Add(registeredEvent);
                    }
                    definition.DetermineControllers(controllersBuffer);
                    // One args object is built per pass and given to every controller; the buffers
                    // are cleared only after all calls have returned.
                    var evArg = new GenericCommandChangedEventArgs(instances, eventsBuffer);
                    foreach (var controller in controllersBuffer)
                    {
                        broker.CallCommandControllerDelegateInternal(controller, evArg);
                    }
                    // Writes one trace line per pass to standard output with the definition type,
                    // the version pair and the counts.
                    Console.WriteLine($"Call Controllsers of [${definition.GetType().Name}]  "
                                      + $"Versios: [{defVer.ToString()}-{locVer.ToString()}]   "
                                      + $"Controllers Count: {controllersBuffer.Count}  Instances: {instances.Length}   "
                                      + $"Events Count: {eventsBuffer.Count}");
                    eventsBuffer.Clear();
                    controllersBuffer.Clear();
                }
            }
            /// <summary>
            /// Records the definition's instance counter and returns true when it equals the value
            /// recorded last time; both values are also returned for the trace line.
            /// </summary>
            private Boolean IsInstanceStabilized(out Int64 defenitionVersion, out Int64 localVersion)
            {
                var newVer = defenitionVersion = definition.GetInstanceRequestVersion();
                var oldVer = localVersion = Interlocked.Exchange(ref instanceVersion, newVer);
                return oldVer == newVer;
            }
            #endregion
        }
        #region Overrides of Object

        /// <summary>
        /// Reference equality only; null gives false, so equality matches the identity-based hash.
        /// </summary>
        public bool Equals(GenericCommandDefinition other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return ReferenceEquals(this, other);
        }

        #endregion
        #region Operators

        /// <summary>
        /// Object.Equals(left, right) handles identity and nulls before calling the virtual Equals,
        /// so two nulls compare equal and null never equals a definition.
        /// </summary>
        public static bool operator ==(GenericCommandDefinition left, GenericCommandDefinition right)
        {
            return Equals(left, right);
        }
        public static bool operator !=(GenericCommandDefinition left, GenericCommandDefinition right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
