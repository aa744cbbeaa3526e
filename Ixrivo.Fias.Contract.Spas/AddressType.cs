namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Тип структуры адреса
    /// </summary>
    public enum AddressType
    {
        /// <summary>
        /// Административное деление
        /// </summary>
        Administrative = 1,

        /// <summary>
        /// Муниципальное деление
        /// </summary>
        Municipal = 2
    }
}
