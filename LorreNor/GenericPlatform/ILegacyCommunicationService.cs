#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Классический сервис обеспечения обмена.</summary>
    public interface ILegacyCommunicationService
    {
        /// <summary>Создание экземпляра proxy для указанного типа контракта.</summary>
        /// <typeparam name="TService">Тип контракта.</typeparam>
        /// <param name="serviceAddress">Адрес удаленного сервиса.</param>
        TService Create<TService>(string serviceAddress);

        /// <summary>Создание экземпляра proxy для указанного типа контракта.</summary>
        /// <param name="contractType">Тип контракта (передаётся для обобщенного сценария).</param>
        /// <param name="serviceAddress">Адрес удаленного сервиса.</param>
        object Create(System.Type contractType, string serviceAddress);
    }
}
