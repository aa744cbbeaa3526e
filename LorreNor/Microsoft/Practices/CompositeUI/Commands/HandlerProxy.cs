/*
 * Wraps one command handler method on one object and invokes it on the thread its attribute asks
 * for, keeping a running count of executions. TryCallHandler picks the path: inline on the calling
 * thread, immediate on the UI thread, or queued to the UI request queue or the thread pool as a
 * nested CommandHandlerExecutionRequest. Every path that starts an execution first increments
 * executingCount and the caller, and TryCallExecuteHandler undoes both in its finally, so the
 * count spans queueing plus execution. Failures go through the method's exception-handling
 * attributes, which may clear, wrap or keep the exception and add user messages, and each fault is
 * written as a profiling entry.
 */
using LorreNor.Instrumentation;
using LorreNor.ExceptionHandling;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Library.Services;
using Microsoft.Practices.CompositeUI.Properties;
using Microsoft.Practices.CompositeUI.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Microsoft.Practices.CompositeUI.Commands
{
    /// <summary>
    /// Команда командного интерфейса
    /// </summary>
    [DebuggerDisplay("HandlerProxy({CommandScope}:{CommandName}): IsAlive={IsAlive} Type={HandlerContainerTypeName} Method={GetHandlerMethodInfo().Name}")]
    internal class HandlerProxy<THandlerAttribute> : IEquatable<HandlerProxy<THandlerAttribute>>
        where THandlerAttribute : HandlerAttribute
    {
        /// <summary>
        /// Supplies the services this proxy and its deferred requests use: UI request queue,
        /// instrumentation, exception handling and message display.
        /// </summary>
        private readonly HandlerCollection<THandlerAttribute> owner;
        /// <summary>
        /// Type and method are kept as runtime handles and resolved back to Type and MethodInfo on
        /// demand.
        /// </summary>
        private readonly RuntimeTypeHandle typeHandle;
        /// <summary>
        /// Weak, so a registered handler does not keep its container alive; once the container is
        /// collected, the handler is skipped rather than invoked.
        /// </summary>
        private readonly WeakReference wrCommandHandler;
        /// <summary>
        /// Identity hash of the handler container, taken while it is alive, so equal proxies hash
        /// alike and a proxy keeps its hash after the container is collected.
        /// </summary>
        private readonly int handlerContainerHash;
        /// <summary>
        /// Counts executions that have started but not finished, including ones still waiting in a
        /// queue; it is changed only through Interlocked.
        /// </summary>
        private int executingCount;


        /// <summary>
        /// Конструктор кэширующего вызовщика обработчиков.
        /// </summary>
        /// <param name="owner">Коллекция обработчика.</param>
        /// <param name="handlerAttribute">Атрибут, определяющий метод обработчик.</param>
        /// <param name="handlerContainer">Объект приемника команд.</param>
        /// <param name="targetId">Идентификатор получателя команды.</param>
        /// <param name="methodInfo">Сигнатура метода обработчика.</param>
        internal HandlerProxy(
            HandlerCollection<THandlerAttribute> owner,
            THandlerAttribute handlerAttribute,
            object handlerContainer,
            string targetId,
            MethodInfo methodInfo)
        {
            // All four references must be present. A static handler method is rejected with a
            // CommandException, because the handler is bound to the container instance.
            if (owner == null) throw new ArgumentNullException("owner");
            if (handlerAttribute == null) throw new ArgumentNullException("handlerAttribute");
            if (handlerContainer == null) throw new ArgumentNullException("handlerContainer");
            if (methodInfo == null) throw new ArgumentNullException("methodInfo");
            if (methodInfo.IsStatic)
                throw new CommandException(
                    string.Format(
                            System.Globalization.CultureInfo.CurrentCulture,
                            Resources.StaticCommandHandlerNotSupported, methodInfo.Name)
                            , handlerAttribute.CommandName, string.Empty);

            TargetId = targetId;
            this.owner = owner;
            HandlerAttribute = handlerAttribute;
            wrCommandHandler = new WeakReference(handlerContainer);
            handlerContainerHash = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(handlerContainer);
            typeHandle = handlerContainer.GetType().TypeHandle;
            MethodHandle = methodInfo.MethodHandle;
            HandlerMethodName = methodInfo.Name;
        }

        /// <summary>
        /// Получить атрибут определяющий метод обработчика.
        /// </summary>
        public THandlerAttribute HandlerAttribute
        {
            get;
            private set;
        }

        /// <summary>
        /// Идентификатор объекта, в котором определен метод обработчика.
        /// </summary>
        public string TargetId
        {
            get;
            set;
        }

        /// <summary>
        /// Признак, что объект содержащий обработчик все еще жив.
        /// </summary>
        public bool IsAlive
        {
            get { return wrCommandHandler != null && wrCommandHandler.IsAlive; }
        }

        /// <summary>
        /// Имя(идентификатор) команды.
        /// </summary>
        public string CommandName
        {
            get { return HandlerAttribute.CommandName; }
        }

        /// <summary>
        /// Максимальное число исполняющихся обработчиков одной команды.
        /// </summary>
        public ushort MaxConcurrency
        {
            get { return HandlerAttribute.MaxConcurrency; }
        }

        /// <summary>
        /// Параметр, определяющий в каком потоке выполняется обработчик.
        /// </summary>
        public CommandExecutionThreadOption ThreadOption
        {
            get { return HandlerAttribute.ThreadOption; }
        }

        /// <summary>
        /// Возвращает область видимости обработчика.
        /// </summary>
        public CommandScope CommandScope
        {
            get { return HandlerAttribute.Scope; }
        }

        /// <summary>
        /// Выполняющиеся обработчики.
        /// </summary>
        public int ExecutingCount
        {
            get { return executingCount; }
        }

        /// <summary>
        /// Объект, в котором определен метод обработчика.
        /// </summary>
        [RealtimeMonitoringIgnore]
        public object HandlerContainerInstance
        {
            // Null once the container has been collected; callers must check for that.
            get { return wrCommandHandler.Target; }
        }

        /// <summary>
        ///  Полное имя типа объекта, в котором определен метод обработчика.
        /// </summary>
        public string HandlerContainerTypeName
        {
            get { return Type.GetTypeFromHandle(typeHandle).FullName; }
        }

        /// <summary>
        /// Имя метода обработчика.
        /// </summary>
        public string HandlerMethodName { get; private set; }

        /// <summary>
        /// Дескриптор метода обработчика.
        /// </summary>
        [RealtimeMonitoringIgnore]
        public RuntimeMethodHandle MethodHandle { get; private set; }


        /// <summary>
        /// Признак равенства команд.
        /// </summary>
        /// <param name="other">Команда для сравнения.</param>
        /// <returns>Флаг равенства.</returns>
        public bool Equals(HandlerProxy<THandlerAttribute> other)
        {
            // The attribute and the container are compared by reference, the handles by value. If
            // both containers have been collected, both Targets are null, so such proxies compare
            // equal when everything else matches.
            if (other == null) return false;
            return ReferenceEquals(HandlerAttribute, other.HandlerAttribute) &&
                Equals(MethodHandle, other.MethodHandle) &&
                Equals(typeHandle, other.typeHandle) &&
                ReferenceEquals(wrCommandHandler.Target, other.wrCommandHandler.Target);
        }

        /// <summary>
        /// Проверяет имеется ли ограничение для данного обработчика.
        /// </summary>
        /// <returns>Признак наличия ограничения на вызов.</returns>
        public bool IsConcurrencyRestricted()
        {
            // A MaxConcurrency of 0 means no limit. Example: with MaxConcurrency 2, an
            // executingCount of 2 is restricted and an executingCount of 1 is not.
            return MaxConcurrency > 0 && (MaxConcurrency <= executingCount);
        }

        /// <summary>
        /// Возвращает тип объекта обработчика.
        /// </summary>
        /// <returns>Тип объекта.</returns>
        public Type GetHandlerContainerType()
        {
            return Type.GetTypeFromHandle(typeHandle);
        }

        /// <summary>
        /// Возвращает метаданные метода обработчика.
        /// </summary>
        /// <returns>Метаданные метода обработчика.</returns>
        public MethodInfo GetHandlerMethodInfo()
        {
            // The type handle is passed as well so the method can be resolved when its declaring
            // type is generic.
            return (MethodInfo)MethodBase.GetMethodFromHandle(MethodHandle, typeHandle);
        }

        private string GetHandlerDebuggerString()
        {
            // Builds a C#-like sketch for log messages, where the doubled braces are literal
            // braces; for example it gives ' MyType { ...  [MyAttr("cmd")] OnRun { ... } ...} '.
            return string.Format(" {0} {{ ...  [{1}(\"{2}\")] {3} {{ ... }} ...}} ",
                HandlerContainerTypeName, HandlerAttribute.GetType().Name, HandlerAttribute.CommandName, HandlerMethodName);
        }

        /// <summary>
        /// Вызвать обработчик.
        /// </summary>
        /// <param name="profilingEntry">Запись профилирования.</param>
        /// <param name="userFriendlyCommandName">Выводимое в сообщениях пользовательской ошибки имя команды.</param>
        /// <param name="caller">Объект инкремента/декремента calling-счетчика.</param>
        /// <param name="sender">Объект - источник события.</param>
        /// <param name="eventArgs">Аргументы события.</param>
        /// <param name="handlingMessages">Сообщения для пользователя.</param>
        /// <param name="exception">Исключение.</param>
        /// <returns>Признак безиключительного завершения (перехвата исключения).</returns>
        public bool TryCallHandler(IProfilingEntry profilingEntry, string userFriendlyCommandName,
            IHandlerCaller caller, object sender, EventArgs eventArgs, IList<string> handlingMessages, out Exception exception)
        {
            exception = null;
            // A null caller is replaced by the stub, so the start and finish calls below need no
            // null checks.
            caller = caller ?? CallerStub.Empty;

            // UI-bound handlers need the shell request queue. Without it nothing is started or
            // counted, and false is returned with exception left null, so only the added user
            // message explains the failure.
            if (HandlerAttribute.ThreadOption == CommandExecutionThreadOption.UserInterfaceTask ||
                HandlerAttribute.ThreadOption == CommandExecutionThreadOption.UserInterface)
            {
                ShellRequestsQueueService shellRequestsQueueService;
                if (!owner.TryGetService<ShellRequestsQueueService>(out shellRequestsQueueService))
                {
                    profilingEntry.CreateCheckpoint("Skip-" + HandlerContainerTypeName + "." + HandlerMethodName,
                        TraceEventType.Warning, "Пропущен. Не удалось получить сервис для пстановки заданий в очередь оконного интерфейса.");
                    handlingMessages.Add("Сервис необходимый для исполнения команды не найден.");
                    return false;
                }

                // Counted before queueing; the matching decrement happens in TryCallExecuteHandler
                // when the queued request finally runs.
                caller.StartNextExecution();
                Interlocked.Increment(ref executingCount);

                // A UserInterface handler called on the UI thread runs at once. A
                // UserInterfaceTask handler is always queued, even when called from the UI thread.
                if (HandlerAttribute.ThreadOption == CommandExecutionThreadOption.UserInterface &&
                    Thread.CurrentThread.ManagedThreadId == shellRequestsQueueService.UiThreadId)
                    return TryCallExecuteHandler(profilingEntry, caller, sender, eventArgs, handlingMessages, out exception);

                var request = new CommandHandlerExecutionRequest(this, userFriendlyCommandName, caller, sender, eventArgs);
                shellRequestsQueueService.AddRequest(request);
                profilingEntry.CreateCheckpoint("Await-UIQuiue-" + HandlerContainerTypeName + "." + HandlerMethodName,
                    TraceEventType.Information, "Поставлен в оконную очередь заданий на исполнение.");
                // True here only means the request was queued. The handler's own failures are
                // reported later by the request, not to this caller.
                return true;
            }

            if (HandlerAttribute.ThreadOption == CommandExecutionThreadOption.ThreadPoolTask)
            {
                caller.StartNextExecution();
                Interlocked.Increment(ref executingCount);

                var request = new CommandHandlerExecutionRequest(this, userFriendlyCommandName, caller, sender, eventArgs);
                ThreadPool.QueueUserWorkItem(request.AwaitExecuteInPool);
                profilingEntry.CreateCheckpoint("Await-ThreadPoolTask-" + HandlerContainerTypeName + "." + HandlerMethodName,
                    TraceEventType.Information, "Поставлен в очередь пула потоков на обработку.");
                return true;
            }

            // Any other thread option runs the handler synchronously on the calling thread.
            caller.StartNextExecution();
            Interlocked.Increment(ref executingCount);

            return TryCallExecuteHandler(profilingEntry, caller, sender, eventArgs, handlingMessages, out exception);
        }

        private bool TryCallExecuteHandler(IProfilingEntry profilingEntry, IHandlerCaller caller, object sender,
                                          EventArgs eventArgs, IList<string> handlingMessages, out Exception exception)
        {
            try
            {
                exception = null;
                // Resolved before the inner try so the catch blocks can read the method's
                // exception-handling attributes; if resolution itself throws, the finally still
                // balances the counters.
                MethodInfo methodInfo = (MethodInfo)MethodBase.GetMethodFromHandle(MethodHandle, typeHandle);

                try
                {
                    var handlerInstance = wrCommandHandler.Target;
                    // A collected container is not an error: the call is logged as skipped and
                    // reported as successful.
                    if (handlerInstance == null)
                    {
                        profilingEntry.CreateCheckpoint("Skip-" + HandlerContainerTypeName + "." + HandlerMethodName,
                            TraceEventType.Warning, "Пропущен. Объект обработчика удален.");
                        return true;
                    }

                    // The method must fit the EventHandler signature (object, EventArgs). A
                    // mismatched method makes CreateDelegate throw, and the general catch below
                    // treats that like a handler failure.
                    var eventHandler = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), handlerInstance, methodInfo);
                    eventHandler(sender, eventArgs);
                    profilingEntry.CreateCheckpoint("Executed-" + HandlerContainerTypeName + "." + HandlerMethodName, TraceEventType.Information);
                    return true;
                }
                catch (TargetInvocationException ex)
                {
                    // A TargetInvocationException is unwrapped, so exception handling and the
                    // caller see the inner exception.
                    exception = ex.InnerException;
                    profilingEntry.CreateCheckpoint("FailedExecute-" + HandlerContainerTypeName + "." + HandlerMethodName,
                        TraceEventType.Error, FormatDescription("Ошибка исполнения"), exception);
                    // The out argument overwrites exception with the handling result: null when a
                    // policy or attribute handled it, a wrapper when it was wrapped, otherwise the
                    // original. False is returned in every case, so callers must look at exception
                    // to tell a handled failure from an unhandled one.
                    TryApplyExceptionHandling(methodInfo, exception, handlingMessages, out exception);
                    return false;
                }
                catch (Exception exception1)
                {
                    exception = exception1;
                    profilingEntry.CreateCheckpoint("FailedExecute-" + HandlerContainerTypeName + "." + HandlerMethodName,
                        TraceEventType.Error, FormatDescription("Ошибка исполнения"),exception);
                    TryApplyExceptionHandling(methodInfo, exception, handlingMessages, out exception);
                    return false;
                }
            }
            finally
            {
                // Runs on every path, including skip and failure, undoing the increment and
                // StartNextExecution done in TryCallHandler. For that reason this method must only
                // be reached after that increment.
                Interlocked.Decrement(ref executingCount);
                caller.FinishExecution();
            }
        }

        /// <summary>
        /// Walks the primary exception and then each InnerException in turn. On each level it tries
        /// the method's CommandHandlerExceptionHandlingAttributes, inherited ones included, in
        /// ascending Priority, and the first attribute that handles or wraps the exception ends the
        /// search. If none does, resultException stays the primary exception.
        /// </summary>
        private void TryApplyExceptionHandling(
            MethodInfo methodInfo, Exception primaryException,
            IList<string> handlingMessages, out Exception resultException)
        {
            resultException = primaryException;

            var entry = owner.InstrumentationServices.CreateProfilingEntry(TraceEventType.Error,
                InstrumentationCategories.Faults, Profiling.MadeMessageType("Csc-Core-UC", "Command", "Fault"), 1);

            try
            {
                entry.AddMonitoringItem("Handler", this);
                entry.AddMonitoringItem("PrimaryException", primaryException);
                var exceptionHandlers = from i in methodInfo.GetCustomAttributes(
                                             typeof(CommandHandlerExceptionHandlingAttribute), true).Cast<CommandHandlerExceptionHandlingAttribute>()
                                        orderby i.Priority
                                        select i;

                var handlers = exceptionHandlers.ToList();
                entry.AddMonitoringItem("ExceptionHandlers", handlers);

                var currentException = primaryException;

                do
                {
                    // On the primary exception, any attribute whose ExceptionType matches applies;
                    // on inner exceptions, only those with LookupTypeInInnerExceptions set.
                    // Example: for an InvalidOperationException wrapping an IOException, with a
                    // single IOException attribute, the attribute is skipped on the first level
                    // and applies on the second only if that flag is set.
                    foreach (var attr in handlers)
                    {
                        //Флаг InnerException (повтор вывода)
                        if (!attr.ExceptionType.IsInstanceOfType(currentException) ||
                            (!ReferenceEquals(currentException, primaryException) &&
                             !attr.LookupTypeInInnerExceptions))
                            continue;

                        // An attribute with a policy address hands the exception to the exception
                        // handling service. If the policy neither handles nor wraps it, the next
                        // attribute is tried, and the attribute's Handled flag is not consulted.
                        if (!string.IsNullOrWhiteSpace(attr.PolicyAddress))
                        {
                            var ehs = ExceptionHandlingHelper.HandleException(owner.ExceptionHandlingService,
                                currentException, attr.PolicyAddress,
                                null, CommandName, attr.UserMessage, entry);
                            IExceptionHandlingResult diagResult;
                            // A diagnostic result's user message is collected whatever the policy
                            // outcome.
                            if(ehs.TryGetResult(typeof(DiagnosticResult), out diagResult))
                            {
                                if(!string.IsNullOrWhiteSpace(diagResult.UserMessage))
                                    handlingMessages.Add(diagResult.UserMessage);
                            }

                            if (ehs.IsHandled)
                            {
                                resultException = null;
                                if (!string.IsNullOrWhiteSpace(attr.UserMessage))
                                    handlingMessages.Add(attr.UserMessage);
                                // The policy's friendly message is added unless it is blank or
                                // ordinally identical to the attribute's message, so the same text
                                // is not shown twice.
                                if (!string.IsNullOrWhiteSpace(ehs.UserFriendlyMessage) &&
                                    string.CompareOrdinal(ehs.UserFriendlyMessage, attr.UserMessage) != 0)
                                    handlingMessages.Add(ehs.UserFriendlyMessage);
                                return;
                            }

                            if (ehs.IsWrapped)
                            {
                                // The wrapper replaces the original as the exception passed back
                                // to the caller.
                                resultException = ehs.WrapExceptionInstance;
                                if (!string.IsNullOrWhiteSpace(attr.UserMessage))
                                    handlingMessages.Add(attr.UserMessage);
                                if (!string.IsNullOrWhiteSpace(ehs.UserFriendlyMessage) &&
                                    string.CompareOrdinal(ehs.UserFriendlyMessage, attr.UserMessage) != 0)
                                    handlingMessages.Add(ehs.UserFriendlyMessage);
                                return;
                            }

                            continue;
                        }

                        // Without a policy, the attribute acts only when it has a user message.
                        // The message is added, and Handled then decides whether the exception is
                        // cleared and the search stops; otherwise matching continues with the next
                        // attribute.
                        if (!string.IsNullOrWhiteSpace(attr.UserMessage))
                        {
                            handlingMessages.Add(attr.UserMessage);

                            if (attr.Handled)
                            {
                                resultException = null;
                                return;
                            }
                        }
                    }

                    // Moves one level down the chain; the loop ends when the chain runs out
                    // without any attribute stopping the search.
                    currentException = currentException.InnerException;

                } while (currentException != null);

            }
            finally
            {
                // The log message records whether the exception was cleared, and the entry is
                // written even when the method returns early.
                if (resultException != null)
                {
                    entry.AddMonitoringItem("ResultException", resultException);
                    entry.SetMessage("Ошибка вызова обработчика:  " + GetHandlerDebuggerString(), TraceEventType.Error);
                }
                else
                {
                    entry.SetMessage("Ошибка вызова обработчика: " + GetHandlerDebuggerString() + ". Исключение было обработано.", TraceEventType.Error);
                }
                owner.InstrumentationServices.Write(entry);
            }
        }

        private string FormatDescription(string title)
        {
            // Appends the attribute's description in quotes when one is present: title T with
            // description D gives T: 'D'.
            return !string.IsNullOrWhiteSpace(HandlerAttribute.UserFriendlyDescription)
                ? title + ": '" + HandlerAttribute.UserFriendlyDescription + "'"
                : title;

        }

        /// <summary>
        /// Признак равенства с объектом.
        /// </summary>
        /// <param name="obj">Объект для сравнения.</param>
        /// <returns>Флаг равенства.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as HandlerProxy<THandlerAttribute>);
        }

        /// <summary>
        /// Хэш-код обработчика.
        /// </summary>
        /// <returns>Хэш-код.</returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-xor chain wrap on overflow. The stored container
            // hash is used instead of the live Target, so the value does not change once the
            // container is collected.
            unchecked
            {
                int hashCode = HandlerAttribute != null ? HandlerAttribute.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ MethodHandle.GetHashCode();
                hashCode = (hashCode * 397) ^ typeHandle.GetHashCode();
                hashCode = (hashCode * 397) ^ handlerContainerHash;
                hashCode = (hashCode * 397) ^ (HandlerMethodName != null ? HandlerMethodName.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Отложенный запрос на исполнение обработчика команды.
        /// </summary>
        private class CommandHandlerExecutionRequest : ShellRequest
        {
            private readonly IHandlerCaller caller;
            private readonly EventArgs eventArgs;
            private readonly HandlerProxy<THandlerAttribute> handlerProxy;
            private readonly object sender;
            private readonly string userFriendlyCommandName;

            /// <summary>
            /// Captures everything needed to run the handler later on another thread. The proxy's
            /// executing count and the caller were already raised before this request was created.
            /// </summary>
            public CommandHandlerExecutionRequest(HandlerProxy<THandlerAttribute> handlerProxy, string userFriendlyCommandName,
                IHandlerCaller caller, object sender, EventArgs eventArgs)
            {
                this.handlerProxy = handlerProxy;
                this.userFriendlyCommandName = userFriendlyCommandName;
                this.caller = caller;
                this.sender = sender;
                this.eventArgs = eventArgs;
            }

            protected override void ExecuteInternal()
            {
                // Runs the handler through TryCallExecuteHandler, which also balances the
                // counters. Nobody waits for a result, so any failure is reported to the user from
                // here.
                var entry = handlerProxy.owner.InstrumentationServices.CreateProfilingEntry(TraceEventType.Information,
                    InstrumentationCategories.Commands, Profiling.MadeMessageType("Csc-Core-UC", "CommandHandler", "PostedExecute"), 1);

                try
                {
                    var errorMessages = new List<string>();
                    Exception exception;
                    // Success needs both a true return and a null exception. A false return whose
                    // exception was cleared by handling still falls through, so its collected
                    // messages are shown.
                    if (handlerProxy.TryCallExecuteHandler(entry, caller, sender, eventArgs, errorMessages, out exception) &&
                        exception == null)
                    {
                        entry.SetMessage("Исполнение обработчика команды " + userFriendlyCommandName + " завершено", TraceEventType.Information);
                        return;
                    }

                    // Duplicate messages are dropped. With exactly one message the title uses the
                    // singular wording, otherwise the plural; with no messages, the title alone
                    // ends in a period.
                    errorMessages = errorMessages.Distinct().ToList();
                    entry.AddMonitoringItem("UserErrorMessages", errorMessages);

                    var title = "При выполнении команды " + userFriendlyCommandName +
                        (errorMessages.Count == 1 ? " возникла ошибка" : " возникли ошибки");
                    var message = errorMessages.Count > 0
                        ? title + ":" + Environment.NewLine + string.Join(Environment.NewLine, errorMessages)
                        : title + ".";
                    entry.SetMessage(title, TraceEventType.Error);

                    IUcMessageService messageService;
                    // If no message service is available, the failure is only recorded in the
                    // profiling entry.
                    if (handlerProxy.owner.TryGetService<IUcMessageService>(out messageService) && messageService != null)
                    {
                        // Shown as an alert that closes after 5 seconds and is saved to the event
                        // log.
                        messageService.ShowError(new MessageInfoContext
                        {
                            Caption = "Ошибка",
                            Message = message,
                            Category = MessageCategory.Error,
                            DisplayMode = MessageDisplayMode.ShowAlert,
                            AutoCloseDelay = TimeSpan.FromSeconds(5),
                            SaveToUcEventLog = true
                        });
                    }
                }
                finally
                {
                    // Written whether the handler succeeded, failed, or the message could not be
                    // shown.
                    handlerProxy.owner.InstrumentationServices.Write(entry);
                }
            }

            /// <summary>
            /// Matches the WaitCallback signature needed by ThreadPool.QueueUserWorkItem; the state
            /// argument is ignored.
            /// </summary>
            public void AwaitExecuteInPool(object state)
            {
                ExecuteInternal();
            }
        }
    }
}
