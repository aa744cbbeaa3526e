/*
 * Write-only Stream that feeds every written byte into SHA-256 and returns the digest as lowercase
 * hex. Callers write all the data first and then call GetMHashString; after that the digest is
 * cached and further writes throw. Reading, seeking, length and position are not supported.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LanneTra.Configuration
{
    /// <summary>
    /// Поток только для записи: считает хэш всех записанных байтов (например, сохраняемого XDocument).
    /// </summary>
    internal sealed class HashCalculator : Stream
    {
        private readonly HashAlgorithm algorithm = SHA256.Create();
        private string result;

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Nothing is buffered here, so there is nothing to flush.
        /// </summary>
        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        public override void Write(byte[] buffer, int offset, int count)
        {
            // TransformFinalBlock has already closed the hash, so further data cannot be added.
            if (result != null) throw new InvalidOperationException("Хэш уже вычислен.");
            // A null output buffer means the input is only hashed, not copied.
            algorithm.TransformBlock(buffer, offset, count, null, 0);
        }

        /// <summary>
        /// Хэш записанных данных в шестнадцатеричном виде; после вызова запись невозможна.
        /// </summary>
        public string GetMHashString()
        {
            if (result == null)
            {
                // Finalises with an empty block; the result is cached, so repeated calls return
                // the same 64-character string for the 32-byte digest.
                algorithm.TransformFinalBlock(Array.Empty<byte>(), 0, 0);
                var sb = new StringBuilder(algorithm.Hash.Length * 2);
                foreach (var b in algorithm.Hash)
                    sb.Append(b.ToString("x2"));
                result = sb.ToString();
            }
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                algorithm.Dispose();
            base.Dispose(disposing);
        }
    }
}
