namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Фабрика для AddressPart
    /// </summary>
    public interface IAddressPartFactory
    {
        /// <summary>
        /// Создать IAddressObject
        /// </summary>
        /// <returns></returns>
        IAddressObject CreateAddressObject();

        /// <summary>
        /// Создать регион
        /// </summary>
        /// <returns></returns>
        IRegion CreateRegion();

        /// <summary>
        /// Создать объект адресации
        /// </summary>
        /// <returns></returns>
        IStead CreateStead();

        /// <summary>
        /// Создать объект адресации Дом
        /// </summary>
        /// <returns></returns>
        IHouse CreateHouse();

        /// <summary>
        /// Создать объект адресации — квартиру
        /// </summary>
        /// <returns></returns>
        IApartment CreateApartment();

        /// <summary>
        /// Создать объект адресации — комнату
        /// </summary>
        /// <returns></returns>
        IRoom CreateRoom();

        /// <summary>
        /// Создать объект адресации — машиноместо
        /// </summary>
        /// <returns></returns>
        ICarPlace CreateCarPlace();
    }
}
