/*
 * Read-only keyed list of policies that implement one interface type, with a count and lookups by
 * an object key. Each lookup has an overload taking localOnly. The generic form re-declares Get
 * and TryGet with the typed policy interface, hiding the IPolicy versions, and enumerates
 * key-policy pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LorreNor.Shared
{
    public interface IReadablePolicyList : IEnumerable
    {
        Type PolicyInterfaceType { get; }
        int Count { get; }
        bool Contains(object key);
        bool Contains(object key, bool localOnly);
        IPolicy Get(object key);
        IPolicy Get(object key, bool localOnly);
        bool TryGet(object key, out IPolicy item);
        bool TryGet(object key, out IPolicy item, bool localOnly);
    }

    public interface IReadablePolicyList<TPolicyInterface> : IReadablePolicyList, IEnumerable<KeyValuePair<object, TPolicyInterface>> 
        where TPolicyInterface : IPolicy
    {
        new TPolicyInterface Get(object key);
        new TPolicyInterface Get(object key, bool localOnly);
        new bool TryGet(object key, out TPolicyInterface item);
        new bool TryGet(object key, out TPolicyInterface item, bool localOnly);
    }
}
