/*
 * Defines flag sets for item and region operations, which regions and contexts accept as
 * subscription keys. It also defines a concurrency model choice and the string names of global
 * cache policies.
 */
using System;

using LorreNor.Shared;

namespace LorreNor.Caching
{
    /// <summary>
    /// Each value is a distinct bit, so operations combine with bitwise OR; for example, Add |
    /// Remove gives 0x05.
    /// </summary>
    [Flags]
    internal enum CacheItemOperations
    {
        Add = 0x01,
        Replace = 0x02,
        Remove = 0x04,
    }

    [Flags]
    internal enum CacheRegionOperations
    {
        Create = 0x01,
        Remove = 0x02,
        Clear = 0x04,
    }

    internal enum ConcurrencyModel
    {
        None = 0,
        Optimistic,
        Pessimistic,
    }

    internal static class GlobalPolicyNames
    {
        // Timeout
        public const string TimeoutPolicy = "Timeout";

        // Concurrency
        public const string ConcurrencyPolicy = "Concurrency";
        public const string LockTimeout = "LockTimeout";

        // Tagged
        public const string TagsPolicy = "Tags";

        // TagSearch
        public const string ByAllTags = "ByAllTags";
        public const string ByAnyTag = "ByAnyTags";
        public const string ByTag = "ByTag";
        public const string ByKeys = "ByKeys";
    }
}
