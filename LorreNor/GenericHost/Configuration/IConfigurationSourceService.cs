namespace LorreNor.GenericHost.Configuration
{
    /// <summary>Этот интерфейс описывает сервис доступа к инвариативным секциям конфигурации.</summary>
    public interface IConfigurationSourceService
    {
        /// <summary>Этот метод возвращает последнюю версию инвариативной секции конфигурации.</summary>
        /// <param name="section">Возвращаемая секция конфигурации.</param>
        /// <typeparam name="TSection">Тип секции конфигурации.</typeparam>
        bool TryGetInvariantSection<TSection>(out TSection section);
    }
}
