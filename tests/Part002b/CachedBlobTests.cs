using System;
using System.IO;
using System.Text;
using GalveBex.BlobInfrastructure;
using Xunit;

namespace Tests.Part002b
{
    public class CachedBlobTests
    {
        private static string TempDirectory()
        {
            return Path.Combine(Path.GetTempPath(), "part002b-blobs-" + Guid.NewGuid().ToString("N"));
        }

        private static string ReadAll(CachedBlob blob)
        {
            using (var reader = new StreamReader(blob.OpenRead(), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        [Fact]
        public void ABlobLivesWhileAnyReferenceLivesAndItsFileGoesWithTheLast()
        {
            var directory = TempDirectory();
            ICachedBlobService service = new CachedBlobService("Part002b", directory);
            try
            {
                CachedBlob blob;
                using (var source = new MemoryStream(Encoding.UTF8.GetBytes("содержимое вложения")))
                    blob = service.CreateStreamBlob(source, new CachedBlobInfo("attach", "txt", DateTime.UtcNow, DateTime.UtcNow), CachedBlobBuildMode.ForceFile);

                Assert.Single(Directory.GetFiles(directory));
                var clone = blob.Clone();
                Assert.Equal(blob.BlobId, clone.BlobId);
                Assert.NotEqual(blob.ReferenceId, clone.ReferenceId);
                Assert.Equal("attach", clone.BlobInfo.BlobName);

                blob.Dispose();
                Assert.True(blob.IsDisposed);
                Assert.False(clone.IsDisposed);
                Assert.Equal("содержимое вложения", ReadAll(clone));
                Assert.Equal(Encoding.UTF8.GetByteCount("содержимое вложения"), clone.GetLength());
                using (var same = service.CreateTextBlob("содержимое вложения"))
                    Assert.Equal(clone.Instance.GetDataHash(), same.Instance.CalculateDataHash());

                clone.Dispose();
                Assert.True(clone.IsDisposed);
                Assert.Empty(Directory.GetFiles(directory));
                Assert.Throws<ObjectDisposedException>(() => clone.OpenRead());
            }
            finally
            {
                if (Directory.Exists(directory))
                    Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void ABlobNameWithAPathSeparatorIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new CachedBlobInfo("dir/attach", "txt", DateTime.UtcNow, DateTime.UtcNow));
        }
    }
}
