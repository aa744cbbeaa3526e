using System;
using System.IO;
using System.Text;
using GalveBex.BlobInfrastructure;
using GalveBex.Integration;
using LorreNor.DocumentFlow;
using Xunit;

namespace Tests.Part006
{
    public class AttachDefinitionTests
    {
        [Fact]
        public void AnAttachTakesNameTypeLengthAndHashFromItsBlobAndDisposesIt()
        {
            var directory = Path.Combine(Path.GetTempPath(), "part006-attach-" + Guid.NewGuid().ToString("N"));
            ICachedBlobService service = new CachedBlobService("Part006", directory);
            try
            {
                var kind = AttachKind.Create(1, 2, "ScanAttachProvider", null);
                var now = DateTime.UtcNow;
                CachedBlob Blob(string name, string text)
                {
                    using (var source = new MemoryStream(Encoding.UTF8.GetBytes(text)))
                        return service.CreateStreamBlob(source, new CachedBlobInfo(name, ".pdf", now, now), CachedBlobBuildMode.ForceFile);
                }

                var report = new AttachDefinition(kind, GlobalRecordId.Empty, Blob("report", "%PDF-1.4 report"));
                var same = new AttachDefinition(kind, GlobalRecordId.Empty, Blob("report.pdf", "%PDF-1.4 report"), "application/x-pdf");
                var other = new AttachDefinition(kind, GlobalRecordId.Empty, Blob("other", "%PDF-1.4 other"));

                Assert.Equal("report.pdf", report.FileName);
                Assert.Equal("report.pdf", same.FileName);
                Assert.Equal("pdf", report.FormatTypeName);
                Assert.Equal("application/pdf", report.MimeType);
                Assert.Equal("application/x-pdf", same.MimeType);
                Assert.Equal(kind.DomainKey, report.DomainKey);
                Assert.Equal(Encoding.UTF8.GetByteCount("%PDF-1.4 report"), report.ContentLength);
                Assert.Equal(report.Hash, same.Hash);
                Assert.NotEqual(report.Hash, other.Hash);

                report.Dispose();
                Assert.True(report.Content.IsDisposed);
                same.Dispose();
                other.Dispose();
                Assert.Empty(Directory.GetFiles(directory));
            }
            finally
            {
                if (Directory.Exists(directory))
                    Directory.Delete(directory, true);
            }
        }
    }
}
