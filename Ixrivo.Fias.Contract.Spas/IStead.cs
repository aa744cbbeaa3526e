using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Объект адресации — земельный участок
    /// </summary>
    public interface IStead : IEstateObject
    {
        /// <summary>
        /// Номер
        /// </summary>
        string Number { get; set; }

        /// <summary>
        /// Назначение
        /// </summary>
        string TypeName { get;  }

        /// <summary>
        /// Сокращенное назначение
        /// </summary>
        string TypeShortName { get; }
    }
}
