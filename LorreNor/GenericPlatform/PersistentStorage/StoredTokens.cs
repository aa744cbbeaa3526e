/*
 * Immutable descriptions of objects in a shared storage: access tokens, container tokens, version
 * and entry tokens, tokens of entries still being filled, metadata and info records, a disposable
 * read result and an entry filter. A StoredContainerToken is embedded in every version, entry and
 * dynamic token, so each of them identifies its container. StoredEntryInfo pairs an entry token
 * with metadata, and StoredContainerInfo pairs a container token with metadata and a list of entry
 * infos. Constructors copy incoming dictionaries and lists, so a caller's later changes do not
 * reach the stored values. Every type except StoredObject is marked Serializable.
 */
using System;
using System.Collections.Generic;
using GalveBex.BlobInfrastructure;

namespace LorreNor.GenericPlatform.PersistentStorage
{
    /// <summary>
    /// Токен доступа к контейнеру или записи разделяемого хранилища.
    /// </summary>
    [Serializable]
    public sealed class StoredAccessToken
    {
        public StoredAccessToken(string tokenKey, string publicInfo)
        {
            // An empty key is rejected as well as a null one, and both throw
            // ArgumentNullException; PublicInfo may be null.
            if (string.IsNullOrEmpty(tokenKey))
                throw new ArgumentNullException(nameof(tokenKey));
            TokenKey = tokenKey;
            PublicInfo = publicInfo;
        }

        public string TokenKey { get; }

        public string PublicInfo { get; }
    }

    /// <summary>
    /// Токен контейнера хранилища.
    /// </summary>
    [Serializable]
    public sealed class StoredContainerToken : IEquatable<StoredContainerToken>
    {
        public StoredContainerToken(string storageName, Guid containerId)
        {
            // A null storage name throws. Equals compares names ignoring case, so the name's
            // spelling is kept but does not affect equality.
            StorageName = storageName ?? throw new ArgumentNullException(nameof(storageName));
            ContainerId = containerId;
        }

        public string StorageName { get; }

        public Guid ContainerId { get; }

        public bool Equals(StoredContainerToken other)
        {
            // Two tokens are equal when their container ids match and their storage names match
            // ignoring case. For example, ("Main", g) equals ("MAIN", g), but ("Main", g) differs
            // from ("Other", g).
            return other != null && ContainerId == other.ContainerId && string.Equals(StorageName, other.StorageName, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as StoredContainerToken);
        }

        public override int GetHashCode()
        {
            // The hash uses only ContainerId, which equal tokens always share. Tokens whose names
            // differ only in case therefore hash alike, as equality requires.
            return ContainerId.GetHashCode();
        }
    }

    /// <summary>
    /// Токен версии записи хранилища.
    /// </summary>
    [Serializable]
    public class StoredVersionToken
    {
        public StoredVersionToken(StoredContainerToken containerToken, Guid entryId, int version)
        {
            // Only the container token is checked; the entry id and the version are stored as
            // given.
            ContainerToken = containerToken ?? throw new ArgumentNullException(nameof(containerToken));
            EntryId = entryId;
            Version = version;
        }

        public StoredContainerToken ContainerToken { get; }

        public Guid EntryId { get; }

        public int Version { get; }
    }

    /// <summary>
    /// Токен сохраненной записи.
    /// </summary>
    [Serializable]
    public sealed class StoredEntryToken : StoredVersionToken
    {
        /// <summary>
        /// Adds nothing to StoredVersionToken. StoredEntryInfo accepts only this derived type, not
        /// a plain version token.
        /// </summary>
        public StoredEntryToken(StoredContainerToken containerToken, Guid entryId, int version)
            : base(containerToken, entryId, version)
        {
        }
    }

    /// <summary>
    /// Токен записи в процессе наполнения.
    /// </summary>
    [Serializable]
    public sealed class DynamicEntryToken
    {
        public DynamicEntryToken(StoredContainerToken containerToken, Guid entryId, long length, long savedLength)
        {
            // The container token must not be null. Length and SavedLength are stored without
            // checking them against each other or for negative values.
            ContainerToken = containerToken ?? throw new ArgumentNullException(nameof(containerToken));
            EntryId = entryId;
            Length = length;
            SavedLength = savedLength;
        }

