namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Объект недвижимости
    /// </summary>
    public interface IEstateObject : IAddressPart
    {
        /// <summary>
        /// Номер дома
        /// </summary>
        string Number { get; set; }

        /// <summary>
        /// Тип
        /// </summary>
        string TypeName { get; }

        /// <summary>
        /// Сокращенный тип
        /// </summary>
        string TypeShortName { get; set; }
    }
}
