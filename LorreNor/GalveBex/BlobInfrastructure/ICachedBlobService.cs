using System.IO;

namespace GalveBex.BlobInfrastructure
{
    /// <summary>
    /// CreateBufferBlob keeps the caller's array, so the caller must not change that array after
    /// the call.
    /// </summary>
    public interface ICachedBlobService
    {
        /// <summary>
        /// Создать из массива байт в памяти блоб
        /// </summary>
        /// <param name="buffer">Буффер, содержащий в себе данные блоба. Блоб использует буфер без каких либо копирований</param>
        /// <param name="blobInfo">подробности блоба</param>
        CachedBlob CreateBufferBlob(byte[] buffer, CachedBlobInfo blobInfo = null);
        CachedBlob CreateTextBlob(string s, CachedBlobInfo blobInfo = null);
        CachedBlob CreateBase64Blob(string s, CachedBlobInfo blobInfo = null);
        CachedBlob CreateHexBlob(string s, CachedBlobInfo blobInfo = null);
        /// <summary>
        /// Mode and length may be omitted; the default length of -1 cannot be a real stream length.
        /// </summary>
        CachedBlob CreateStreamBlob(Stream stream, CachedBlobInfo blobInfo = null, 
            CachedBlobBuildMode mode = CachedBlobBuildMode.Default, long anticipatedLength = -1);
        /// <summary>
        /// makeCopy defaults to true, so leaving it out requests a copy.
        /// </summary>
        CachedBlob CreateFileBlob(string filePath, CachedBlobInfo blobInfo = null, bool makeCopy = true);
        CachedTemporaryFileInfo CopyToTemporaryFile(CachedBlob blob, CachedBlobInfo blobInfo = null);
        CachedTemporaryFileInfo CopyToTemporaryFile(FileInfo fileInfo, CachedBlobInfo blobInfo = null);
        CachedBlobBuilder CreateBuilder(CachedBlobInfo blobInfo = null);
    }
}
