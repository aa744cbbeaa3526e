namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Режим выполнения соединения.
    /// </summary>
    public enum ConnectorBehavior
    {
        Open,
    }
}
