/*
 * Declares a shared store of containers and their entries, reached by name through
 * ISharedStorageService. Container, entry, dynamic entry and access tokens each have Parse,
 * TryParse and convert-to-string methods, so a token can travel as a string and be read back. An
 * entry is written either in one call from a CachedBlob or in steps whose signatures chain a
 * DynamicEntryToken: CreateEntry yields it, SaveEntryBlock and CompleteEntry each take one and
 * return one, and CommitEntry turns it into StoredEntryInfo. Many reads and updates take an
 * optional access token that defaults to null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalveBex.BlobInfrastructure;

namespace LorreNor.GenericPlatform.PersistentStorage
{
    /// <summary>
    /// Общее хранилище контейнеров и записей.
    /// </summary>
    public interface ISharedStorage
    {
        StoredContainerInfo CreateContainer(StoredContainerMetadata metadata);

        /// <summary>
        /// Reports the outcome as a bool; the caller passes the metadata version it currently holds
        /// together with the replacement metadata.
        /// </summary>
        bool TryUpdateContainerMetadata(StoredContainerToken containerToken, int currentMetadataVersion, StoredContainerMetadata newMetadata, StoredAccessToken containerAccessToken = null);

        StoredAccessToken CreateAccessToken(string tokenKey, string publicInfo);

        StoredContainerToken ParseContainerToken(string token);

        StoredEntryToken ParseEntryToken(string token);

        DynamicEntryToken ParseDynamicEntryToken(string token);

        StoredAccessToken ParseAccessToken(string token);

        bool TryParseContainerToken(string token, out StoredContainerToken value);

        bool TryParseEntryToken(string token, out StoredEntryToken value);

        bool TryParseDynamicEntryToken(string token, out DynamicEntryToken value);

        bool TryParseAccessToken(string token, out StoredAccessToken value);

        string ConvertContainerTokenToString(StoredContainerToken token);

        string ConvertEntryTokenToString(StoredEntryToken token);

        string ConvertDynamicEntryTokenToString(DynamicEntryToken token);

        string ConvertAccessTokenToString(StoredAccessToken token);

        /// <summary>
        /// The entry length is declared up front as a long, before any block is saved; flags
        /// default to Undefined, the zero value.
        /// </summary>
        DynamicEntryToken CreateEntry(StoredContainerToken containerToken, StoredEntryMetadata metadata, long length, StoredEntryFlags flags = StoredEntryFlags.Undefined);

        /// <summary>
        /// Like the overload above but also takes an access token for creating the entry, placed
        /// before the metadata.
        /// </summary>
        DynamicEntryToken CreateEntry(StoredContainerToken containerToken, StoredAccessToken createEntryAccessToken, StoredEntryMetadata metadata, long length, StoredEntryFlags flags = StoredEntryFlags.Undefined);

        /// <summary>
        /// The block, offset and length follow the byte-array segment pattern, with position giving
        /// where in the entry the data goes; for example offset 4 and length 10 cover block indexes
        /// 4 through 13.
        /// </summary>
        DynamicEntryToken SaveEntryBlock(DynamicEntryToken dynamicEntryToken, long position, byte[] block, int offset, int length);

        DynamicEntryToken CompleteEntry(DynamicEntryToken dynamicEntryToken, StoredEntryMetadata metadata);

        StoredEntryInfo CommitEntry(DynamicEntryToken dynamicEntryToken, StoredEntryMetadata metadata);

        /// <summary>
        /// Takes a StoredVersionToken, not a StoredEntryToken, and returns the entry info through
        /// actualEntryInfo alongside the bool.
        /// </summary>
        bool TryUpdateEntryMetadata(StoredVersionToken storedEntryToken, StoredEntryMetadata newMetadata, out StoredEntryInfo actualEntryInfo, StoredAccessToken readAccessToken = null);

        StoredEntryInfo SaveEntryMetadata(StoredEntryToken storedEntryToken, StoredEntryMetadata newMetadata, StoredAccessToken readAccessToken = null);

        StoredEntryInfo GetEntryMetadata(StoredEntryToken storedEntryToken, StoredAccessToken readAccessToken = null);

        StoredEntryInfo SaveEntry(StoredContainerToken containerToken, CachedBlob cachedBlob, StoredEntryMetadata metadata, StoredEntryFlags flags = StoredEntryFlags.Undefined);

        /// <summary>
        /// With no filters passed, params supplies an empty array, not null; unlike the other
        /// reads, the access token here has no default.
        /// </summary>
        StoredContainerInfo GetContainerInfo(StoredContainerToken containerToken, StoredAccessToken readAccessToken, bool skipEntryInfo, params StoredObjectFilter[] filters);

        CachedBlob ReadEntry(StoredEntryToken storedEntryToken, StoredAccessToken readAccessToken = null);

        Stream OpenRead(StoredEntryToken storedEntryToken, StoredAccessToken readAccessToken = null);

        IEnumerable<StoredObject> ReadEntries(IEnumerable<StoredEntryToken> storedObjectTokens, StoredAccessToken readAccessToken = null);

        void DeleteContainer(StoredContainerToken containerToken, StoredAccessToken containerAccessToken = null);
    }

    /// <summary>
    /// Сервис получения общих хранилищ.
    /// </summary>
    public interface ISharedStorageService
    {
        ISharedStorage GetSharedStorage(string name);
    }

    /// <summary>
    /// Признаки записи хранилища.
    /// </summary>
    [Flags]
    public enum StoredEntryFlags
    {
        /// <summary>
        /// A flags enum with only the zero member, so Undefined is both the default value and the
        /// only named combination.
        /// </summary>
        Undefined = 0,
    }

    /// <summary>
    /// Состояние записи хранилища.
    /// </summary>
    public enum StoredEntryStatus
    {
        BuildUp = 0,
        Completed = 1,
        Commited = 2,
        Broken = 3,
        Deleted = 4,
    }
}
