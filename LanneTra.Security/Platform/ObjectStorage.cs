/*
 * Reads XML records from the folders named in StorageConfiguration.StoragePathList and gives each
 * file a version number. ObjectStorageConsumerService rescans the folders on every GetRecords
 * call, remembering each file's last write time so a file keeps its version until it changes and
 * then takes the next value of a process-wide counter. The store id is the cleaned folder list
 * joined by ';', so it changes whenever that list changes. StorageConfiguration holds the settings
 * and can be refreshed in place with UpdateFrom.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace LanneTra.ObjectStorage
{
    /// <summary>
    /// Хранилище объектов: записи с версиями.
    /// </summary>
    internal interface IObjectStorage
    {
        /// <summary>
        /// Идентификатор хранилища; меняется вместе со списком каталогов.
        /// </summary>
        string GetStoreId();

        IList<ObjectRecord> GetRecords();
    }

    /// <summary>
    /// Pairs a version from the consumer's counter with the raw XML content of one file.
    /// </summary>
    internal sealed class ObjectRecord
    {
        public ObjectRecord(long version, ObjectRecordData record)
        {
            Version = version;
            Record = record;
        }

        public long Version { get; }

        public ObjectRecordData Record { get; }
    }

    /// <summary>
    /// Содержимое записи (XML).
    /// </summary>
    internal sealed class ObjectRecordData
    {
        private readonly string content;

        public ObjectRecordData(string content)
        {
            this.content = content;
        }

        /// <summary>
        /// The text is parsed on every call; malformed XML throws XmlException here, not when the
        /// record is read.
        /// </summary>
        public XDocument ToXDocument() => XDocument.Parse(content);
    }

    /// <summary>
    /// Параметры хранилища; StoragePathList - каталоги через ';'.
    /// </summary>
    internal sealed class StorageConfiguration
    {
        public string StoragePathList { get; set; }
        public int DiscoveryInterval { get; set; }
        public int DiscoveryTimeout { get; set; }
        /// <summary>
        /// Used by GetFolders as the number of StoragePathList entries taken; zero or a negative
        /// value still allows one entry.
        /// </summary>
        public int MaxDiscoveredFoldersInStoragePath { get; set; } = 16;
        public long PageFileSize { get; set; }
        public long ReadControllerRefreshInterval { get; set; }
        public long ReadControllerResetInterval { get; set; }
        public long ReadControllerRetryResetInterval { get; set; }
        public int StorageControllerListRefreshInterval { get; set; }
        public long StorageSyncInterval { get; set; }
        public int WriteControllerMaxSyncQueueBatchSize { get; set; }
        public int WriteControllerMaxWriteQueueBatchSize { get; set; }
        public int WriteControllerMaxWriteQueueSize { get; set; }
        public int WriteControllerReconstructionRetryInterval { get; set; }
        public int WriteControllerReconstructionReviewInterval { get; set; }
        public int WriteControllerReconstructionWaitMutationTimeout { get; set; }

        /// <summary>
        /// Copies every property onto this same object, so holders of this instance, such as
        /// ObjectStorageConsumerService, see the new values on their next call; a new property
        /// needs its own line here.
        /// </summary>
        public void UpdateFrom(StorageConfiguration other)
        {
            StoragePathList = other.StoragePathList;
            DiscoveryInterval = other.DiscoveryInterval;
            DiscoveryTimeout = other.DiscoveryTimeout;
            MaxDiscoveredFoldersInStoragePath = other.MaxDiscoveredFoldersInStoragePath;
            PageFileSize = other.PageFileSize;
            ReadControllerRefreshInterval = other.ReadControllerRefreshInterval;
            ReadControllerResetInterval = other.ReadControllerResetInterval;
            ReadControllerRetryResetInterval = other.ReadControllerRetryResetInterval;
            StorageControllerListRefreshInterval = other.StorageControllerListRefreshInterval;
            StorageSyncInterval = other.StorageSyncInterval;
            WriteControllerMaxSyncQueueBatchSize = other.WriteControllerMaxSyncQueueBatchSize;
            WriteControllerMaxWriteQueueBatchSize = other.WriteControllerMaxWriteQueueBatchSize;
            WriteControllerMaxWriteQueueSize = other.WriteControllerMaxWriteQueueSize;
            WriteControllerReconstructionRetryInterval = other.WriteControllerReconstructionRetryInterval;
            WriteControllerReconstructionReviewInterval = other.WriteControllerReconstructionReviewInterval;
            WriteControllerReconstructionWaitMutationTimeout = other.WriteControllerReconstructionWaitMutationTimeout;
        }
    }

    /// <summary>
    /// Читатель хранилища: записи - XML-файлы в каталогах StoragePathList (не глубже
    /// MaxDiscoveredFoldersInStoragePath подкаталогов). Версия файла растёт при каждом его изменении.
    /// </summary>
    internal sealed class ObjectStorageConsumerService : IObjectStorage
    {
        /// <summary>
        /// Static and incremented with Interlocked, so versions are unique across all consumer
        /// instances in the process.
        /// </summary>
        private static long versionCounter;
        private readonly StorageConfiguration configuration;
        /// <summary>
        /// Keyed by file path ignoring case, holding the last seen write time and its version;
        /// entries are only added or replaced, so files that disappear stay here.
        /// </summary>
        private readonly Dictionary<string, (DateTime time, long version)> versions = new Dictionary<string, (DateTime, long)>(StringComparer.OrdinalIgnoreCase);

        public ObjectStorageConsumerService(IServiceProvider serviceProvider, StorageConfiguration configuration)
        {
            // A null configuration throws ArgumentNullException; the service provider is not
            // stored.
            this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        /// <summary>
        /// For StoragePathList " C:\a ; ;C:\b" the id is "C:\a;C:\b"; reordering the entries
        /// changes the id.
        /// </summary>
        public string GetStoreId() => string.Join(";", GetFolders());

        public IList<ObjectRecord> GetRecords()
        {
            var result = new List<ObjectRecord>();
            // The lock covers the whole scan, including file reads, so concurrent GetRecords calls
            // on one instance run one after another.
            lock (versions)
            {
                foreach (var folder in GetFolders())
                {
                    // A listed folder that does not exist is skipped without error.
                    if (!Directory.Exists(folder))
                        continue;
                    // Searches all subdirectories; ordinal sorting of full paths keeps the record
                    // order the same from call to call.
                    foreach (var file in Directory.EnumerateFiles(folder, "*.xml", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        var time = File.GetLastWriteTimeUtc(file);
                        // A file gets a new version when first seen or when its write time
                        // differs; in a fresh process files a and b get 1 and 2, and after a is
                        // edited it gets 3 while b stays 2.
                        if (!versions.TryGetValue(file, out var known) || known.time != time)
                            versions[file] = known = (time, System.Threading.Interlocked.Increment(ref versionCounter));
                        // Every file is read in full on every call, changed or not; a read failure
                        // propagates out of GetRecords.
                        result.Add(new ObjectRecord(known.version, new ObjectRecordData(File.ReadAllText(file))));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Splits on ';', trims, drops blanks and takes at most the configured count: "a;;b; ;c"
        /// with a limit of 2 gives a and b, and a null list gives no folders.
        /// </summary>
        private IEnumerable<string> GetFolders() =>
            (configuration.StoragePathList ?? string.Empty)
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Trim())
                .Where(p => p.Length != 0)
                .Take(Math.Max(1, configuration.MaxDiscoveredFoldersInStoragePath));
    }
}
