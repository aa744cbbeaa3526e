/*
 * Keeps the process-wide registry of type metadata and typed converters. The static constructor
 * creates each listed converter once and keys it by its ConverterType, which GetConverter looks up
 * by the closed ITypeConverter<TOne, TTwo> type. Registered types get metadata through
 * RegisterMetadata. Unregistered AbstractPublishingType subclasses get a cached placeholder, and
 * any other type gets a new empty metadata per call. Registered and placeholder entries draw
 * indices from one counter, starting at 1.
 */
using LorreNor.Catalog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace LorreNor.GenericPlatform.Entities
{
    internal static class ValueTypes
    {
        private static readonly Dictionary<Type, TypeMetadata> CatalogMetadatas;

        private static readonly ConcurrentDictionary<Type, TypeMetadata> UnregisteredMetadatas;

        private static readonly Dictionary<Type, ITypeConverter> TypedConverters;

        private static int metadataIndex;

        static ValueTypes()
        {
            CatalogMetadatas = new Dictionary<Type, TypeMetadata>();
            UnregisteredMetadatas = new ConcurrentDictionary<Type, TypeMetadata>();
            TypedConverters = new Dictionary<Type, ITypeConverter>();
            // Two converters with the same ConverterType make Add throw, which fails the whole
            // type initializer.
            AddConverter(typeof(Boolean2StringConverter));
            AddConverter(typeof(Byte2StringConverter));
            AddConverter(typeof(DateTime2StringConverter));
            AddConverter(typeof(Decimal2StringConverter));
            AddConverter(typeof(Double2StringConverter));
            AddConverter(typeof(Float2StringConverter));
            AddConverter(typeof(Guid2StringConverter));
            AddConverter(typeof(Short2StringConverter));
            AddConverter(typeof(Int2StringConverter));
            AddConverter(typeof(Long2StringConverter));
            AddConverter(typeof(String2StringConverter));
            AddConverter(typeof(TimeSpan2StringConverter));
        }

        internal static void RegisterMetadata(Type type, string catalogName, string domainName, string typeName, Version typeVersion, string typeDisplayName)
        {
            int index = Interlocked.Increment(ref metadataIndex);
            TypeMetadata typeMetadata = new TypeMetadata(index, catalogName, domainName, typeName, typeVersion, typeDisplayName, type);
            // Registering the same type twice makes Add throw.
            CatalogMetadatas.Add(type, typeMetadata);
        }

        internal static bool TryGetTypeMetadata(Type type, out TypeMetadata metadata)
        {
            PublishedTypeAttribute.EnsureRegistered(type);
            return CatalogMetadatas.TryGetValue(type, out metadata);
        }

        internal static TypeMetadata GetTypeMetadata(Type type)
        {
            if (TryGetTypeMetadata(type, out var metadata))
            {
                return metadata;
            }
            if (!typeof(AbstractPublishingType).IsAssignableFrom(type))
            {
                // These get a new metadata on each call with index 0, empty names and version 0.0,
                // and it is never cached.
                return new TypeMetadata(0, string.Empty, string.Empty, string.Empty, new Version(), string.Empty, type);
            }
            // GetOrAdd keeps one placeholder per type, versioned by the type's assembly, so
            // repeated calls return the same instance.
            metadata = UnregisteredMetadatas.GetOrAdd(type, delegate (Type t)
            {
                int index = Interlocked.Increment(ref metadataIndex);
                return new TypeMetadata(index, string.Empty, string.Empty, string.Empty, type.Assembly.GetName().Version, string.Empty, type);
            });
            return metadata;
        }

        public static ITypeConverter<TOne, TTwo> GetConverter<TOne, TTwo>()
        {
            // The key must match a converter's ConverterType exactly, so a converter for the
            // reverse direction is not found. A miss throws NotSupportedException.
            if (TypedConverters.TryGetValue(typeof(ITypeConverter<TOne, TTwo>), out var value))
            {
                return (ITypeConverter<TOne, TTwo>)value;
            }
            throw new NotSupportedException();
        }

        private static void AddConverter(Type type)
        {
            ITypeConverter instance = (ITypeConverter)Activator.CreateInstance(type);
            TypedConverters.Add(instance.ConverterType, instance);
        }
    }
}
