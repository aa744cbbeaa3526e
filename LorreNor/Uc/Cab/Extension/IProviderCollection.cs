using System;
using System.Collections.Generic;
using Microsoft.Practices.ObjectBuilder;

namespace LorreNor.Uc.Cab.Extension
{
    /// <summary>
    /// Коллекция поставщиков рабочего элемента (WorkItem.Providers).
    /// </summary>
    public interface IProviderCollection
    {
        /// <summary>
        /// Регистрация готового контейнера поставщика.
        /// </summary>
        void AddContainer(IProviderContainer providerContainer);

        /// <summary>
        /// Регистрация поставщика под типом.
        /// </summary>
        object Add(object provider, Type registerAs);

        /// <summary>
        /// Регистрация поставщика под типом и идентификатором.
        /// </summary>
        object Add(object provider, Type registerAs, string id);

        /// <summary>
        /// Регистрация поставщика.
        /// </summary>
        TRegisterAs Add<TRegisterAs>(TRegisterAs provider);

        /// <summary>
        /// Регистрация поставщика с идентификатором.
        /// </summary>
        TRegisterAs Add<TRegisterAs>(TRegisterAs provider, string id);

        /// <summary>
        /// Создание и регистрация поставщика.
        /// </summary>
        object AddNew(Type providerType, Type registerAs);

        /// <summary>
        /// Создание и регистрация поставщика с идентификатором.
        /// </summary>
        object AddNew(Type providerType, Type registerAs, string id);

        /// <summary>
        /// Создание и регистрация поставщика.
        /// </summary>
        TProvider AddNew<TProvider, TRegisterAs>() where TProvider : TRegisterAs;

        /// <summary>
        /// Создание и регистрация поставщика с идентификатором.
        /// </summary>
        TProvider AddNew<TProvider, TRegisterAs>(string id) where TProvider : TRegisterAs;

        /// <summary>
        /// Регистрация поставщика, создаваемого по первому запросу.
        /// </summary>
        void AddOnDemand(Type registerAs, Type providerType);

        /// <summary>
        /// Регистрация поставщика, создаваемого по первому запросу.
        /// </summary>
        void AddOnDemand(Type registerAs, Type providerType, string id);

        /// <summary>
        /// Регистрация поставщика, создаваемого по первому запросу.
        /// </summary>
        void AddOnDemand<TProvider, TRegisterAs>() where TProvider : TRegisterAs;

        /// <summary>
        /// Регистрация поставщика, создаваемого по первому запросу.
        /// </summary>
        void AddOnDemand<TProvider, TRegisterAs>(string id) where TProvider : TRegisterAs;

        /// <summary>
        /// Регистрация фабрики поставщика.
        /// </summary>
        void AddOnDemand<TRegisterAs>(FactoryHandler<TRegisterAs> factory);

        /// <summary>
        /// Регистрация фабрики поставщика с идентификатором.
        /// </summary>
        void AddOnDemand<TRegisterAs>(FactoryHandler<TRegisterAs> factory, string id);

        /// <summary>
        /// Регистрация фабрики поставщика с данными.
        /// </summary>
        void AddOnDemand<TRegisterAs, TData>(FactoryHandler<TRegisterAs, TData> factory, TData data);

        /// <summary>
        /// Регистрация фабрики поставщика с данными и идентификатором.
        /// </summary>
        void AddOnDemand<TRegisterAs, TData>(FactoryHandler<TRegisterAs, TData> factory, TData data, string id);

        /// <summary>
        /// Удаление контейнера поставщика.
        /// </summary>
        void RemoveContainer(IProviderContainer providerContainer);

        /// <summary>
        /// Удаление поставщика по типу.
        /// </summary>
        void Remove(Type registerAs);

        /// <summary>
        /// Удаление поставщика по типу и идентификатору.
        /// </summary>
        void Remove(Type registerAs, string id);

        /// <summary>
        /// Доступные поставщики типа.
        /// </summary>
        IEnumerable<TRegisterAs> GetProviders<TRegisterAs>(SearchMode mode);

        /// <summary>
        /// Контейнеры поставщиков типа.
        /// </summary>
        IEnumerable<IProviderContainer<TRegisterAs>> GetProviderContainers<TRegisterAs>(SearchMode mode);
    }
}
