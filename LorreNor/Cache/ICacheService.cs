/*
 * Declares a cache keyed by CacheKey with try-get, put, get-or-put and remove.
 */
using System;
using System.Threading;

namespace LorreNor.Cache
{
    public interface ICacheService
    {
        bool TryGet(CacheKey key, out object value);

        void Put(CacheKey key, object value);

        object GetOrPut(CacheKey key, Func<object> func);

        /// <summary>
        /// The factory receives the key and the token, and callFactoryUnderLock decides whether it
        /// runs under a lock.
        /// </summary>
        bool TryGetOrPut(CacheKey key, Func<CacheKey, CancellationToken, object> valueFactory, bool callFactoryUnderLock, CancellationToken cancellationToken, out object value);

        bool Remove(CacheKey key);
    }
}
