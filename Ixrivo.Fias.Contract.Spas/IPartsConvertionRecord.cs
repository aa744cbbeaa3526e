namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// адрес для конвертирования (структурированный)
    /// </summary>
    public interface IPartsConvertionRecord : IConvertionRecord
    {
        /// <summary>
        /// Структурированный адрес
        /// </summary>
        IStructuredAddress Data { get; set; }
    }
}
