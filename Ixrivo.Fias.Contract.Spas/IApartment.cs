using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Объект адресации — квартира
    /// </summary>
    public interface IApartment : IEstateObject
    {
        /// <summary>
        /// Номер
        /// </summary>
        string Number { get; set; }

        /// <summary>
        /// Назначение
        /// </summary>
        string TypeName { get; set; }

        /// <summary>
        /// Сокращенное назначение
        /// </summary>
        string TypeShortName { get; set; }
    }
}
