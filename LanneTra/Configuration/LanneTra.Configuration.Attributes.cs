/*
 * Holds the attributes of one XML namespace, picked out of a larger attribute list, and offers
 * them by position and by local name. The constructor copies matching attributes into a list that
 * keeps input order and a dictionary keyed by local name, and neither changes afterwards. Count,
 * the int indexer and enumeration read the list, while name lookups, the Contains overloads and
 * the static Equals read the dictionary. A repeated local name collapses in the dictionary, so the
 * two views can differ in size.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LanneTra.Configuration
{
    sealed class ConfigurationAttributes : IReadOnlyList<ConfigurationAttribute>
    {
        readonly string namespaceName;
        /// <summary>
        /// Shared empty collections used whenever nothing matches, so empty instances allocate
        /// nothing; items are only ever added to freshly created collections, never to these.
        /// </summary>
        static readonly IList<ConfigurationAttribute> emptyList = new ConfigurationAttribute[0];
        static readonly IDictionary<string, ConfigurationAttribute> emptyDic = new Dictionary<string, ConfigurationAttribute>(0);
        readonly IList<ConfigurationAttribute> itemList;
        readonly IDictionary<string, ConfigurationAttribute> itemDic;

        public ConfigurationAttributes(string namespaceName, IList<ConfigurationAttribute> attributes)
        {
            this.namespaceName = namespaceName;
            // A null attribute list fails here with NullReferenceException, not an argument check.
            if (attributes.Count == 0)
            {
                itemList = emptyList;
                itemDic = emptyDic;
            }
            else
            {
                itemList = null;
                itemDic = null;
                foreach (var e in attributes)
                {
                    // The namespace match is ordinal, so case must agree exactly; a null
                    // namespaceName matches only attributes whose Namespace is also null.
                    if (string.Equals(namespaceName, e.Namespace, StringComparison.Ordinal))
                    {
                        if (itemList == null)
                            itemList = new List<ConfigurationAttribute>();
                        if (itemDic == null)
                            itemDic = new Dictionary<string, ConfigurationAttribute>();
                        itemList.Add(e);
                        // The indexer overwrites, so a repeated local name keeps its last
                        // attribute here while the list keeps all of them. Example: x=1, y=2, x=3
                        // gives Count 3 and this[0].Value "1", but GetValue("x") returns "3".
                        itemDic[e.LocalName] = e;
                    }
                }
                // The collections are created on the first match; if nothing matched, they fall
                // back to the shared empties.
                if (itemList == null)
                    itemList = emptyList;
                if (itemDic == null)
                    itemDic = emptyDic;
            }
        }
        public static bool Equals(ConfigurationAttributes a1, ConfigurationAttributes a2, IEqualityComparer<ConfigurationAttribute> attributeComparer)
        {
            return Equals(a1, a2, attributeComparer.Equals);
        }
        /// <summary>
        /// Two nulls are equal. Otherwise the namespaces must match ordinally, and every local name
        /// in a1 must exist in a2 with attributes the comparer accepts. Checking dictionary counts
        /// first makes this one-way key check enough to prove the key sets are the same. List order
        /// and entries lost to duplicate names play no part.
        /// </summary>
        public static bool Equals(ConfigurationAttributes a1, ConfigurationAttributes a2, Func<ConfigurationAttribute, ConfigurationAttribute, bool> attributeComparer)
        {
            if (attributeComparer == null)
                throw new ArgumentNullException("attributeComparer");
            if (a1 == null && a2 == null)
                return true;
            else if (a1 == null || a2 == null)
                return false;
            else if (!string.Equals(a1.namespaceName, a2.namespaceName, StringComparison.Ordinal))
                return false;
            else if (!(a1.itemDic.Count == a2.itemDic.Count))
                return false;
            else
            {
                foreach (var e in a1.itemDic)
                {
                    ConfigurationAttribute a;
                    if (!a2.itemDic.TryGetValue(e.Key, out a))
                        return false;
                    if (!attributeComparer(e.Value, a))
                        return false;
                }
                return true;
            }
        }
        //IReadOnlyList<ConfigurationAttribute>
        public int Count
        {
            get
            {
                return itemList.Count;
            }
        }
        //конфигурация по xml namespace
        public string NamespaceName
        {
            get
            {
                return namespaceName;
            }
        }
        /// <summary>
        /// Name lookups use the dictionary's default comparer, so names are case-sensitive, and a
        /// null name throws ArgumentNullException from the dictionary.
        /// </summary>
        public bool TryGetItem(string name, out ConfigurationAttribute attribute)
        {
            return itemDic.TryGetValue(name, out attribute);
        }
        public bool TryGetValue(string name, out string value)
        {
            ConfigurationAttribute a;
            if (itemDic.TryGetValue(name, out a))
            {
                value = a.Value;
                return true;
            }
            else
            {
                value = null;
                return false;
            }
        }
        /// <summary>
        /// Unlike the string indexer, a missing name is reported with a message that includes the
        /// name.
        /// </summary>
        public ConfigurationAttribute GetItem(string name)
        {
            ConfigurationAttribute a;
            if (itemDic.TryGetValue(name, out a))
            {
                return a;
            }
            else
                throw new KeyNotFoundException("Атрибут с именем: [" + name + "] не зарегистрирован");
        }
        public string GetValue(string name)
        {
            ConfigurationAttribute a;
            if (itemDic.TryGetValue(name, out a))
            {
                return a.Value;
            }
            else
                throw new KeyNotFoundException("Атрибут с именем: [" + name + "] не зарегистрирован");
        }
        public bool Contains(string name)
        {
            return itemDic.ContainsKey(name);
        }
        /// <summary>
        /// A missing name gives false instead of an exception, and values are compared ordinally.
        /// </summary>
        public bool Contains(string name, string value)
        {
            ConfigurationAttribute a;
            if (!itemDic.TryGetValue(name, out a))
            {
                return false;
            }
            else
                return string.Equals(a.Value, value, StringComparison.Ordinal);
        }
        public bool Contains(string name, string value, StringComparison comparison)
        {
            ConfigurationAttribute a;
            if (!itemDic.TryGetValue(name, out a))
            {
                return false;
            }
            else
                return string.Equals(a.Value, value, comparison);
        }
        //IEnumerable
        public IEnumerator<ConfigurationAttribute> GetEnumerator()
        {
            // Enumeration yields every matching attribute in input order, duplicates included.
            return itemList.GetEnumerator();
        }
        //IEnumerable
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        //IReadOnlyList<ConfigurationAttribute>
        public ConfigurationAttribute this[int index]
        {
            get
            {
                return itemList[index];
            }
        }
        //доступ по имени атрибута
        public ConfigurationAttribute this[string name]
        {
            // A missing name throws KeyNotFoundException straight from the dictionary; use
            // TryGetItem to avoid the exception.
            get
            {
                return itemDic[name];
            }
        }
        /// <summary>
        /// Tells whether the attribute exists with exactly this value; it never throws for a
        /// missing name.
        /// </summary>
        public bool this[string name, string value]
        {
            get
            {
                return Contains(name, value, StringComparison.Ordinal);
            }
        }
        public bool this[string name, string value, StringComparison comparison]
        {
            get
            {
                return Contains(name, value, comparison);
            }
        }
    }
}
