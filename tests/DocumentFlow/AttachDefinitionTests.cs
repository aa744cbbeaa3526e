/*
 * Checks that an attach definition built over a blob reads the file name, format, MIME type,
 * length and hash from that blob, and that disposing the definition disposes the blob. A private
 * scape serves UTF-8 bytes from memory. A local helper wraps each scape in a cached blob
 * reference. Two definitions share content but differ in name and MIME type, and a third has other
 * content, so the assertions can show which values follow content and which follow name.
 */
using System;
using System.IO;
using System.Text;
using GalveBex.BlobInfrastructure;
using GalveBex.Integration;
using LorreNor.DocumentFlow;
using Xunit;

namespace Tests.DocumentFlow
{
    public class AttachDefinitionTests
    {
        /// <summary>
        /// Data of a blob the platform's caller hands in, kept in memory.
        /// </summary>
        private sealed class BytesScape : CachedBlob.Scape
        {
            private readonly byte[] data;

            public BytesScape(CachedBlobInfo blobInfo, string text)
                : base(blobInfo)
            {
                // The text is encoded once here, so the expected content length later is its UTF-8
                // byte count and not its character count.
                data = Encoding.UTF8.GetBytes(text);
            }

            /// <summary>
            /// Each call returns a fresh read-only stream over the same array, so the blob can be
            /// read any number of times.
            /// </summary>
            public override Stream OpenRead() => new MemoryStream(data, false);

            public override long GetLength() => data.LongLength;

            public override bool TrySaveToFile(string destinationFilePath, bool overwrite, out Exception exception) => throw new NotSupportedException();

            /// <summary>
            /// Only a managed array is held, so there is nothing to release.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
            }
        }

        [Fact]
        public void AnAttachTakesNameTypeLengthAndHashFromItsBlobAndDisposesIt()
        {
            var kind = AttachKind.Create(1, 2, "ScanAttachProvider", null);
            var now = DateTime.UtcNow;
            // The extension is always ".pdf", and both timestamps are the same instant, so the
            // names and texts are the only things that vary.
            CachedBlob Blob(string name, string text) => new BytesScape(new CachedBlobInfo(name, ".pdf", now, now), text).CreateReference("Part006");

            var report = new AttachDefinition(kind, GlobalRecordId.Empty, Blob("report", "%PDF-1.4 report"));
            var same = new AttachDefinition(kind, GlobalRecordId.Empty, Blob("report.pdf", "%PDF-1.4 report"), "application/x-pdf");
            var other = new AttachDefinition(kind, GlobalRecordId.Empty, Blob("other", "%PDF-1.4 other"));

            // The name "report" gains the extension, while "report.pdf" is not given it twice, so
            // both definitions end up with "report.pdf".
            Assert.Equal("report.pdf", report.FileName);
            Assert.Equal("report.pdf", same.FileName);
            Assert.Equal("pdf", report.FormatTypeName);
            // With no MIME type passed, one is derived from the pdf format; the explicit
            // "application/x-pdf" on the second definition overrides it.
            Assert.Equal("application/pdf", report.MimeType);
            Assert.Equal("application/x-pdf", same.MimeType);
            Assert.Equal(kind.DomainKey, report.DomainKey);
            Assert.Equal(Encoding.UTF8.GetByteCount("%PDF-1.4 report"), report.ContentLength);
            // Equal content with different names gives an equal hash, and different content gives
            // a different one, so the hash is taken from the bytes.
            Assert.Equal(report.Hash, same.Hash);
            Assert.NotEqual(report.Hash, other.Hash);

            report.Dispose();
            Assert.True(report.Content.IsDisposed);
        }
    }
}