        public StoredContainerToken ContainerToken { get; }

        public Guid EntryId { get; }

        public long Length { get; }

        public long SavedLength { get; }
    }

    /// <summary>
    /// Метаданные записи.
    /// </summary>
    [Serializable]
    public sealed class StoredEntryMetadata
    {
        public StoredEntryMetadata(string name, string contentType, IDictionary<string, string> properties)
        {
            Name = name;
            ContentType = contentType;
            // A null dictionary gives an empty one, so Properties is never null. The copy uses the
            // default case-sensitive string comparer, whatever comparer the source dictionary had.
            Properties = properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);
        }

        public string Name { get; }

        public string ContentType { get; }

        public IDictionary<string, string> Properties { get; }
    }

    /// <summary>
    /// Сведения о записи.
    /// </summary>
    [Serializable]
    public sealed class StoredEntryInfo
    {
        public StoredEntryInfo(StoredEntryToken token, StoredEntryMetadata metadata, long length, StoredEntryStatus status)
        {
            Token = token ?? throw new ArgumentNullException(nameof(token));
            Metadata = metadata;
            Length = length;
            Status = status;
        }

        public StoredEntryToken Token { get; }

        public StoredEntryMetadata Metadata { get; }

        public long Length { get; }

        public StoredEntryStatus Status { get; }
    }

    /// <summary>
    /// Метаданные контейнера.
    /// </summary>
    [Serializable]
    public sealed class StoredContainerMetadata
    {
        public StoredContainerMetadata(string name, DateTime expirationTimeUtc, IDictionary<string, string> properties)
        {
            Name = name;
            ExpirationTimeUtc = expirationTimeUtc;
            // Same rule as entry metadata: null gives an empty dictionary, and otherwise a copy is
            // kept.
            Properties = properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);
        }

        public string Name { get; }

        public DateTime ExpirationTimeUtc { get; }

        public IDictionary<string, string> Properties { get; }
    }

    /// <summary>
    /// Сведения о контейнере.
    /// </summary>
    [Serializable]
    public sealed class StoredContainerInfo
    {
        public StoredContainerInfo(StoredContainerToken token, StoredContainerMetadata metadata, int metadataVersion, IList<StoredEntryInfo> entries)
        {
            Token = token ?? throw new ArgumentNullException(nameof(token));
            Metadata = metadata;
            MetadataVersion = metadataVersion;
            // Entries is never null and is stored as a new array. Through IList, Add and Remove on
            // it throw NotSupportedException, while setting an element by index works.
            Entries = entries == null ? new StoredEntryInfo[0] : new List<StoredEntryInfo>(entries).ToArray();
        }

        public StoredContainerToken Token { get; }

        public StoredContainerMetadata Metadata { get; }

        public int MetadataVersion { get; }

        public IList<StoredEntryInfo> Entries { get; }
    }

    /// <summary>
    /// Прочитанная запись: сведения и данные.
    /// </summary>
    public sealed class StoredObject : IDisposable
    {
        public StoredObject(StoredEntryInfo info, CachedBlob blob)
        {
            // The object owns the blob, which may be null; Info has to be present.
            Info = info ?? throw new ArgumentNullException(nameof(info));
            Blob = blob;
        }

        public StoredEntryInfo Info { get; }

        public CachedBlob Blob { get; }

        public void Dispose()
        {
            // With a null blob, Dispose does nothing. Info is not disposed.
            Blob?.Dispose();
        }
    }

    /// <summary>
    /// Фильтр записей контейнера по имени и состоянию.
    /// </summary>
    [Serializable]
    public sealed class StoredObjectFilter
    {
        public StoredObjectFilter(string namePattern, StoredEntryStatus? status)
        {
            // Both values are stored as given, and either may be null.
            NamePattern = namePattern;
            Status = status;
        }

        public string NamePattern { get; }

        public StoredEntryStatus? Status { get; }
    }
}
