using System;

namespace LorreNor.Uc.Cab.Extension
{
    /// <summary>
    /// Контейнер зарегистрированного поставщика.
    /// </summary>
    public interface IProviderContainer
    {
        /// <summary>
        /// Уникальный идентификатор контейнера.
        /// </summary>
        Guid UniqId { get; }

        /// <summary>
        /// Идентификатор регистрации (может быть null).
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Признак доступности контейнера.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Поставщик больше недоступен и контейнер ожидает удаления.
        /// </summary>
        bool WaiteRemove { get; }

        /// <summary>
        /// Тип, под которым зарегистрирован поставщик.
        /// </summary>
        Type RegisterAsType { get; }

        /// <summary>
        /// Тип поставщика.
        /// </summary>
        Type ProviderType { get; }

        /// <summary>
        /// Поставщик.
        /// </summary>
        object Provider { get; }

        /// <summary>
        /// Получение поставщика, если он доступен.
        /// </summary>
        bool TryGet(out object provider);
    }

    /// <summary>
    /// Типизированный контейнер зарегистрированного поставщика.
    /// </summary>
    public interface IProviderContainer<TRegisterAs> : IProviderContainer
    {
        /// <summary>
        /// Поставщик.
        /// </summary>
        new TRegisterAs Provider { get; }

        /// <summary>
        /// Получение поставщика, если он доступен.
        /// </summary>
        bool TryGet(out TRegisterAs provider);
    }
}
