#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Классический сервис обеспечения обмена.</summary>
    public interface IGenericCommunicationService
    {
        /// <summary>Простое создание экземпляра proxy для указанного типа контракта.</summary>
        /// <typeparam name="TService">Тип контракта.</typeparam>
        TService Create<TService>();

        /// <summary>Создание экземпляра proxy для указанного типа контракта с использованием указанного порядка обращения к экземплярам контрактов.</summary>
        /// <param name="sites">Порядок обращения к экземпляру контракта.</param>
        /// <typeparam name="TService">Тип контракта.</typeparam>
        TService Create<TService>(string[] sites);

        /// <summary>Простое создание экземпляра proxy для указанного типа контракта.</summary>
        /// <param name="contractType">Тип контракта (передаётся для обобщенного сценария).</param>
        object Create(System.Type contractType);

        /// <summary>Создание экземпляра proxy для указанного типа контракта с использованием указанного порядка обращения к экземплярам контрактов.</summary>
        /// <param name="contractType">Тип контракта (передаётся для обобщенного сценария).</param>
        /// <param name="sites">Порядок обращения к экземпляру контракта.</param>
        object Create(System.Type contractType, string[] sites);
    }
}
