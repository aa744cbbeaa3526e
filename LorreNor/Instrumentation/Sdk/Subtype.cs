namespace LorreNor.Instrumentation.Sdk
{
    /// <summary>
    /// Подтип сообщения профилирования.
    /// </summary>
    public enum Subtype
    {
        /// <summary>
        /// Без подтипа.
        /// </summary>
        None = 0,
    }
}
