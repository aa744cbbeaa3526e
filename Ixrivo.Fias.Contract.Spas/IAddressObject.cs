using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Адресный объект (регион, район, город, улица, ...)
    /// </summary>
    public interface IAddressObject : IAddressPart
    {
        /// <summary>
        /// Имя
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Тип (Город, улица, ...)
        /// </summary>
        string TypeName { get; set; }

        /// <summary>
        /// Сокращенный тип (г, ул, ...)
        /// </summary>
        string TypeShortName { get; set; }

        /// <summary>
        /// Код типа согласно классификатору типов адресных объектов согласно приказу Минфина России №171н от 5.11.2015
        /// </summary>
        int TypeFormCode { get; set; }
    }
}
