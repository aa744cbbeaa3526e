using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Фабрика для <see cref="IStructuredAddress"/>
    /// </summary>
    public interface IStructuredAddressFactory
    {
        /// <summary>
        /// Создать экземпляр <see cref="IStructuredAddress"/>
        /// </summary>
        /// <returns></returns>
        IStructuredAddress CreateStructuredAddress(Action<IStructuredAddress, IStructuredAddressFactory> fill = null);

        /// <summary>
        /// Создать экземпляр объекта структурированного адреса <see cref="IStructuredAddressObject"/>,
        /// все поля не обязательные
        /// </summary>
        /// <returns></returns>
        IStructuredAddressObject CreateAO(Action<IStructuredAddressObject> fill = null);

        /// <summary>
        /// Создать экземпляр объекта структурированного адреса <see cref="IStructuredAddressObject"/>
        /// </summary>
        /// <returns></returns>
        IStructuredAddressObject CreateAO(string name, string type = null);

        /// <summary>
        /// Создать экземпляр объекта структурированного адреса <see cref="IStructuredEstateObject"/>,
        /// все поля не обязательные
        /// </summary>
        /// <returns></returns>
        IStructuredEstateObject CreateEstate(Action<IStructuredEstateObject> fill = null);

        /// <summary>
        /// Создать экземпляр объекта структурированного адреса <see cref="IStructuredEstateObject"/>
        /// </summary>
        /// <returns></returns>
        IStructuredEstateObject CreateEstate(string name, string type = null);

        /// <summary>
        /// Создать экземпляр объекта структурированного адреса <see cref="IStructuredHouseObject"/>
        /// все поля не обязательные
        /// </summary>
        /// <returns></returns>
        IStructuredHouseObject CreateHouse(Action<IStructuredHouseObject> fill = null);

        /// <summary>
        /// Создать экземпляр объекта структурированного адреса <see cref="IStructuredHouseObject"/>
        /// </summary>
        /// <returns></returns>
        IStructuredHouseObject CreateHouse(string name, string type = null);
    }
}
