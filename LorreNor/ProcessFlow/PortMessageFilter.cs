namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Фильтр сообщений входного порта.
    /// </summary>
    public enum PortMessageFilter
    {
        Default,
        Operation,
    }
}
