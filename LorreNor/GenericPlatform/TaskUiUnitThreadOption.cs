namespace LorreNor.GenericPlatform
{
    /// <summary>Поток выполнения задачи пользовательского интерфейса.</summary>
    internal enum TaskUiUnitThreadOption
    {
        /// <summary>Фоновый поток.</summary>
        Background = 0
    }
}
