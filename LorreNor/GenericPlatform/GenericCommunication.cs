/*
 * Holds the per-call data of a generic communication: a header dictionary that reports reads and
 * writes to a profiling entry, a routing value made of a domain name, an optional chain of site
 * names and a settings object, and an immutable key/value settings list sorted by key. Routing
 * always carries a settings object, falling back to the shared empty settings when none is given.
 * Header lookups try an exact dictionary hit first and then scan all keys with a chosen string
 * comparison. An interface attribute carrying a name and a factory policy holding a constructor
 * filter complete the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using System.Linq;
using LorreNor.Instrumentation;
using LorreNor.Communication;
using LorreNor.Utils;
using LorreNor.Catalog;

namespace LorreNor.GenericPlatform
{
    // Provides an implementation for a new IGenericCommunicationHeaders instance.
    internal sealed class GenericCommunicationHeaders : IGenericCommunicationHeaders, IDictionary<string, string>
    {
        /// <summary>
        /// Prefix for every monitoring item name, e.g. target "svc" and key "Accept" give
        /// "svc-GenericCommunicationHeaders-GetHeader[Accept]".
        /// </summary>
        private readonly string target;
        private readonly IProfilingEntry profilingEntry;
        /// <summary>
        /// Built with the default string comparer, so direct lookups are ordinal and
        /// case-sensitive; case-insensitive matching only happens in the scanning fallback of
        /// TryGetHeader and GetHeader.
        /// </summary>
        private readonly Dictionary<string, string> headers;

        internal GenericCommunicationHeaders(string target, IProfilingEntry profilingEntry)
        {
            this.target = target;
            this.profilingEntry = profilingEntry;
            this.headers = new Dictionary<string, string>();
        }

        #region [Implementation for the IDictionary<string, string> Interface]

        public int Count
        {
            get { return this.headers.Count; }
        }

        public bool IsReadOnly
        {
            // Forwards the dictionary's own answer, which is false, so callers may add and remove
            // through the interface.
            get { return ((ICollection<KeyValuePair<string, string>>)this.headers).IsReadOnly; }
        }

        public string this[string key]
        {
            // Unlike Dictionary's indexer, a missing key returns null instead of throwing
            // KeyNotFoundException; the miss is still recorded, with an empty string as the
            // monitored value.
            get
            {
                string value;
                if (this.headers.TryGetValue(key, out value))
                {
                    if (ProfilingEntryHelper.SuitLevelConditions(this.profilingEntry, 6, 0))
                        ProfilingEntryHelper.AddMonitoringItem(this.profilingEntry, this.target + "-GenericCommunicationHeaders-GetHeader[" + key + "]", this.headers[key]);
                    return value;
                }
                else
                {
                    if (ProfilingEntryHelper.SuitLevelConditions(this.profilingEntry, 6, 0))
                        ProfilingEntryHelper.AddMonitoringItem(this.profilingEntry, this.target + "-GenericCommunicationHeaders-GetHeader[" + key + "]", string.Empty);
                    return null;
                }
            }
            set
            {
                // The write is recorded before it is stored, so the monitoring item shows the
                // value even if the store then throws.
                if (ProfilingEntryHelper.SuitLevelConditions(this.profilingEntry, 6, 0))
                    ProfilingEntryHelper.AddMonitoringItem(this.profilingEntry, this.target + "-GenericCommunicationHeaders-SetHeader[" + key + "]", value);
                this.headers[key] = value;
            }
        }

        public ICollection<string> Keys
        {
            get { return this.headers.Keys; }
        }

        public ICollection<string> Values
        {
            get { return this.headers.Values; }
        }

        public IReadOnlyCollection<string> AllKeys => this.headers.Keys;

        /// <summary>
        /// Tries the exact (ordinal, case-sensitive) dictionary lookup first and only then walks
        /// every pair with stringComparison. With the default OrdinalIgnoreCase, asking for
        /// "content-type" when "Content-Type" is stored returns true with headerKey "Content-Type",
        /// the stored casing. If several stored keys differ only by case, the first one met in
        /// enumeration order wins. No monitoring item is recorded here.
        /// </summary>
        public bool TryGetHeader(string key, out string headerKey, out string headerValue, StringComparison stringComparison = StringComparison.OrdinalIgnoreCase)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            if (this.headers.TryGetValue(key, out headerValue))
            {
                headerKey = key;
                return true;
            }
            foreach (var kv in this.headers)
            {
                if (string.Equals(kv.Key, key, stringComparison))
                {
                    headerKey = kv.Key;
                    headerValue = kv.Value;
                    return true;
                }
            }
            headerValue = null;
            headerKey = null;
            return false;
        }

        /// <summary>
        /// Same two-step lookup as TryGetHeader but returns the value directly, with null meaning
        /// not found; a stored null value is indistinguishable from a miss except through
        /// headerKey.
        /// </summary>
        public string GetHeader(string key, out string headerKey, StringComparison stringComparison = StringComparison.OrdinalIgnoreCase)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            if (this.headers.TryGetValue(key, out string value))
            {
                headerKey = key;
                return value;
            }
            foreach (var kv in this.headers)
            {
                if (string.Equals(kv.Key, key, stringComparison))
                {
                    headerKey = kv.Key;
                    value = kv.Value;
                    return value;
                }
            }
            headerKey = null;
            return null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return this.headers.GetEnumerator();
        }

        /// <summary>
        /// Clear, ContainsKey and Remove go straight to the dictionary and record no monitoring
        /// items.
        /// </summary>
        public void Clear()
        {
            this.headers.Clear();
        }

        public bool ContainsKey(string key)
        {
            return this.headers.ContainsKey(key);
        }

        /// <summary>
        /// Writes through the indexer path rather than Dictionary.Add, so a duplicate key
        /// overwrites the old value instead of throwing.
        /// </summary>
        public void Add(string key, string value)
        {
            if (ProfilingEntryHelper.SuitLevelConditions(this.profilingEntry, 6, 0))
                ProfilingEntryHelper.AddMonitoringItem(this.profilingEntry, this.target + "-GenericCommunicationHeaders-SetHeader[" + key + "]", value);
            this.headers[key] = value;
        }

        public bool Remove(string key)
        {
            return this.headers.Remove(key);
        }

        /// <summary>
        /// Mirrors the indexer getter's monitoring: a hit records the stored value, a miss records
        /// an empty string.
        /// </summary>
        public bool TryGetValue(string key, out string value)
        {
            if (this.headers.TryGetValue(key, out value))
            {
                if (ProfilingEntryHelper.SuitLevelConditions(this.profilingEntry, 6, 0))
                    ProfilingEntryHelper.AddMonitoringItem(this.profilingEntry, this.target + "-GenericCommunicationHeaders-GetHeader[" + key + "]", this.headers[key]);
                return true;
            }
            else
            {
                if (ProfilingEntryHelper.SuitLevelConditions(this.profilingEntry, 6, 0))
                    ProfilingEntryHelper.AddMonitoringItem(this.profilingEntry, this.target + "-GenericCommunicationHeaders-GetHeader[" + key + "]", string.Empty);
                return false;
            }
        }

        /// <summary>
        /// The pair-based Add bypasses monitoring and keeps Dictionary semantics, so a duplicate
        /// key throws here, unlike the string-based Add above.
        /// </summary>
        void ICollection<KeyValuePair<string, string>>.Add(KeyValuePair<string, string> item)
        {
            ((ICollection<KeyValuePair<string, string>>)this.headers).Add(item);
        }

        bool ICollection<KeyValuePair<string, string>>.Contains(KeyValuePair<string, string> item)
        {
            // Resolves to the LINQ Contains, which matches only when both key and value of the
            // pair are equal.
            return this.headers.Contains(item);
        }

        void ICollection<KeyValuePair<string, string>>.CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, string>>)this.headers).CopyTo(array, arrayIndex);
        }

        bool ICollection<KeyValuePair<string, string>>.Remove(KeyValuePair<string, string> item)
        {
            return ((ICollection<KeyValuePair<string, string>>)this.headers).Remove(item);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)headers).GetEnumerator();
        }
        #endregion
    }

    [DebuggerDisplay("(Routing) <{domainName}>: {DebugView}")]
    internal sealed class GenericCommunicationRouting
    {
        /// <summary>
        /// Shared routing with no sites and empty settings; the constructor normalises its name and
        /// settings like any other instance.
        /// </summary>
        public static GenericCommunicationRouting Empty = new GenericCommunicationRouting("<###>", null, GenericCommunicationSettings.Empty);

        private readonly string domainName;
        private readonly IDataChainItem<string> site;
        private readonly GenericCommunicationSettings settings;

        private GenericCommunicationRouting(string domainName, IDataChainItem<string> site, GenericCommunicationSettings settings)
        {
            // Normalisation means DomainName and Settings are never null for any instance; only
            // Sites may be null, meaning no sites.
            this.domainName = domainName ?? string.Empty;
            this.site = site;
            this.settings = settings ?? GenericCommunicationSettings.Empty;
        }

        /// <summary>
        /// A chain of exactly one blank entry collapses to no sites. Longer chains are kept as
        /// given even if some entries are blank; GetString and ContainsAny skip those entries.
        /// </summary>
        public static GenericCommunicationRouting Create(string domainName, IDataChainItem<string> site, GenericCommunicationSettings settings = null)
        {
            if (site != null && string.IsNullOrWhiteSpace(site.Data) && site.Next == null)
                return new GenericCommunicationRouting(domainName, null, settings);
            return new GenericCommunicationRouting(domainName ?? string.Empty, site, settings);
        }
        public static GenericCommunicationRouting Create(string domainName, GenericCommunicationSettings settings = null)
        {
            return new GenericCommunicationRouting(domainName, null, settings);
        }
        /// <summary>
        /// A null, empty or whitespace-only site name yields a routing with no sites.
        /// </summary>
        public static GenericCommunicationRouting Create(string domainName, string site, GenericCommunicationSettings settings = null)
        {
            if (string.IsNullOrWhiteSpace(site))
                return new GenericCommunicationRouting(domainName, null, settings);
            var sites = DataChainItem<string>.Create(site);
            return new GenericCommunicationRouting(domainName, sites, settings);
        }
        public static GenericCommunicationRouting Create(string domainName, string[] sites, GenericCommunicationSettings settings = null)
        {
            if (sites == null || sites.Length == 0)
                return new GenericCommunicationRouting(domainName, null, settings);
            var sitesList = DataChainItem<string>.Create(sites);
            return new GenericCommunicationRouting(domainName, sitesList, settings);
        }
        /// <summary>
        /// Falls back to no sites when the sequence is null or TryCreate reports that no chain
        /// could be built.
        /// </summary>
        public static GenericCommunicationRouting Create(string domainName, IEnumerable<string> sites, GenericCommunicationSettings settings = null)
        {
            if (sites == null || DataChainItem<string>.TryCreate(sites, out var sitesList) == false)
                return new GenericCommunicationRouting(domainName, null, settings);
            return new GenericCommunicationRouting(domainName, sitesList, settings);
        }
        /// <summary>
        /// Splits on ';' and ',', trims each name and drops blanks, so "a; b,,c" becomes a, b, c.
        /// The names are reversed before being handed to TryCreate, so the chain builder receives
        /// c, b, a. A null or empty string, or a failed TryCreate, gives no sites.
        /// </summary>
        public static GenericCommunicationRouting Parse(string domainName, string sites, GenericCommunicationSettings settings = null)
        {
            if (string.IsNullOrEmpty(sites))
                return new GenericCommunicationRouting(domainName, null, settings);

            var enumerator = sites.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim())
                .Where(s => string.IsNullOrEmpty(s) == false)
                .Reverse();

            if (DataChainItem<string>.TryCreate(enumerator, out var item))
                return new GenericCommunicationRouting(domainName, item, settings);
            return new GenericCommunicationRouting(domainName, null, settings);
        }

        public static string GetString(GenericCommunicationRouting callerRouting)
        {
            StringBuilder sb = null;
            IDataChainItem<string> siteItem = callerRouting?.site;
            while (siteItem != null)
            {
                string site = siteItem.Data;
                if (string.IsNullOrEmpty(site) == false)
                {
                    if (sb == null)
                        sb = new StringBuilder("Sites: ");
                    sb.Append(site);
                    sb.Append(',');
                }
                siteItem = siteItem.Next;
            }
            if (sb == null)
                return "Sites: <none>";
            // Safe to shorten here because reaching this line means at least one site and its
            // comma were appended.
            sb.Length--;
            return sb.ToString();
        }

        public string DomainName => this.domainName;
        public IDataChainItem<string> Sites => this.site;
        public GenericCommunicationSettings Settings => this.settings;

        private string DebugView => GetString(this);

        /// <summary>
        /// Case-insensitive test of whether any non-empty site in the chain equals any of the given
        /// names; an empty collection answers false at once.
        /// </summary>
        public bool ContainsAny(ICollection<string> siteNames)
        {
            if (siteNames.Count == 0)
                return false;

            // A single name is compared directly on each step, avoiding a Contains call per site.
            if (siteNames.Count == 1)
            {
                string name = siteNames.First();

                IDataChainItem<string> siteItem = site;
                while (siteItem != null)
                {
                    string site = siteItem.Data;
                    if (string.IsNullOrEmpty(site) == false)
                    {
                        if (string.Equals(site, name, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                    siteItem = siteItem.Next;
                }
            }
            else
            {
                IDataChainItem<string> siteItem = site;
                while (siteItem != null)
                {
                    string site = siteItem.Data;
                    if (string.IsNullOrEmpty(site) == false)
                    {
                        // Passing a comparer makes LINQ scan the collection linearly with
                        // OrdinalIgnoreCase, regardless of any comparer the collection itself
                        // uses, so the cost is sites times names.
                        if (siteNames.Contains(site, StringComparer.OrdinalIgnoreCase))
                            return true;
                    }
                    siteItem = siteItem.Next;
                }
            }

            return false;
        }
    }

    [DebuggerStepThrough]
    [DebuggerDisplay("GenericCommunicationSettings: {ToString()}")]
    internal sealed class GenericCommunicationSettings
    {
        /// <summary>
        /// Built from an empty chain so that Count, Contains, TryGetValue and ToString work on it
        /// without special cases.
        /// </summary>
        public static readonly GenericCommunicationSettings Empty = new GenericCommunicationSettings(ChainCollection<Item<object>>.Create(null).OfType<IItem>(i => i));

        private readonly IChainCollection<IItem> rootCursor;

        private GenericCommunicationSettings(IChainCollection<IItem> rootCursor)
        {
            this.rootCursor = rootCursor;
        }

        /// <summary>
        /// Null or empty input returns the shared Empty instance. Entries whose key is null or
        /// empty are dropped, the rest are ordered by key with the default string comparer and
        /// wrapped as items; duplicate keys are not removed here.
        /// </summary>
        public static GenericCommunicationSettings Create<TValue>(params (string Key, TValue Value)[] parameters)
        {
            if (parameters is null || parameters.Length == 0)
                return Empty;

            IEnumerable<Item<TValue>> rawItems = parameters.Where(p => string.IsNullOrEmpty(p.Key) == false).OrderBy(p => p.Key).Select(p => new Item<TValue>(p.Key, p.Value));

            IChainCollection<IItem> list = ChainCollection<Item<TValue>>.Create(rawItems).OfType<IItem>(i => i);

            return new GenericCommunicationSettings(list);
        }

        /// <summary>
        /// Same filtering and ordering as the tuple overload, but each kept value is passed through
        /// convertor, so convertor is called only for entries with a non-empty key.
        /// </summary>
        public static GenericCommunicationSettings Create<TValue>(CommunicationSetting[] parameters, Func<object, TValue> convertor)
        {
            if (parameters is null || parameters.Length == 0)
                return Empty;

            IEnumerable<Item<TValue>> rawItems = parameters.Where(p => string.IsNullOrEmpty(p.Key) == false).OrderBy(p => p.Key).Select(p => new Item<TValue>(p.Key, convertor(p.Value)));

            IChainCollection<IItem> list = ChainCollection<Item<TValue>>.Create(rawItems).OfType<IItem>(i => i);

            return new GenericCommunicationSettings(list);
        }

        public static GenericCommunicationSettings Create<TValue>(KeyValuePair<string, TValue>[] parameters)
        {
            if (parameters is null || parameters.Length == 0)
                return Empty;

            IEnumerable<Item<TValue>> rawItems = parameters.Where(p => string.IsNullOrEmpty(p.Key) == false).OrderBy(p => p.Key).Select(p => new Item<TValue>(p.Key, p.Value));

            IChainCollection<IItem> list = ChainCollection<Item<TValue>>.Create(rawItems).OfType<IItem>(i => i);

            return new GenericCommunicationSettings(list);
        }

        /// <summary>
        /// Only null maps to the shared Empty; an empty sequence produces a new instance that holds
        /// no items.
        /// </summary>
        public static GenericCommunicationSettings Create<TValue>(IEnumerable<(string Key, TValue Value)> parameters)
        {
            if (parameters is null)
                return Empty;

            IEnumerable<Item<TValue>> rawItems = parameters.Where(p => string.IsNullOrEmpty(p.Key) == false).OrderBy(p => p.Key).Select(p => new Item<TValue>(p.Key, p.Value));

            IChainCollection<IItem> list = ChainCollection<Item<TValue>>.Create(rawItems).OfType<IItem>(i => i);

            return new GenericCommunicationSettings(list);
        }

        public int Count => this.rootCursor.Count;

        /// <summary>
        /// The default comparison is Ordinal, so unlike header lookups "Timeout" and "timeout" are
        /// different keys unless a comparison is passed.
        /// </summary>
        public bool Contains(string key, StringComparison comparison = StringComparison.Ordinal)
        {
            // FindInAll returns a cursor; Outside being true means no item matched.
            return this.rootCursor.FindInAll(i => string.Equals(i.Key, key, comparison)).Outside == false;
        }

        /// <summary>
        /// On a miss value is set to null, so a stored null is told apart from a miss only by the
        /// return value.
        /// </summary>
        public bool TryGetValue(string key, out object value, StringComparison comparison = StringComparison.Ordinal)
        {
            var cursor = this.rootCursor.FindInAll(i => string.Equals(i.Key, key, comparison));
            if (cursor.TryGetData(out var item))
            {
                value = item.Value;
                return true;
            }
            value = null;
            return false;
        }

        private interface IItem
        {
            string Key { get; }
            object Value { get; }
        }

        /// <summary>
        /// Keeps the typed value but exposes it as object through IItem, so value-type settings are
        /// boxed each time Value is read.
        /// </summary>
        private readonly struct Item<TValue> : IItem
        {
            private readonly string key;
            private readonly TValue value;

            public Item(string key, TValue value)
            {
                this.key = key;
                this.value = value;
            }

            public string Key => this.key;

            public object Value => this.value;
        }

        public override int GetHashCode()
        {
            // The hash depends only on the chain collection's own hash code; Equals is not
            // overridden, so equality stays by reference.
            return HashCode.Combine(this.rootCursor);
        }

        /// <summary>
        /// Joins items as "key=value, " and cuts the last two characters, e.g. items a=1 and b=2
        /// give "a=1, b=2"; a null or empty chain gives an empty string. Also feeds the debugger
        /// display.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb;
            if (this.rootCursor is null || this.rootCursor.Count == 0)
                return string.Empty;
            sb = new StringBuilder();
            this.rootCursor.ForEachAll((item) =>
            {
                sb.Append(item.Key);
                sb.Append("=");
                sb.Append(item.Value);
                sb.Append(", ");
            });
            if (sb.Length > 0)
                return sb.ToString(0, sb.Length - 2);
            return string.Empty;
        }
    }

    /// <summary>
    /// Allowed only on interfaces, at most once each, and not inherited by derived interfaces.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    public sealed class GenericContractAttribute : LogicalCatalogTypeAttribute
    {
        /// <summary>
        /// Holds the two characters '.' and '-' as one string.
        /// </summary>
        internal static readonly string ValidCharsForName = ".-";

        /// <summary>
        /// Set through a named argument on the attribute, since there is no constructor taking it.
        /// </summary>
        public string Name { get; set; }
    }

    internal sealed class GenericFactoryConstructorGenericFactoryPolicy : GenericFactoryPolicy
    {
        public GenericFactoryConstructorGenericFactoryPolicy(Func<ConstructorInfo, bool> constructorFilter)
        {
            // Rejects a null filter at construction, so ConstructorFilter is never null once the
            // policy exists.
            this.ConstructorFilter = constructorFilter ?? throw new ArgumentNullException(nameof(constructorFilter));
        }

        public Func<ConstructorInfo, bool> ConstructorFilter { get; }
    }
}
