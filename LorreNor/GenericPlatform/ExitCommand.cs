namespace LorreNor.GenericPlatform
{
    /// <summary>Описывает команду <c>ExitCommand</c>.</summary>
    public sealed class ExitCommand : UnifiedClientCommandDefinition
    {
        #region .ctor

        /// <summary>Создает объект команды <see cref="T:LorreNor.GenericPlatform.ExitCommand" />.</summary>
        public ExitCommand()
        {
            // Registers ShowExitForm after the base constructor has added the four standard
            // parameters.
            ShowExitForm = this.AddParameter<GenericCommandParameter<System.Boolean>>(new GenericCommandParameter<System.Boolean>("ShowExitForm"));
        }

        /// <summary>Параметр, определяющий необходимость вывода сообщения подтверждения при выходе из программы.</summary>
        public GenericCommandParameter<System.Boolean> ShowExitForm { get; }

        #endregion

        public GenericCommandInstance CreateInstance(object owner, bool showExitForm)
        {
            // Passes the fixed name "Exit" and only the ShowExitForm value. The other parameters
            // stay unset on the new instance, so TryGetValue returns false for them.
            return this.CreateInstance(owner, "Exit", new GenericCommandValue[] {this.ShowExitForm.Create(showExitForm)});
        }
    }
}
