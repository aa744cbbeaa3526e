namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Уровень адреса
    /// </summary>
    public enum AddressLevel
    {
        /// <summary>
        /// Не установлен
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Регион 
        /// </summary>
        Region = 1,

        /// <summary>
        /// Район
        /// </summary>
        District = 2,

        /// <summary>
        /// Муниципальный район
        /// </summary>
        MunicipalDistrict = 3,

        /// <summary>
        /// Городское поселение в составе муниципального района
        /// </summary>
        CitySettlement = 4,

        /// <summary>
        /// Город
        /// </summary>
        City = 5,

        /// <summary>
        /// Сельское поселение
        /// </summary>
        Settlement = 6,

        /// <summary>
        /// Элемент планировочной структуры
        /// </summary>
        PlanningStructure = 7,

        /// <summary>
        /// Улица
        /// </summary>
        Street = 8,

        /// <summary>
        /// Земельный участок
        /// </summary>
        LandPlot = 9,

        /// <summary>
        /// Дом
        /// </summary>
        House = 10,

        /// <summary>
        /// Квартира
        /// </summary>
        Flat = 11,

        /// <summary>
        /// Комната
        /// </summary>
        Room = 12,

        /// <summary>
        /// Территория, иначе объекты внутригородских территорий (микрорайон, кордон)
        /// </summary>
        InsideCityTerritory = 14,

        /// <summary>
        /// Машино место
        /// </summary>
        CarPlace = 17
    }
}
