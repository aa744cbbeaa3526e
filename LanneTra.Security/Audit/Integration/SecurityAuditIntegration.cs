/*
 * Connects the audit service to an implementation supplied by a subclass. Outgoing records and
 * metadata are serialized to UTF-8 JSON and passed to HandleEvent and HandleMetadata; the
 * implementation hands JSON back through WriteEvent and WriteMetadata, which deserialize it and
 * write it through the owner set by Bind. SetConfigurationParameters builds the object storage
 * consumer, and TryGetConfiguration rebuilds the filter configuration from that storage's records,
 * reusing entries already parsed and replacing the shared snapshot only when its checksum changes.
 * Bind must come before WriteEvent and WriteMetadata, and without an earlier
 * SetConfigurationParameters only the empty configuration is returned.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using LanneTra.ObjectStorage;
using LanneTra.Security.Audit.Internal;

namespace LanneTra.Security.Audit.Integration
{
    /// <summary>
    /// Интеграция технологии аудита
    /// </summary>
    public abstract class SecurityAuditIntegration
    {
        /// <summary>
        /// Stays false when the constructor receives false; it becomes true only after both
        /// reflection comparisons pass.
        /// </summary>
        private readonly bool canHandleEvent;
        /// <summary>
        /// Returned when there is no storage or no store id; FinishCheckSum is never called on it,
        /// so its Checksum keeps the default Guid.
        /// </summary>
        private readonly SecurityAuditConfigurationStorage emptyConfiguration = new(string.Empty);
        private SecurityAuditService? owner;
        private IObjectStorage? consumer;
        private StorageConfiguration? configurationConsumer;
        /// <summary>
        /// Last published configuration snapshot; it is replaced through Interlocked.Exchange and
        /// also serves as the cache of already parsed records, looked up by version.
        /// </summary>
        private SecurityAuditConfigurationStorage? securityAuditConfiguration;

        /// <summary>
        /// Конструктор базового класа для обработки событий безопасности
        /// </summary>
        /// <param name="handleEvent">Признак, что реализация может обработать события/метаданные</param>
        /// <exception cref="InvalidOperationException"></exception>
        protected SecurityAuditIntegration(bool handleEvent)
        {
            if (!handleEvent)
                return;

            // DeclaredOnly limits this lookup to the runtime type itself, while the lookup below
            // finds the declaration on this base class; the exception is thrown only when both
            // return the same MethodInfo.
            System.Reflection.MethodInfo? handleEventInfo = GetType().GetMethod(
                "HandleEvent", 
                System.Reflection.BindingFlags.NonPublic | 
                System.Reflection.BindingFlags.Instance | 
                System.Reflection.BindingFlags.DeclaredOnly);
            
            System.Reflection.MethodInfo handleEventBaseInfo = typeof(SecurityAuditIntegration).GetMethod(
                "HandleEvent", 
                System.Reflection.BindingFlags.NonPublic | 
                System.Reflection.BindingFlags.Instance);
            
            if (handleEventInfo == handleEventBaseInfo)
                throw new InvalidOperationException("Не переопределен метод HandleEvent для перехвата событий");
            
            // The same comparison is made for HandleMetadata; both handlers are checked before
            // canHandleEvent is set.
            System.Reflection.MethodInfo? handleMetadataInfo = GetType().GetMethod(
                "HandleMetadata", 
                System.Reflection.BindingFlags.NonPublic | 
                System.Reflection.BindingFlags.Instance | 
                System.Reflection.BindingFlags.DeclaredOnly);
            
            System.Reflection.MethodInfo handleMetadataBaseInfo = typeof(SecurityAuditIntegration).GetMethod(
                "HandleMetadata", 
                System.Reflection.BindingFlags.NonPublic | 
                System.Reflection.BindingFlags.Instance);
            
            if (handleMetadataInfo == handleMetadataBaseInfo)
                throw new InvalidOperationException("Не переопределен метод HandleMetadata для перехвата метаданных событий");
            
            canHandleEvent = true;
        }

        internal bool CanHandleEvent => canHandleEvent;

        private T? DeserializeRemoteAuditEvent<T>(byte[] eventData)
        {
            // Deserializes straight from the UTF-8 bytes; malformed JSON makes JsonSerializer
            // throw a JsonException, and the JSON literal null yields null.
            ReadOnlySpan<byte> span = new(eventData);
            return JsonSerializer.Deserialize<T>(span);
        }

        private byte[] SerializedRemoteAuditEvent<T>(T entry)
        {
            return JsonSerializer.SerializeToUtf8Bytes(entry);
        }

        /// <summary>
        /// Получить конфигурацию для средства аудита
        /// </summary>
        private SecurityAuditConfigurationStorage GetConfigurationInternal()
        {
            // The field is read once into a local so the null check, the store id and the records
            // all come from the same storage object.
            IObjectStorage? storage = consumer;
            if (storage == null) 
                return emptyConfiguration;
            
            string? storeId = storage.GetStoreId();
            if (string.IsNullOrEmpty(storeId)) 
                return emptyConfiguration;
            
            // The previous snapshot is captured once; records whose version it already holds reuse
            // its parsed objects.
            SecurityAuditConfigurationStorage? oldConfig = securityAuditConfiguration;

            SecurityAuditConfigurationStorage config = new(storeId);
            // Events are held back and appended only after every record has been read, because
            // AppendEvent drops an event whose source is not yet present; the order of records in
            // storage therefore does not matter.
            List<EventConfig> events = new();

            IList<ObjectRecord> records = storage.GetRecords();
            foreach (ObjectRecord record in records)
            {
                // The cache is used only while the store id is unchanged, so versions from another
                // store are never mixed in; a cache hit skips XML parsing entirely.
                if (oldConfig?.StoreId == storeId && oldConfig.TryGetConfiguration(record.Version, out ConfigBase? cachedEntity))
                {
                    switch (cachedEntity)
                    {
                        case SourceConfig sourceConfig:
                            config.AppendSource(sourceConfig);
                            break;
                        case EventConfig configEvent:
                            events.Add(configEvent);
                            break;
                    }
                    continue;
                }

                // Empty or malformed XML yields null and the record is skipped; the root element
                // name picks the parser, and records with any other root name are ignored.
                System.Xml.Linq.XDocument? xXmlDoc = record.Record.ToXDocument();
                System.Xml.Linq.XElement? root = xXmlDoc?.Root;
                if (root == null)
                    continue;

                if (root.Name == "SourceConfig")
                {
                    SourceConfig? sourceConfig = xXmlDoc?.ToSourceConfig(record.Version);
                    if (sourceConfig != null)
                        config.AppendSource(sourceConfig);
                }
                else if (root.Name == "EventConfig")
                {
                    EventConfig? eventConfig = xXmlDoc?.ToEventConfig(record.Version);
                    if (eventConfig != null)
                        events.Add(eventConfig);
                }
            }

            foreach (EventConfig eventConfig in events)
            {
                config.AppendEvent(eventConfig);
            }

            // If the store holds the same versions as before, the checksum matches and the old
            // snapshot is kept; if a version is added or removed, the new object is published.
            config.FinishCheckSum();
            if (oldConfig == null || oldConfig.Checksum != config.Checksum)
            {
                System.Threading.Interlocked.Exchange(ref securityAuditConfiguration, config);
            }

            // Returns the field rather than the local, so when the checksum is unchanged the
            // caller receives the earlier instance.
            return securityAuditConfiguration;
        }

        /// <summary>
        /// Обработчик события аудита, потомок может перекрыть в случае если не требуется поддержка старых вызовов
        /// </summary>
        protected virtual void HandleEvent(byte[] eventData, bool flush)
        {
        }

        /// <summary>
        /// Обработчик метаданных аудита, потомок может перекрыть в случае если не требуется поддержка старых вызовов
        /// </summary>
        protected virtual void HandleMetadata(byte[] eventData, bool flush)
        {
        }

        /// <summary>
        /// Обработать запись журнала
        /// </summary>
        protected void WriteEvent(byte[] eventData)
        {
            // Reverses HandleEventInternal; the owner must already be set by Bind, since the
            // null-forgiving access is not guarded.
            Record? auditEntry = DeserializeRemoteAuditEvent<Record>(eventData);
            
            owner!.WriteRecord(auditEntry);
        }
        
        /// <summary>
        /// Обработать метаданные журнала
        /// </summary>
        protected void WriteMetadata(byte[] eventMetadata)
        {
            // Reverses HandleMetadataInternal in the same way as WriteEvent.
            SecurityAuditMetadataRecord? auditEntry = DeserializeRemoteAuditEvent<SecurityAuditMetadataRecord>(eventMetadata);
            
            owner!.WriteRecord(auditEntry);
        }

        /// <summary>
        /// Установить параметры конфигурации хранилища журналов
        /// </summary>
        internal void SetConfigurationParameters(IReadOnlyDictionary<ConfigurationParameter, string>? parameters)
        {
            // Null parameters leave both the consumer and its configuration as they were.
            if (parameters == null)
                return;

            // Each entry is matched to one property of a fresh StorageConfiguration;
            // ConfigurationParameter does not override Equals, so every check below is a reference
            // comparison with one of its static instances.
            StorageConfiguration configuration = new();
            foreach (KeyValuePair<ConfigurationParameter, string> parameter in parameters)
            {
                if (parameter.Key.Equals(ConfigurationParameter.StoragePathList))
                {
                    configuration.StoragePathList = parameter.Value;
                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.DiscoveryInterval))
                {
                    // A value that fails to parse, such as "10s", is skipped, and that property
                    // keeps whatever new StorageConfiguration() gave it.
                    if (int.TryParse(parameter.Value, out int value))
                    {
                        configuration.DiscoveryInterval = value;
                    }

                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.DiscoveryTimeout))
                {
                    if (int.TryParse(parameter.Value, out int value))
                    {
                        configuration.DiscoveryTimeout = value;
                    }

                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.MaxDiscoveredFoldersInStoragePath))
                {
                    if (int.TryParse(parameter.Value, out int value))
                    {
                        configuration.MaxDiscoveredFoldersInStoragePath = value;
                    }

                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.PageFileSize))
                {
                    // PageFileSize, the three read controller intervals and StorageSyncInterval
                    // are parsed as long, the other numeric parameters as int; "3000000000"
                    // therefore fails for an int property but is accepted here.
                    if (long.TryParse(parameter.Value, out long value))
                    {
                        configuration.PageFileSize = value;
                    }

                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.ReadControllerRefreshInterval))
                {
                    if (long.TryParse(parameter.Value, out long value))
                    {
                        configuration.ReadControllerRefreshInterval = value;
                    }

                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.ReadControllerResetInterval))
                {
                    if (long.TryParse(parameter.Value, out long value))
                    {
                        configuration.ReadControllerResetInterval = value;
                    }

                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.ReadControllerRetryResetInterval))
                {
                    if (long.TryParse(parameter.Value, out long value))
                    {
                        configuration.ReadControllerRetryResetInterval = value;
                    }

                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.StorageControllerListRefreshInterval))
                {
                    if (int.TryParse(parameter.Value, out int value))
                    {
                        configuration.StorageControllerListRefreshInterval = value;
                    }

                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.StorageSyncInterval))
                {
                    if (long.TryParse(parameter.Value, out long value))
                    {
                        configuration.StorageSyncInterval = value;
                    }

                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.WriteControllerMaxSyncQueueBatchSize))
                {
                    if (int.TryParse(parameter.Value, out int value))
                    {
                        configuration.WriteControllerMaxSyncQueueBatchSize = value;
                    }

                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.WriteControllerMaxWriteQueueBatchSize))
                {
                    if (int.TryParse(parameter.Value, out int value))
                    {
                        configuration.WriteControllerMaxWriteQueueBatchSize = value;
                    }

                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.WriteControllerMaxWriteQueueSize))
                {
                    if (int.TryParse(parameter.Value, out int value))
                    {
                        configuration.WriteControllerMaxWriteQueueSize = value;
                    }

                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.WriteControllerReconstructionRetryInterval))
                {
                    if (int.TryParse(parameter.Value, out int value))
                    {
                        configuration.WriteControllerReconstructionRetryInterval = value;
                    }

                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.WriteControllerReconstructionReviewInterval))
                {
                    if (int.TryParse(parameter.Value, out int value))
                    {
                        configuration.WriteControllerReconstructionReviewInterval = value;
                    }

                    continue;
                }

                if (parameter.Key.Equals(ConfigurationParameter.WriteControllerReconstructionWaitMutationTimeout))
                {
                    if (int.TryParse(parameter.Value, out int value))
                    {
                        configuration.WriteControllerReconstructionWaitMutationTimeout = value;
                    }

                    continue;
                }
            }

            // The consumer is created once, on the first call, together with the configuration
            // object it was built from; later calls keep that consumer and pass the new values to
            // the retained object through UpdateFrom.
            if (consumer == null)
            {
                consumer = new ObjectStorageConsumerService(null, configuration);
                configurationConsumer = configuration;
            }
            else
            {
                // configurationConsumer is set in the same branch that creates the consumer, which
                // is why it is non-null here.
                configurationConsumer!.UpdateFrom(configuration);
            }
        }

        /// <summary>
        /// Привязать реализацию к объекту сервиса
        /// </summary>
        internal void Bind(SecurityAuditService newOwner)
        {
            // Binding is one-time; the bound check runs before the null check, so a null argument
            // on an already bound instance raises InvalidOperationException instead of
            // ArgumentNullException.
            if (owner != null)
                throw new InvalidOperationException("Повторная привязка сервиса не допустима.");

            owner = newOwner ?? throw new ArgumentNullException(nameof(newOwner));
        }
        
        /// <summary>
        /// Метод вызова обработчика реализации, для записи журнала
        /// </summary>
        internal void HandleEventInternal(IRecord entry)
        {
            // Serializes the result of GetRecord as a Record and calls the subclass handler with
            // flush set to true; WriteEvent performs the reverse step.
            byte[] eventData = SerializedRemoteAuditEvent<Record>(entry.GetRecord());
            HandleEvent(eventData, true);
        }

        /// <summary>
        /// Метод вызова обработчика реализации, для записи метаданных журнала
        /// </summary>
        internal void HandleMetadataInternal(SecurityAuditMetadataRecord metadata)
        {
            // Serializes metadata the same way and passes it to HandleMetadata with flush set to
            // true; WriteMetadata performs the reverse step.
            byte[] eventData = SerializedRemoteAuditEvent<SecurityAuditMetadataRecord>(metadata);
            HandleMetadata(eventData, true);
        }
        
        /// <summary>
        /// Обработать запрос на получение конфигурации
        /// </summary>
        protected internal virtual bool TryGetConfiguration(Guid? checkSum, out SecurityAuditConfigurationStorage? newConfiguration)
        {
            // Each call rebuilds the configuration from storage, reusing cached entries for
            // versions already known.
            SecurityAuditConfigurationStorage config = GetConfigurationInternal();
            
            // A Guid compared with a null Guid? is never equal, so a caller passing null always
            // receives the current configuration; a caller passing the checksum it already holds
            // gets false and null.
            if (config.Checksum != checkSum)
            {
                newConfiguration = config;
                return true;
            }
            
            newConfiguration = null;
            return false;
        }
    }
}
