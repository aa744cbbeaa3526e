namespace LorreNor.GenericPlatform
{
    /// <summary>Описывает команду <c>PrintCommand</c>.</summary>
    public sealed class PrintCommand : UnifiedClientCommandDefinition
    {
        #region .ctor

        /// <summary>Создает объект команды <see cref="T:LorreNor.GenericPlatform.PrintCommand" />.</summary>
        public PrintCommand()
        {
        }

        #endregion
    }
}
