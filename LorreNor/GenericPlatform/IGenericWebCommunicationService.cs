#nullable enable 

namespace LorreNor.GenericPlatform
{
    /// <summary>Сервис обеспечения обмена веб-сервисов.</summary>
    public interface IGenericWebCommunicationService
    {
        /// <summary>
        /// Создаёт экземпляр локатора для типа контракта.
        /// </summary>
        /// <typeparam name="TService">Тип контракта.</typeparam>
        TService GetWebService<TService>();

        /// <summary>
        /// Создаёт экземпляр локатора для типа контракта.
        /// </summary>
        /// <param name="contractType">Тип контракта (передаётся для обобщенного сценария).</param>
        object GetWebService(System.Type contractType);
    }
}
