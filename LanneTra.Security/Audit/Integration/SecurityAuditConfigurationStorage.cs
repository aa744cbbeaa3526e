/*
 * Collects the filter configuration read from one log store: source configurations indexed by
 * source name, ignoring case, and every source and event configuration indexed by its version.
 * AppendEvent keeps an event only if its source was appended earlier, so sources must be appended
 * first. FinishCheckSum must run after the last append, because until then Checksum holds the
 * default Guid.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using LanneTra.Security.Audit.Internal;

namespace LanneTra.Security.Audit.Integration
{
    /// <summary>
    /// Хранимая конфигурация для фильтрации событий
    /// </summary>
    [Serializable]
    public sealed class SecurityAuditConfigurationStorage
    {
        /// <summary>
        /// Maps each version to its parsed configuration; TryGetConfiguration reads it so a record
        /// whose version is already known can be reused instead of parsed again.
        /// </summary>
        private readonly Dictionary<long, ConfigBase> configurations;
        private readonly Dictionary<string, SourceConfig> sources;

        private Guid hash;

        internal SecurityAuditConfigurationStorage(string storeId)
        {
            StoreId = storeId;
            configurations = new Dictionary<long, ConfigBase>();
            sources = new Dictionary<string, SourceConfig>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Идентификатор хранилища журнала
        /// </summary>
        public string StoreId { get; }
        
        /// <summary>
        /// Контрольная сумма конфигурации
        /// </summary>
        public Guid Checksum => hash;

        internal bool TryGetSourceConfig(string sourceName, out SourceConfig sourceConfig)
        {
            return sources.TryGetValue(sourceName, out sourceConfig);
        }

        internal bool TryGetConfiguration(long version, out ConfigBase configuration)
        {
            return configurations.TryGetValue(version, out configuration);
        }

        internal void FinishCheckSum()
        {
            PearsonHash pearsonHash = PearsonHash.Create(16);
            pearsonHash.AddToHash(StoreId);
            Span<byte> buffer = stackalloc byte[sizeof(long)];
            // Versions are hashed in ascending order so dictionary enumeration order cannot change
            // the result: for versions 7 and 3, the store id goes in first, then the 8
            // little-endian bytes of 3, then those of 7. Only the store id and the versions feed
            // the hash, not the content of the entries.
            foreach (KeyValuePair<long, ConfigBase> item in configurations.OrderBy(c => c.Key))
            {
                BinaryPrimitives.WriteInt64LittleEndian(buffer, item.Key);
                pearsonHash.AddToHash(buffer);
            }
            // Guid's byte-array constructor accepts only an array of exactly 16 bytes.
            hash = new Guid(pearsonHash.GetHashResult());
        }

        internal void AppendSource(SourceConfig sourceConfig)
        {
            // A later source with the same name, compared ignoring case, replaces the earlier one
            // here, while its version is added as a separate key below.
            sources[sourceConfig.SourceType] = sourceConfig;
            configurations[sourceConfig.Version] = sourceConfig;
        }

        internal void AppendEvent(EventConfig eventConfig)
        {
            // An event whose source is unknown is dropped and its version is not recorded, so it
            // does not count toward the checksum.
            if (sources.TryGetValue(eventConfig.SourceType, out SourceConfig? sourceConfig))
            {
                sourceConfig.Append(eventConfig);
                configurations[eventConfig.Version] = eventConfig;
            }
        }
    }
}
