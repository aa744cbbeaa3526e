/*
 * Typed keyed collection contract for providers of a reference type. It extends the untyped
 * collection view and enumerates its providers. Entries come from containers, ready instances, or
 * on-demand registrations by type or factory. They are read back by key, by a predicate over
 * key-provider pairs, or as a default.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LorreNor.Shared
{
    public interface IProviderCollection<TProvider> : IProviderCollection, IEnumerable<TProvider>
        where TProvider : class
    {
        void AddContainer(IProviderContainer<TProvider> container);
        void Add(string key, TProvider provider);
        void AddNew<TProviderType>(string key);
        void AddOnDemand<TProviderType>(string key);
        void AddOnDemand(string key, FactoryHandler<TProvider> factoryHandler);
        /// <summary>
        /// The data value given here is the one the factory handler receives, typed as TData.
        /// </summary>
        void AddOnDemand<TData>(string key, ParameterizedFactoryHandler<TProvider, TData> factoryHandler, TData data);
        
        TProvider Get(string key);
        bool TryGet(string key, out TProvider provider);
        IEnumerable<TProvider> GetAll();
        ICollection<KeyValuePair<string, TProvider>> Get(Predicate<KeyValuePair<string, TProvider>> predicate);
        TProvider GetDefault();
        bool TryGetDefault(out TProvider provider);
    }
}
