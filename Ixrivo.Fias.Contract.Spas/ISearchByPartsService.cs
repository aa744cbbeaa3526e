using System;
using System.Threading.Tasks;
using System.Threading;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Поиск по компонентам
    /// </summary>
    public interface ISearchByPartsService
    {
        /// <summary>
        /// поиск объекта адреса по компонентам. Используются регионы, территории, улицы, ОАД ПЗП.
        /// "addressViewLevel": "regionStructure",
        /// "addressRangeLevel": "plannedStructure"
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<ISearchByPartsResult> SearchByPartsAsync(IStructuredAddress address, 
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// создать экземпляр IStructuredAddress
        /// </summary>
        /// <param name="fill"></param>
        /// <returns></returns>
        IStructuredAddress CreateStructuredAddress(Action<IStructuredAddress, IStructuredAddressFactory> fill = null);
    }
}
