/*
 * Declares the contracts of the caching model. A caching service hands out named contexts. A
 * context is itself a region and can acquire or remove named regions. A region stores items that
 * are addressed by descriptors built from a key and policy pairs. Regions and contexts let
 * observers subscribe, by operation flags or by filters, to item and region notifications, which
 * arrive through a callback delegate. A provider initializes a context from a name and parameters,
 * and an aspect service wraps an object in a caching proxy for the given methods.
 */
using System;
using System.Collections.Generic;

using LorreNor.Shared;

namespace LorreNor.Caching
{
    /// <summary>
    /// The notification type is contravariant, so a callback written for a base notification type
    /// can be used where a derived one is expected.
    /// </summary>
    internal delegate void ObserverCallback<in TNotification>(TNotification notification);

    internal interface IObservable<in TFilter, out TNotification>
    {
        IDisposable Subscribe(TFilter filter, ObserverCallback<TNotification> observer);
    }

    internal interface ILockable<T>
    {
        /// <summary>
        /// Descriptors carry a lock state, which Unlock releases.
        /// </summary>
        bool Locked { get; }

        void Unlock();
    }

    internal interface ICacheItem
    {
        object Value { get; }

        ICacheItemDescriptor KeyDescriptor { get; }
    }

    internal interface ICacheItemDescriptor : ILockable<Object>
    {
        String ContextName { get; }

        String RegionName { get; }

        String Key { get; }

        IReadablePolicyList<IReadablePolicy> Policies { get; }
    }

    internal interface ICacheRegion : IObservable<CacheItemOperations, CacheItemNotification>, IObservable<CacheItemFilter, CacheItemNotification>
    {
        string ContextName { get; }

        string RegionName { get; }

        IReadablePolicyList<IReadablePolicy> Policies { get; }

        /// <summary>
        /// Items are reached through the descriptor this returns, which is then passed to Add, Put,
        /// TryGet or Remove.
        /// </summary>
        ICacheItemDescriptor GetCacheItemDescriptor(string key, KeyValuePair<object, IReadablePolicy>[] policies);

        ICacheItemDescriptor Add(ICacheItemDescriptor itemDescriptor, object value);

        ICacheItemDescriptor Put(ICacheItemDescriptor itemDescriptor, object value);

        bool TryGet(ICacheItemDescriptor itemDescriptor, out ICacheItem cacheItem);

        bool Remove(ICacheItemDescriptor itemDescriptor);

        IEnumerable<ICacheItem> Search(KeyValuePair<object, IReadablePolicy>[] policies);

        void Clear();
    }

    internal interface ICacheContext : ICacheRegion,
        IObservable<CacheItemOperations, CacheItemNotification>,
        IObservable<CacheItemFilter, CacheItemNotification>,
        IObservable<CacheRegionOperations, CacheRegionNotification>,
        IObservable<CacheRegionFilter, CacheRegionNotification>
    {
        string ContextName { get; }

        ICacheRegion AcquireRegion(string regionName, bool create, KeyValuePair<object, IReadablePolicy>[] policies);

        bool RemoveRegion(string regionName);
    }

    internal interface ICachingProvider
    {
        ICacheContext InitializeContext(string contextName, KeyValuePair<string, object>[] contextParameters);
    }

    internal interface ICachingService
    {
        ICacheContext GetContext(string contextName);

        ICacheContext GetContext();
    }

    internal interface ICachingAspectService
    {
        T GetCachingProxy<T>(T proxiedObject, IEnumerable<MethodCacheSetup> methodsToCache);
    }
}
