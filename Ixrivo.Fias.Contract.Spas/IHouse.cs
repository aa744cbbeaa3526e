using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Адресный объект дом
    /// </summary>
    public interface IHouse : IEstateObject
    {
        /// <summary>
        /// Номер
        /// </summary>
        string Number { get; set; }

        /// <summary>
        /// Тип дома
        /// </summary>
        string TypeName { get; set; }

        /// <summary>
        /// Сокращенный тип дома
        /// </summary>
        string TypeShortName { get; set; }

        /// <summary>
        /// Номер строения
        /// </summary>
        string AdditionalNumber1 { get; set; }

        /// <summary>
        /// Назначение номера строения
        /// </summary>
        string AdditionalType1Name { get; set; }

        /// <summary>
        /// Сокращенное назначение номера строения
        /// </summary>
        string AdditionalType1ShortName { get; set; }

        /// <summary>
        /// Номер сооружения
        /// </summary>
        string AdditionalNumber2 { get; set; }

        /// <summary>
        /// Назначение номера сооружения
        /// </summary>
        string AdditionalType2Name { get; set; }

        /// <summary>
        /// Сокращенное назначение номера сооружения
        /// </summary>
        string AdditionalType2ShortName { get; set; }
    }
}
