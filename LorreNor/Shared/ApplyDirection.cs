namespace LorreNor.Shared
{
    /// <summary>
    /// Направление применения.
    /// </summary>
    public enum ApplyDirection
    {
        /// <summary>
        /// Zero, the default value, is Forward.
        /// </summary>
        Forward = 0,
        Reverse = 1,
    }
}
