namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Структурированный объект адреса дома.
    /// </summary>
    public interface IStructuredHouseObject : IStructuredEstateObject
    {
        /// <summary>
        /// Строение
        /// </summary>
        IStructuredEstateObject Additional1 { get; set; }

        /// <summary>
        /// Сооружение
        /// </summary>
        IStructuredEstateObject Additional2 { get; set; }
    }
}
