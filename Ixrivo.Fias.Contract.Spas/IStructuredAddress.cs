namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Структурированный адрес.
    /// Каждый объект – это компонент адреса, описывающий определенный уровень детализации
    /// </summary>
    public interface IStructuredAddress
    {
        /// <summary>
        /// Регион
        /// </summary>
        IStructuredAddressObject Region { get; set; }

        /// <summary>
        /// Район
        /// </summary>
        IStructuredAddressObject District { get; set; }

        /// <summary>
        /// Городское поселение в составе муниципального района
        /// </summary>
        IStructuredAddressObject CitySettlement { get; set; }

        /// <summary>
        /// Город
        /// </summary>
        IStructuredAddressObject City { get; set; }

        /// <summary>
        /// Поселение
        /// </summary>
        IStructuredAddressObject Settlement { get; set; }

        /// <summary>
        /// Элемент планировочной структуры
        /// </summary>
        IStructuredAddressObject PlanningStructure { get; set; }

        /// <summary>
        /// Улица
        /// </summary>
        IStructuredAddressObject Street { get; set; }

        /// <summary>
        /// Дом
        /// </summary>
        IStructuredHouseObject House { get; set; }

        /// <summary>
        /// Квартира
        /// </summary>
        IStructuredEstateObject Flat { get; set; }

        /// <summary>
        /// Комната
        /// </summary>
        IStructuredEstateObject Room { get; set; }

        /// <summary>
        /// Почтовый индекс
        /// </summary>
        string PostalCode { get; set; }

        /// <summary>
        /// Код КЛАДР.
        /// Возможно указать как 11 так и 13-значный КЛАДР
        /// </summary>
        string KladrCode { get; set; }

        /// <summary>
        /// Уровень детализации адреса. 
        /// </summary>
        AddressLevel ObjectLevel { get; set; }
    }
}
