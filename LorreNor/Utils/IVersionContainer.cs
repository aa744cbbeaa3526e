namespace LorreNor.Utils
{
    /// <summary>
    /// Объект с номером версии, который растёт при каждом изменении.
    /// </summary>
    public interface IVersionContainer
    {
        /// <summary>
        /// Текущая версия.
        /// </summary>
        ulong Version { get; }
    }
}
