/*
 * Interns configuration strings so that each distinct text is kept once per table with a small
 * integer Id, and builds attribute names and name/value pairs on top of them. Every registration
 * goes through a nested struct's static Register or CreateInstance method. That method takes the
 * table's single lock, looks the key up in one of the table's dictionaries and adds an entry only
 * on a miss. KnownString is the base layer: KnownName and KnownValue first register the raw text
 * as a KnownString, then key their own dictionary by it. AttributeName is built from KnownNames
 * and keyed by its full name, and StoredAttribute pairs an AttributeName with a KnownValue under a
 * combined 64-bit Id. Null and empty text never reach a dictionary; they map to fixed instances
 * with Ids -2 and -1.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

#nullable enable

namespace LanneTra.Configuration
{
    /// <summary>
    /// Used for string instances that look similar in configuration while being only allocated once at runtime and have unique Id's.
    /// </summary>
    internal sealed class InternalNameTable
    {
        /// <summary>
        /// Single lock guarding all five dictionaries; the nested methods take it and then call
        /// each other's Register, which works because a C# lock can be re-entered by the thread
        /// that already holds it.
        /// </summary>
        private readonly object syncObject;
        /// <summary>
        /// Text to KnownString using the default ordinal string comparison. KnownName and
        /// KnownValue count their Ids separately in their own dictionaries, so a name and a value
        /// with the same text can have different Ids.
        /// </summary>
        private readonly Dictionary<string, KnownString> allStrings;
        private readonly Dictionary<KnownString, KnownName> allNames;
        private readonly Dictionary<KnownString, KnownValue> allValues;
        /// <summary>
        /// Keyed by the full name's KnownName, so both CreateInstance overloads share one entry for
        /// the same full text.
        /// </summary>
        private readonly Dictionary<KnownName, AttributeName> attributeNames;
        /// <summary>
        /// Keyed by the combined Id that StoredAttribute.GetId builds from the name Id and the
        /// value Id.
        /// </summary>
        private readonly Dictionary<long, StoredAttribute> attributeValues;

        public InternalNameTable()
        {
            syncObject = new object();
            allStrings = new Dictionary<string, KnownString>();
            allNames = new Dictionary<KnownString, KnownName>();
            allValues = new Dictionary<KnownString, KnownValue>();
            attributeNames = new Dictionary<KnownName, AttributeName>();
            attributeValues = new Dictionary<long, StoredAttribute>();
        }

        /// <summary>
        /// Interned text whose identity is its Id; the IsNullOrEmpty flag is computed once in the
        /// constructor.
        /// </summary>
        [DebuggerDisplay("{Id}: {StringValue}")]
        internal readonly struct KnownString : IEquatable<KnownString>
        {
            /// <summary>
            /// The sentinels use negative Ids while Register hands out 1, 2, 3 and so on, so they
            /// never collide with registered strings; default(KnownString) has Id 0, which Register
            /// never returns.
            /// </summary>
            public static readonly KnownString NullString = new KnownString(-2, null!);
            public static readonly KnownString EmptyString = new KnownString(-1, string.Empty);

            public readonly int Id;
            public readonly string StringValue;
            public readonly bool IsNullOrEmpty;

            private KnownString(int id, string stringValue)
            {
                Id = id;
                StringValue = stringValue;
                IsNullOrEmpty = string.IsNullOrEmpty(stringValue);
            }

            /// <summary>
            /// Returns the one instance for this text in the table. Entries are only added, never
            /// removed, so Count + 1 gives consecutive Ids in first-registration order: registering
            /// "a", "b", "a" yields Ids 1, 2 and 1 again.
            /// </summary>
            public static KnownString Register(InternalNameTable nameTable, string stringValue)
            {
                if (stringValue is null)
                    return NullString;
                if (stringValue.Length == 0)
                    return EmptyString;

                lock (nameTable.syncObject)
                {
                    if (!nameTable.allStrings.TryGetValue(stringValue, out KnownString item))
                    {
                        nameTable.allStrings.Add(
                            stringValue,
                            item = new KnownString(nameTable.allStrings.Count + 1, stringValue));
                    }

                    return item;
                }
            }

            public static bool operator ==(KnownString left, KnownString right)
            {
                return left.Equals(right);
            }

            public static bool operator !=(KnownString left, KnownString right)
            {
                return !left.Equals(right);
            }

            /// <summary>
            /// Equality and hashing use only Id, which is unique among the strings of one table;
            /// StringValue is not compared.
            /// </summary>
            public bool Equals(KnownString other)
            {
                return this.Id == other.Id;
            }

            public override bool Equals(object? obj)
            {
                return obj is KnownString stringValue && this.Equals(stringValue);
            }

            public override int GetHashCode()
            {
                return this.Id;
            }
        }

        [DebuggerDisplay("{Id}: {StringValue}")]
        internal readonly struct KnownName : IEquatable<KnownName>
        {
            /// <summary>
            /// Wraps the KnownString sentinels, so NullString carries a null StringValue and both
            /// sentinels report IsNullOrEmpty true.
            /// </summary>
            public static readonly KnownName NullString = new KnownName(-2, KnownString.NullString);
            public static readonly KnownName EmptyString = new KnownName(-1, KnownString.EmptyString);

            public readonly int Id;
            public readonly string StringValue;
            public readonly bool IsNullOrEmpty;

            private KnownName(int id, KnownString knownString)
            {
                Id = id;
                this.StringValue = knownString.StringValue;
                this.IsNullOrEmpty = knownString.IsNullOrEmpty;
            }

            /// <summary>
            /// Registers the text as a KnownString first, then assigns a name Id counted in
            /// allNames. Both steps run under the table lock, which the inner call takes again on
            /// the same thread.
            /// </summary>
            public static KnownName Register(InternalNameTable nameTable, string stringValue)
            {
                if (stringValue is null)
                    return NullString;
                if (stringValue.Length == 0)
                    return EmptyString;

                lock (nameTable.syncObject)
                {
                    KnownString knownString = KnownString.Register(nameTable, stringValue);
                    if (!nameTable.allNames.TryGetValue(knownString, out KnownName item))
                    {
                        nameTable.allNames.Add(
                            knownString,
                            item = new KnownName(nameTable.allNames.Count + 1, knownString));
                    }

                    return item;
                }
            }

            public static bool operator ==(KnownName left, KnownName right)
            {
                return left.Equals(right);
            }

            public static bool operator !=(KnownName left, KnownName right)
            {
                return !left.Equals(right);
            }

            public bool Equals(KnownName other)
            {
                return this.Id == other.Id;
            }

            public override bool Equals(object? obj)
            {
                return obj is KnownName stringValue && this.Equals(stringValue);
            }

            public override int GetHashCode()
            {
                return this.Id;
            }
        }

        [DebuggerDisplay("{Id}: {StringValue}")]
        internal readonly struct KnownValue : IEquatable<KnownValue>
        {
            public static readonly KnownValue NullString = new KnownValue(-2, KnownString.NullString);
            public static readonly KnownValue EmptyString = new KnownValue(-1, KnownString.EmptyString);

            public readonly int Id;
            public readonly string StringValue;
            public readonly bool IsNullOrEmpty;

            private KnownValue(int id, KnownString knownString)
            {
                Id = id;
                this.StringValue = knownString.StringValue;
                this.IsNullOrEmpty = knownString.IsNullOrEmpty;
            }

            /// <summary>
            /// Same scheme as KnownName.Register but counted in allValues, and the parameter is
            /// declared nullable, so a missing value maps to NullString.
            /// </summary>
            public static KnownValue Register(InternalNameTable nameTable, string? stringValue)
            {
                if (stringValue is null)
                    return NullString;
                if (stringValue.Length == 0)
                    return EmptyString;

                lock (nameTable.syncObject)
                {
                    KnownString knownString = KnownString.Register(nameTable, stringValue);
                    if (!nameTable.allValues.TryGetValue(knownString, out KnownValue item))
                    {
                        nameTable.allValues.Add(
                            knownString,
                            item = new KnownValue(nameTable.allValues.Count + 1, knownString));
                    }

                    return item;
                }
            }

            public static bool operator ==(KnownValue left, KnownValue right)
            {
                return left.Equals(right);
            }

            public static bool operator !=(KnownValue left, KnownValue right)
            {
                return !left.Equals(right);
            }

            public bool Equals(KnownValue other)
            {
                return this.Id == other.Id;
            }

            public override bool Equals(object? obj)
            {
                return obj is KnownValue stringValue && this.Equals(stringValue);
            }

            public override int GetHashCode()
            {
                return this.Id;
            }
        }

        [DebuggerDisplay("{Id}: {AttributeName.FullName}={AttributeValue.StringValue}")]
        internal readonly struct StoredAttribute : IEquatable<StoredAttribute>
        {
            /// <summary>
            /// Combined name and value Id from GetId; it alone decides equality and hashing.
            /// </summary>
            public readonly long Id;
            public readonly AttributeName AttributeName;
            public readonly KnownValue AttributeValue;

            private StoredAttribute(AttributeName attributeName, KnownValue attributeValue)
            {
                AttributeName = attributeName;
                AttributeValue = attributeValue;
                Id = GetId(attributeName, attributeValue);
            }

            /// <summary>
            /// The name id goes in the high 32 bits and the value id in the low 32. For example,
            /// name 3 and value 5 give 0x0000000300000005. A negative value id, such as -1 for
            /// empty, is kept to the low 32 bits, so the name bits stay intact.
            /// </summary>
            private static long GetId(AttributeName attributeName, KnownValue storedValue)
            {
                return ((long)attributeName.Id << 32) | (uint)storedValue.Id;
            }

            /// <summary>
            /// Deduplicates by the combined Id, so the same AttributeName and KnownValue pair
            /// always returns the stored instance. For name 2 and the empty value the key is
            /// 0x00000002FFFFFFFF.
            /// </summary>
            public static StoredAttribute RegisterInstance(InternalNameTable nameTable, AttributeName attributeName, KnownValue attributeValue)
            {
                lock (nameTable.syncObject)
                {
                    long id = GetId(attributeName, attributeValue);
                    if (!nameTable.attributeValues.TryGetValue(id, out StoredAttribute item))
                    {
                        nameTable.attributeValues.Add(
                            id,
                            item = new StoredAttribute(attributeName, attributeValue));
                    }

                    return item;
                }
            }

            public static bool operator ==(StoredAttribute left, StoredAttribute right)
            {
                return left.Equals(right);
            }

            public static bool operator !=(StoredAttribute left, StoredAttribute right)
            {
                return !left.Equals(right);
            }

            public bool Equals(StoredAttribute other)
            {
                return this.Id == other.Id;
            }

            public override bool Equals(object? obj)
            {
                return obj is StoredAttribute stringValue && this.Equals(stringValue);
            }

            public override int GetHashCode()
            {
                return this.Id.GetHashCode();
            }
        }

        /// <summary>
        /// Splits an attribute name into namespace, optional region and local part, keeping both
        /// the interned KnownName and its text for each; Id counts entries in attributeNames from
        /// 1.
        /// </summary>
        [DebuggerDisplay("{Id}: {FullName}")]
        internal readonly struct AttributeName
        {
            public readonly int Id;
            public readonly KnownName KnownNamespaceName;
            public readonly KnownName KnownRegionName;
            public readonly KnownName KnownLocalName;
            public readonly KnownName KnownFullName;

            public readonly string NamespaceName;
            public readonly string RegionName;
            public readonly string LocalName;
            public readonly string FullName;

            /// <summary>
            /// Copies each KnownName's text into the plain string fields so callers can read them
            /// directly.
            /// </summary>
            private AttributeName(
                int id,
                KnownName knownFullName,
                KnownName knownNamespaceName, KnownName knownRegionName, KnownName knownLocalName)
            {
                Id = id;
                this.KnownFullName = knownFullName;
                this.KnownNamespaceName = knownNamespaceName;
                this.KnownRegionName = knownRegionName;
                this.KnownLocalName = knownLocalName;

                this.FullName = this.KnownFullName.StringValue;
                this.NamespaceName = this.KnownNamespaceName.StringValue;
                this.RegionName = this.KnownRegionName.StringValue;
                this.LocalName = this.KnownLocalName.StringValue;
            }

            /// <summary>
            /// Registers a namespace on its own as a KnownName without creating an AttributeName.
            /// </summary>
            public static KnownName GetNamespaceName(InternalNameTable nameTable, string namespaceName)
            {
                lock (nameTable.syncObject)
                {
                    return KnownName.Register(nameTable, namespaceName);
                }
            }

            /// <summary>
            /// Takes a local name that may carry a region prefix. The full name is built and looked
            /// up first, so a hit skips the split. Example: namespace "app" and local "db.port"
            /// give full name "app:db.port", region "db" and local "port"; with an empty namespace
            /// the full name is just "db.port".
            /// </summary>
            public static AttributeName CreateInstance(InternalNameTable nameTable, string namespaceName, string? localName)
            {
                lock (nameTable.syncObject)
                {
                    KnownName knownNamespaceName = KnownName.Register(nameTable, namespaceName);
                    // A null local name registers as NullString, whose null text concatenates as
                    // empty, so namespace "app" then gives full name "app:".
                    KnownName knownLocalName = KnownName.Register(nameTable, localName!);

                    KnownName knownFullName = knownNamespaceName.IsNullOrEmpty
                        ? knownLocalName
                        : KnownName.Register(nameTable, knownNamespaceName.StringValue + ":" + knownLocalName.StringValue);

                    /* for easier lookup, the name is concatenated once. */
                    if (nameTable.attributeNames.TryGetValue(knownFullName, out AttributeName item))
                    {
                        return item;
                    }

                    // When the local name is null or empty, the region takes that same null or
                    // empty name.
                    KnownName knownRegionName = knownLocalName;
                    if (!knownLocalName.IsNullOrEmpty)
                    {
                        // Only the first dot splits: "a.b.c" gives region "a" and local "b.c".
                        // Without a dot the region becomes the null name with Id -2.
                        int separator = knownLocalName.StringValue.IndexOf('.');
                        if (separator < 0)
                        {
                            knownRegionName = KnownName.Register(nameTable, null!);
                        }
                        else
                        {
                            knownRegionName = KnownName.Register(nameTable, knownLocalName.StringValue.Substring(0, separator));
                            knownLocalName = KnownName.Register(nameTable, knownLocalName.StringValue.Substring(separator + 1));
                        }
                    }

                    // Count + 1 taken before the Add gives the new entry the next Id.
                    item = new AttributeName(nameTable.attributeNames.Count + 1, knownFullName, knownNamespaceName, knownRegionName, knownLocalName);
                    nameTable.attributeNames.Add(knownFullName, item);
                    return item;
                }
            }

            /// <summary>
            /// Builds the full name from separate parts and never splits the local name. No
            /// namespace and no region give just the local name; region only gives "region.local";
            /// namespace only gives "ns:local"; all three give "ns:region.local".
            /// </summary>
            public static AttributeName CreateInstance(InternalNameTable nameTable, string? namespaceName, string? regionName, string? localName)
            {
                lock (nameTable.syncObject)
                {
                    KnownName knownNamespaceName = KnownName.Register(nameTable, namespaceName!);
                    KnownName knownRegionName = KnownName.Register(nameTable, regionName!);
                    KnownName knownLocalName = KnownName.Register(nameTable, localName!);

                    KnownName knownFullName;
                    if (knownNamespaceName.IsNullOrEmpty)
                    {
                        knownFullName = knownRegionName.IsNullOrEmpty
                            ? knownLocalName
                            : KnownName.Register(nameTable, knownRegionName.StringValue + "." + knownLocalName.StringValue);
                    }
                    else
                    {
                        knownFullName = knownRegionName.IsNullOrEmpty
                            ? KnownName.Register(nameTable, knownNamespaceName.StringValue + ":" + knownLocalName.StringValue)
                            : KnownName.Register(nameTable, knownNamespaceName.StringValue + ":" + knownRegionName.StringValue + "." + knownLocalName.StringValue);
                    }

                    /* for easier lookup, the name is concatenated once. */
                    if (nameTable.attributeNames.TryGetValue(knownFullName, out AttributeName item))
                    {
                        return item;
                    }

                    // Both overloads share attributeNames by full name, so whichever creates an
                    // entry first fixes its region and local parts. "app:db.port" created here
                    // with no region keeps local "db.port", while the other overload would have
                    // stored region "db" and local "port".
                    item = new AttributeName(nameTable.attributeNames.Count + 1, knownFullName, knownNamespaceName, knownRegionName, knownLocalName);
                    nameTable.attributeNames.Add(knownFullName, item);
                    return item;
                }
            }
        }
    }
}
