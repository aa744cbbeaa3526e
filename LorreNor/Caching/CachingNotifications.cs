/*
 * Defines notification messages for operations on cache items and cache regions, together with
 * filters that decide whether a subscriber receives a given notification. A filter passes a
 * notification when its operation flags share at least one bit with the notification's operation.
 * If the filter also has a name set, the notification's key or region must be in that set.
 * MethodCacheSetup pairs a reflected method with the region and the time to live that a caching
 * proxy uses for it.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.Caching
{
    /// <summary>
    /// Уведомление об операции с элементом кэша.
    /// </summary>
    internal sealed class CacheItemNotification
    {
        public CacheItemNotification(CacheItemOperations operation, ICacheItemDescriptor itemDescriptor)
        {
            this.Operation = operation;
            // The descriptor is required because CacheItemFilter.Match reads its Key without a
            // null check.
            this.ItemDescriptor = itemDescriptor ?? throw new ArgumentNullException(nameof(itemDescriptor));
        }

        public CacheItemOperations Operation { get; }

        public ICacheItemDescriptor ItemDescriptor { get; }
    }

    /// <summary>
    /// Фильтр подписки на операции с элементами кэша: операции и (необязательно) ключи элементов.
    /// </summary>
    internal sealed class CacheItemFilter
    {
        public CacheItemFilter(CacheItemOperations operations, IEnumerable<string> keys)
        {
            this.Operations = operations;
            // The keys are copied into an ordinal HashSet. Later changes to the source do not
            // affect the filter, matching is case-sensitive, and duplicates collapse. Null means
            // any key, while an empty sequence matches no item at all.
            this.Keys = keys == null ? null : new HashSet<string>(keys, StringComparer.Ordinal);
        }

        public CacheItemOperations Operations { get; }

        /// <summary>
        /// Ключи элементов; <see langword="null"/> - любые.
        /// </summary>
        public ICollection<string> Keys { get; }

        /// <summary>
        /// For example, a filter with two operation flags set passes a notification that carries
        /// either flag, while an Operations value of zero passes nothing.
        /// </summary>
        public bool Match(CacheItemNotification notification)
            => (this.Operations & notification.Operation) != 0
               && (this.Keys == null || this.Keys.Contains(notification.ItemDescriptor.Key));
    }

    /// <summary>
    /// Уведомление об операции с регионом кэша.
    /// </summary>
    internal sealed class CacheRegionNotification
    {
        /// <summary>
        /// Neither name is checked. A null region name can only pass a filter whose RegionNames is
        /// null, because the ordinal set does not contain null.
        /// </summary>
        public CacheRegionNotification(CacheRegionOperations operation, string contextName, string regionName)
        {
            this.Operation = operation;
            this.ContextName = contextName;
            this.RegionName = regionName;
        }

        public CacheRegionOperations Operation { get; }

        public string ContextName { get; }

        public string RegionName { get; }
    }

    /// <summary>
    /// Фильтр подписки на операции с регионами кэша.
    /// </summary>
    internal sealed class CacheRegionFilter
    {
        public CacheRegionFilter(CacheRegionOperations operations, IEnumerable<string> regionNames)
        {
            this.Operations = operations;
            // The same copy-and-null rules as CacheItemFilter apply: null means any region, and an
            // empty sequence means none.
            this.RegionNames = regionNames == null ? null : new HashSet<string>(regionNames, StringComparer.Ordinal);
        }

        public CacheRegionOperations Operations { get; }

        public ICollection<string> RegionNames { get; }

        /// <summary>
        /// Region filters check only the region name; ContextName takes no part in matching.
        /// </summary>
        public bool Match(CacheRegionNotification notification)
            => (this.Operations & notification.Operation) != 0
               && (this.RegionNames == null || this.RegionNames.Contains(notification.RegionName));
    }

    /// <summary>
    /// Настройка кэширования результатов метода для кэширующего прокси.
    /// </summary>
    internal sealed class MethodCacheSetup
    {
        public MethodCacheSetup(System.Reflection.MethodInfo method, string regionName, TimeSpan timeToLive)
        {
            // Only the method is required; the region name and the time to live are stored without
            // checks.
            this.Method = method ?? throw new ArgumentNullException(nameof(method));
            this.RegionName = regionName;
            this.TimeToLive = timeToLive;
        }

        public System.Reflection.MethodInfo Method { get; }

        public string RegionName { get; }

        public TimeSpan TimeToLive { get; }
    }
}
