using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Объект адресации — комната
    /// </summary>
    public interface IRoom : IEstateObject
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
