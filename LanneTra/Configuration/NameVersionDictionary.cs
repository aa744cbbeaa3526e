/*
 * Stores items under a name and then a version, both compared case-insensitively, and returns the
 * stored casing of each through the ref parameters. The outer dictionary maps a name to
 * NamedItems, which maps a version to a Version wrapper around the item. The lookups differ in
 * side effects: TryGet and TryAddOrGet add an empty entry for an unknown name, while TryGetItem
 * and TryGetSingle never change the dictionary.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Configuration
{
    internal class NameVersionDictionary<TItem>
        where TItem : class
    {
        private class NamedItems
        {
            public readonly string ItemName;
            public readonly Dictionary<string, Version> Versions;

            public NamedItems(string itemName)
            {
                this.ItemName = itemName;
                this.Versions = new Dictionary<string, Version>(
                    StringComparer.OrdinalIgnoreCase);
            }
        }

        private class Version
        {
            public readonly string ItemVersion;
            public readonly TItem ItemValue;

            public Version(string itemVersion, TItem itemValue)
            {
                ItemVersion = itemVersion;
                this.ItemValue = itemValue;
            }
        }

        private readonly Dictionary<string, NamedItems> items;

        public NameVersionDictionary()
        {
            this.items = new Dictionary<string, NamedItems>(
                StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns false when the version is missing. By then an unknown name has already been
        /// added with no versions, or, for a known name, name has been rewritten to its stored
        /// casing.
        /// </summary>
        public bool TryGet(ref string name, ref string version, out TItem item)
        {
            if (!items.TryGetValue(name, out NamedItems namedItems))
            {
                items.Add(name, namedItems = new(name));
            }
            else
            {
                name = namedItems.ItemName;
            }

            if (!namedItems.Versions.TryGetValue(version, out Version namedItemsVersions))
            {
                item = default;
                return false;
            }

            version = namedItemsVersions.ItemVersion;
            item = namedItemsVersions.ItemValue;
            return true;
        }

        /// <summary>
        /// Calls factory only on a miss, passing the stored casing of the name and the version as
        /// given, then stores the result and returns true. A hit returns false with the stored item
        /// and rewrites version to its stored casing.
        /// </summary>
        public bool TryAddOrGet(ref string name, ref string version, Func<string, string, TItem> factory, out TItem item)
        {
            if (!items.TryGetValue(name, out NamedItems namedItems))
            {
                items.Add(name, namedItems = new NamedItems(name));
            }
            else
            {
                name = namedItems.ItemName;
            }

            if (!namedItems.Versions.TryGetValue(version, out Version namedItemsVersions))
            {
                item = factory(name, version);
                namedItems.Versions.Add(version, new(version, item));
                return true;
            }

            version = namedItemsVersions.ItemVersion;
            item = namedItemsVersions.ItemValue;
            return false;
        }

        public bool TryGetItem(ref string name, ref string version, out TItem item)
        {
            if (!items.TryGetValue(name, out NamedItems namedItems))
            {
                item = default;
                return false;
            }

            name = namedItems.ItemName;

            if (!namedItems.Versions.TryGetValue(version, out Version namedItemsVersions))
            {
                item = default;
                return false;
            }

            version = namedItemsVersions.ItemVersion;
            item = namedItemsVersions.ItemValue;
            return true;
        }

        /// <summary>
        /// Treats a null or empty name or version as a wildcard and succeeds only when exactly one
        /// item matches. The first match is remembered, and a second match returns false at once.
        /// Example: with name "A" holding versions "1" and "2", ("A", "") fails because two
        /// versions match, while ("A", "2") succeeds. Name and version are updated only on success.
        /// </summary>
        public bool TryGetSingle(ref string name, ref string version, out TItem value)
        {
            string itemName = name;
            string itemVersion = version;
            TItem item = default;

            if (!string.IsNullOrEmpty(name))
            {
                if (items.TryGetValue(name, out NamedItems namedItems))
                {
                    if (!string.IsNullOrEmpty(version))
                    {
                        // With both name and version given, a miss on either one falls through to
                        // the final check and returns false.
                        if (namedItems.Versions.TryGetValue(version, out Version namedItemsVersions))
                        {
                            name = namedItems.ItemName;
                            version = namedItemsVersions.ItemVersion;
                            value = namedItemsVersions.ItemValue;
                            return true;
                        }
                    }
                    else
                    {
                        foreach (Version namedItemsVersions in namedItems.Versions.Values)
                        {
                            if (item is null)
                            {
                                itemName = namedItems.ItemName;
                                itemVersion = namedItemsVersions.ItemVersion;
                                item = namedItemsVersions.ItemValue;
                            }
                            else
                            {
                                value = default;
                                return false;
                            }
                        }
                    }
                }
            }
            else
            {
                // Without a name, every name is scanned: a given version must match exactly,
                // otherwise every version of every name counts as a match.
                foreach (NamedItems namedItems in items.Values)
                {
                    if (!string.IsNullOrEmpty(version))
                    {
                        if (namedItems.Versions.TryGetValue(version, out Version namedItemsVersions))
                        {
                            if (item is null)
                            {
                                itemName = namedItems.ItemName;
                                itemVersion = namedItemsVersions.ItemVersion;
                                item = namedItemsVersions.ItemValue;
                            }
                            else
                            {
                                value = default;
                                return false;
                            }
                        }
                    }
                    else
                    {
                        foreach (Version namedItemsVersions in namedItems.Versions.Values)
                        {
                            if (item is null)
                            {
                                itemName = namedItems.ItemName;
                                itemVersion = namedItemsVersions.ItemVersion;
                                item = namedItemsVersions.ItemValue;
                            }
                            else
                            {
                                value = default;
                                return false;
                            }
                        }
                    }
                }
            }

            // Reached when at most one item matched; item is null when nothing matched.
            if (item is not null)
            {
                name = itemName;
                version = itemVersion;
                value = item;
                return true;
            }
            else
            {
                value = default;
                return false;
            }
        }
    }
}
