/*
 * Declares a string-keyed object store where each put carries its own time-to-live.
 */
using System;

namespace LorreNor.Cache
{
    interface ICacheProvider
    {
        object Get(string key);

        void Put(string key, TimeSpan ttl, object value);

        bool Remove(string key);
    }
}
