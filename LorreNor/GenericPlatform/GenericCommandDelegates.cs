namespace LorreNor.GenericPlatform
{
    /// <summary>Обработчик проверки возможности выполнения команды.</summary>
    public delegate void GenericCommandCanExecuteDelegate(object sender, GenericCommandCanExecuteEventArgs e);

    /// <summary>Фильтр экземпляров команд.</summary>
    public delegate bool GenericCommandFilterDelegate(GenericCommandInstance instance);

    /// <summary>Обработчик выполнения команды.</summary>
    public delegate void GenericCommandHandlerDelegate(object sender, GenericCommandExecuteEventArgs e);
}
