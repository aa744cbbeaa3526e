/*
 * Write-only Stream that passes each written chunk, string or long to a
 * MurMur3InstanceHashAlgorithm seeded with 144 over a four-word buffer and keeps the integer each
 * call returns. Reading, seeking, Length and Position throw NotSupportedException, while Flush and
 * SetLength do nothing. GetShortMHashString formats the integer kept from the last write.
 */
using System;
using System.IO;
using System.Text;
using LanneTra.Algorithms.MurMur;

namespace LanneTra.Configuration
{
    internal sealed class MurMurHashCalculator : Stream
    {
        private readonly uint[] buf;
        private readonly MurMur3InstanceHashAlgorithm hash;
        /// <summary>
        /// Holds only the result of the most recent Write; each write replaces it.
        /// </summary>
        private int integral;

        public MurMurHashCalculator()
        {
            this.buf = new uint[4];
            this.hash = new MurMur3InstanceHashAlgorithm(this.buf, 144u);
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            this.integral = this.hash.Hash(new ReadOnlySpan<byte>(buffer, offset, count));
        }

        public void Write(string data)
        {
            var index = 0;
            var bytes = Encoding.UTF8.GetBytes(data);
            // Covers the whole UTF-8 encoding, starting at index 0.
            var span = new ReadOnlySpan<byte>(bytes, index, bytes.Length);
            this.integral = this.hash.Hash(span);
        }

        public void Write(long data)
        {
            this.integral = this.hash.Hash(data);
        }

        public string GetShortMHashString(string format)
        {
            return this.integral.ToString(format) ?? "";
        }
    }
}
