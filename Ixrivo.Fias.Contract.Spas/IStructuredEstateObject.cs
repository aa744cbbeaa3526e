namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Структурированный объект адреса квартиры и комнаты.
    /// </summary>
    public interface IStructuredEstateObject
    {
        /// <summary>
        /// Номер квартиры или комнаты
        /// </summary>
        string Number { get; set; }

        /// <summary>
        /// Тип квартиры или комнаты
        /// </summary>
        string TypeName { get; set; }
    }
}
