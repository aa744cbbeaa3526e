// Stands in for PdfiumViewer (the managed wrapper of the native PDFium renderer, a Windows DLL): the
// loaded-document type PPDGR2's PDF viewer uses to tell the user what the service sent. It reads the
// page count and the PDF version from the file itself; it does not render.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace PdfiumViewer
{
    public sealed class PdfDocument : IDisposable
    {
        private PdfDocument() { }

        public int PageCount { get; private set; }

        public string Version { get; private set; }

        /// <summary>Reads the whole stream from its start; throws when it is not a PDF.</summary>
        public static PdfDocument Load(Stream stream)
        {
            if (stream.CanSeek) stream.Position = 0;
            var mem = new MemoryStream();
            stream.CopyTo(mem);
            string text = Encoding.GetEncoding(28591).GetString(mem.ToArray());
            if (!text.StartsWith("%PDF-"))
                throw new InvalidDataException("Файл не является документом PDF");
            var doc = new PdfDocument();
            doc.Version = text.Substring(5, Math.Min(3, text.Length - 5));
            doc.PageCount = Regex.Matches(text, @"/Type\s*/Page(?![a-zA-Z])").Count;
            return doc;
        }

        public void Dispose() { }
    }
}
