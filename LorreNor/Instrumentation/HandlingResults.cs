namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Результат обработки исключения.
    /// </summary>
    public enum HandlingResults
    {
        /// <summary>
        /// Zero, the default value, is Hide.
        /// </summary>
        Hide = 0,
        Wrapped = 1,
        Propagate = 2,
    }
}
