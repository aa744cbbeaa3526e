namespace LorreNor.GenericPlatform
{
    using System;

    public sealed class ExitCommandController : UnifiedClientCommandController<ExitCommand>
    {
        #region .ctor

        public ExitCommandController(GenericCommandAsyncMode asyncMode)
            : base(asyncMode)
        {
        }

        #endregion

        #region Methods

        /// <summary>Выполняет оповещение о изменение набора экземпляров команд <see cref="T:LorreNor.GenericPlatform.ExitCommand" />.</summary>
        /// <param name="commandBroker">Брокер команд, чей набор экземпляров команд изменился.</param>
        /// <param name="eventArgs">Экземпляр класса <see cref="T:LorreNor.GenericPlatform.GenericCommandChangedEventArgs"></see>, содержащий данные события.</param>
        protected override void CommandInstancesChanged(GenericCommandBroker commandBroker, GenericCommandChangedEventArgs eventArgs)
        {
            // Only reports how many command events came in the change notification. It does not
            // inspect or act on them.
            Console.WriteLine("ExitCommandController Events: " + eventArgs.CommandEvents.Count);
        }

        #endregion
    }
}
