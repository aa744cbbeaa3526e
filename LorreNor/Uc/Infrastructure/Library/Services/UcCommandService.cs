namespace LorreNor.Uc.Infrastructure.Library.Services {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.Commands;
    using LorreNor.Shared;
    using LorreNor.Uc.Infrastructure.Interface.Commands;
    using LorreNor.Uc.Infrastructure.Interface.Contexts;
    using LorreNor.Uc.Infrastructure.Interface.Providers;
    using LorreNor.Uc.Infrastructure.Interface.Services;

    /// <summary>
    /// Класс UcCommandService предоставляет все необходимые функции по работе с командами системы
    /// и является сервисом общего назначения, и не требует для своей работы UnifiedClientShell.
    /// </summary>
    internal class UcCommandService : IUcCommandService {
        /// <summary>
        /// One private set per service instance; every lookup below goes through it, whatever
        /// WorkItem the caller passes.
        /// </summary>
        private readonly CommandNodeSet localSet;
        private readonly  WorkItem workItem;

        public UcCommandService(WorkItem workItem) {
            this.workItem = workItem;
            // The set gets a fresh random id and takes its name from the owning WorkItem id.
            localSet = new CommandNodeSet(Guid.NewGuid(), workItem.ID, null, workItem);
        }
         #region Implementation of IUcCommandService

        /// <summary>
        /// Возвращает команду по переданному идентификатору.
        /// </summary>
        /// <param name="pWorkItem">task supplying the unified service.</param>
        /// <param name="commandName">The ID of the required command.</param>
        /// <returns>Найденная команда <see cref="CommandNode"/></returns>
        public CommandNode GetCommandNode(WorkItem pWorkItem, String commandName) {
            if (String.IsNullOrEmpty(commandName))
                throw new ArgumentException("commandName is null or empty.", "commandName");

            // pWorkItem is not used here; the node always comes from localSet.
            return localSet.AcquireNodeContext(commandName, false).CommandNode;
        }

        /// <summary>
        /// Устанавливает состояние доступности для команды.
        /// </summary>
        /// <param name="pWorkItem">task supplying the unified service.</param>
        /// <param name="commandName">The ID of the command.</param>
        /// <param name="enabled">Интересующий статус для установки.</param>
        /// <exception cref="ArgumentException">commandName is null or empty.</exception>
        public void SetCommandEnabled(WorkItem pWorkItem, String commandName, Boolean enabled) {
            if (String.IsNullOrEmpty(commandName))
                throw new ArgumentException("commandName is null or empty.", "commandName");

            // The same lookup as GetCommandNode; the flag is passed as false in all three lookups.
            var node = localSet.AcquireNodeContext(commandName, false);
            node.Enabled = enabled;
        }

        /// <summary>
        ///  Устанавливает состояние отображения для команды.
        /// </summary>
        /// <param name="pWorkItem">task supplying the unified service.</param>
        /// <param name="commandName">The ID of the command.</param>
        /// <param name="visible">Интересующий статус для установки.</param>
        /// <exception cref="ArgumentException">commandName is null or empty.</exception>
        public void SetCommandVisible(WorkItem pWorkItem, String commandName, Boolean visible) {
            if (String.IsNullOrEmpty(commandName))
                throw new ArgumentException("commandName is null or empty.", "commandName");

            var node = localSet.AcquireNodeContext(commandName, false); 
            node.Visible = visible;
        }

        /// <summary>
        /// Выполняет подпишутся на событие выполнения команды declared AbstractNode,
        ///  и отправляет управляющее сообщение об обновлении для данной команды.
        /// </summary>
        /// <remarks>Все внутренние исключения будут скрыты. Список исключений можно получить следующими способами:
        /// 1) Подписаться на событие: <see cref="CommandsCollection&lt;TCommand&gt;.CommandExecutionException"/>.
        /// 2) Поймать исключение: <see cref="CommandException"/>.
        /// Если нет подписки на событие, и при вызове SafeInvoke произошло исключение, то обработчик этого исключения
        /// вызывает WorkItem.UnhandledException, где в дальнейшем click может или показать, или проглотить исключение.
        /// </remarks>
        /// <param name="pWorkItem">task supplying the unified service.</param>
        /// <param name="sender">вызвавший команду.</param>
        /// <param name="args">Данная команда будет связана с AbstractNode, найденным в
        ///  AbstractNodeSet по тэгу, соответствующего идентификатору commandName.</param>
        /// <param name="exception">Ссылка на исключения. Если исключений не было, то null.</param>
        /// <returns>Статус выполнения команды.</returns>
        /// <exception cref="ArgumentNullException">Если один из аргументов null.</exception>
        /// <exception cref="ArgumentException">Если набор не содержит команду с переданным идентификатором.</exception>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Метод проглатывает любые исключения. Это не критично.")]
        public CommandExecutionResult TryExecuteCommand(WorkItem pWorkItem, object sender, CommandNodeEventArgs args, out Exception exception)
        {
            if (pWorkItem == null) throw new ArgumentNullException("pWorkItem");
            if (sender == null) throw new ArgumentNullException("sender");
            if (args == null) throw new ArgumentNullException("args");
            if (args.Node == null) throw new ArgumentException("args.Node is null", "args");
            // Cleared only after argument validation, so a validation exception leaves the out
            // value unassigned for the caller.
            exception = null;

            // A disabled node short-circuits with no handlers run and a null exception.
            if (!args.Node.Enabled)
                return CommandExecutionResult.CommandIsNotEnabled;

            var commandName = args.Node.Name;

            IDataContextItem item;
            // A "Description" item in the call context replaces the display name passed to the
            // handlers. If ItemValue is not a string, the name becomes null. Handler lookup still
            // uses args.Node.Name.
            if (args.CallContext != null  && args.CallContext.TryGetItem("Description", out item)
                && item != null)
                commandName = item.ItemValue as string;

            var exceptions = new List<Exception>(1);
            var result = pWorkItem.Commands.TryExecute(args.Node.Name, args.HandlerFilter, sender, args, commandName, out exception);
            var aex = exception as AggregateException;
            // An aggregate is flattened into its inner exceptions. A null exception is added as a
            // single null entry, so Count == 1 writes null back and the caller still sees "no
            // error".
            if (aex != null)
                exceptions.AddRange(aex.InnerExceptions);
            else exceptions.Add(exception);

            if (exceptions.Count == 1)
                exception = exceptions[0];
            // Rebuilding creates a new aggregate, so nested aggregates come out one level deep.
            // Example: an aggregate of 3 yields a new aggregate of 3; an aggregate of 1 yields
            // that single inner exception unwrapped.
            if (exceptions.Count > 1)
                exception = new AggregateException(exceptions);

            return result;
        }
        /// <summary>
        /// Выполняет подпишутся на событие выполнения команды declared AbstractNode, если таковое имеется,
        ///  и отправляет управляющее сообщение об обновлении для данной команды.
        /// </summary>
        /// <param name="pWorkItem">task supplying the unified service.</param>
        /// <param name="sender">вызвавший команду.</param>
        /// <param name="args">Данная команда будет связана с AbstractNode, найденным в
        /// AbstractNodeSet по тэгу, соответствующего идентификатору commandName.</param>
        /// <returns>Статус выполнения команды.</returns>
        public CommandExecutionResult ExecuteCommand(WorkItem pWorkItem, object sender, CommandNodeEventArgs args)
        {
            Exception ex;
            var result = TryExecuteCommand(pWorkItem,sender, args, out ex);
            if (ex != null)
            {
                // The throwing variant; the command has already run when this throws, so the
                // returned result is lost and only the wrapped exception reaches the caller.
                throw new CommandException("При выполнении команды возникли ошибки. Детальная информация во вложенном исключении.", ex);
            }
            return result;
        }

        /// <summary>
        /// Выполняет подписку на событие проверки возможности выполнения команды declared AbstractNode,
        /// и отправляет управляющее сообщение об обновлении состояния для данной команды.
        /// </summary>
        /// <param name="pWorkItem">task supplying the unified service.</param>
        /// <param name="sender">вызвавший команду.</param>
        /// <param name="args">Данная команда будет связана с AbstractNode, найденным в
        /// AbstractNodeSet по тэгу, соответствующего идентификатору commandName.</param>
        /// <param name="exception">Ссылка на исключения. Если исключений не было, то null.</param>
        /// <returns>Статус выполнения команды.</returns>
        /// <exception cref="ArgumentNullException">Если один из аргументов null.</exception>
        /// <exception cref="ArgumentException">Если набор не содержит команду с переданным идентификатором.</exception>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Метод проглатывает любые исключения. Это не критично.")]
        public CommandExecutionResult TryChangeCommandStatus(WorkItem pWorkItem,object sender, CommandNodeEventArgs args, out Exception exception)
        {
            if (pWorkItem == null) throw new ArgumentNullException("pWorkItem");
            if (sender == null) throw new ArgumentNullException("sender");
            if (args == null) throw new ArgumentNullException("args");
            if (args.Node == null) throw new ArgumentException("args.Node is null","args");

            CommandStatus status = CommandStatus.Enabled;

            // Visibility is checked before enabled state: a node that is both hidden and disabled
            // reports Unavailable, not Disabled.
            if (!args.Node.Visible)
                status = CommandStatus.Unavailable;
            else if (!args.Node.Enabled)
                status = CommandStatus.Disabled;

            var commandName = args.Node.Name;

            IDataContextItem item;
            if (args.CallContext != null && args.CallContext.TryGetItem("Description", out item)
                && item != null)
                commandName = item.ItemValue as string;


            var exceptions = new List<Exception>(1);
            // The handler is chosen by the node name; commandName, possibly replaced by the
            // Description above, is only passed along.
            var result = pWorkItem.Commands.TryChangeStatus(args.Node.Name,  args.HandlerFilter,status, sender, args, commandName, out exception);
            var aex = exception as AggregateException;
            if (aex != null)
                exceptions.AddRange(aex.InnerExceptions);
            else exceptions.Add(exception);

            // The same flattening as in TryExecuteCommand: a single or null exception is returned
            // as is, and several are returned as one flat AggregateException.
            if (exceptions.Count == 1)
                exception = exceptions[0];
            if (exceptions.Count > 1)
                exception = new AggregateException(exceptions);

            return result;
        }

        /// <summary>
        /// Выполняет подписку на событие проверки возможности выполнения команды declared AbstractNode,
        /// и отправляет управляющее сообщение об обновлении состояния для данной команды.
        /// </summary>
        /// <param name="pWorkItem">task supplying the unified service.</param>
        /// <param name="sender">вызвавший команду.</param>
        /// <param name="args">Данная команда будет связана с AbstractNode, найденным в
        /// AbstractNodeSet по тэгу, соответствующего идентификатору commandName.</param>
        /// <returns>Статус выполнения команды.</returns>
        public CommandExecutionResult ChangeCommandStatus(WorkItem pWorkItem, object sender, CommandNodeEventArgs args)
        {
            Exception ex;
            var result = TryChangeCommandStatus(pWorkItem, sender, args, out ex);
            if (ex != null)
            {
                // Thrown after status handlers have already run, wrapping whatever they produced.
                throw new CommandException("При выполнении команды информирования о изменении состояния команды возникли ошибки. Детальная информация во вложенном исключении.", ex);
            }
            return result;
        }

        #endregion
    }
}
