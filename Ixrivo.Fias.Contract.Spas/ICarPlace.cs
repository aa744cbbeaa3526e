using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Объект адресации — машиноместо
    /// </summary>
    public interface ICarPlace : IEstateObject
    {
        /// <summary>
        /// Номер
        /// </summary>
        string Number { get; set; }

        /// <summary>
        /// Назначение
        /// </summary>
        string TypeName { get; }

        /// <summary>
        /// Сокращенное назначение
        /// </summary>
        string TypeShortName { get; }
    }
}
