namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Направление порта относительно операции.
    /// </summary>
    public enum PortDirection
    {
        In,
        Out,
    }
}
