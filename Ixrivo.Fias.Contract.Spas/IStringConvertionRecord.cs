namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// адрес для конвертирования (строка)
    /// </summary>
    public interface IStringConvertionRecord : IConvertionRecord
    {
        /// <summary>
        /// Строка адреса, размер не более 2048 байт
        /// </summary>
        string Data { get; set; }
    }
}
