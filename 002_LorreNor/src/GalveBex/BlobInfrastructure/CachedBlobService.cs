using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace GalveBex.BlobInfrastructure
{
    /// <summary>
    /// Сервис сегментов бинарных данных: небольшие данные держит в памяти, большие — во
    /// временных файлах своего каталога. Сегмент живет, пока жива хотя бы одна ссылка
    /// <see cref="CachedBlob"/>; временный файл удаляется вместе с последней ссылкой.
    /// </summary>
    public sealed class CachedBlobService : ICachedBlobService
    {
        /// <summary>
        /// Предел размера, до которого данные по умолчанию хранятся в памяти.
        /// </summary>
        public const long MemoryLimit = 1024 * 1024;

        private readonly string domainName;

        private readonly string temporaryDirectory;

        public CachedBlobService(string domainName, string temporaryDirectory)
        {
            if (string.IsNullOrEmpty(domainName))
                throw new ArgumentNullException(nameof(domainName));
            if (string.IsNullOrEmpty(temporaryDirectory))
                throw new ArgumentNullException(nameof(temporaryDirectory));
            this.domainName = domainName;
            this.temporaryDirectory = temporaryDirectory;
        }

        public string TemporaryDirectory => this.temporaryDirectory;

        public CachedBlob CreateBufferBlob(byte[] buffer, CachedBlobInfo blobInfo = null)
        {
            if (buffer == null)
                throw new ArgumentNullException(nameof(buffer));
            var copy = new byte[buffer.Length];
            Buffer.BlockCopy(buffer, 0, copy, 0, buffer.Length);
            return new MemoryScape(blobInfo ?? DefaultInfo(), copy).CreateReference(this.domainName);
        }

        public CachedBlob CreateTextBlob(string s, CachedBlobInfo blobInfo = null)
        {
            if (s == null)
                throw new ArgumentNullException(nameof(s));
            return new MemoryScape(blobInfo ?? DefaultInfo(), Encoding.UTF8.GetBytes(s)).CreateReference(this.domainName);
        }

        public CachedBlob CreateBase64Blob(string s, CachedBlobInfo blobInfo = null)
        {
            if (s == null)
                throw new ArgumentNullException(nameof(s));
            return new MemoryScape(blobInfo ?? DefaultInfo(), Convert.FromBase64String(s)).CreateReference(this.domainName);
        }

        public CachedBlob CreateHexBlob(string s, CachedBlobInfo blobInfo = null)
        {
            if (s == null)
                throw new ArgumentNullException(nameof(s));
            if (s.Length % 2 != 0)
                throw new FormatException("Длина шестнадцатеричной строки должна быть четной.");
            var data = new byte[s.Length / 2];
            for (var i = 0; i < data.Length; i++)
                data[i] = byte.Parse(s.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return new MemoryScape(blobInfo ?? DefaultInfo(), data).CreateReference(this.domainName);
        }

        public CachedBlob CreateStreamBlob(Stream stream, CachedBlobInfo blobInfo = null, CachedBlobBuildMode mode = CachedBlobBuildMode.Default, long anticipatedLength = -1)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            using (var builder = CreateBuilder(blobInfo))
            {
                using (var target = builder.OpenWrite(mode, anticipatedLength))
                    stream.CopyTo(target);
                return builder.MakeReadOnlyCachedBlob();
            }
        }

        public CachedBlob CreateFileBlob(string filePath, CachedBlobInfo blobInfo = null, bool makeCopy = true)
        {
            if (filePath == null)
                throw new ArgumentNullException(nameof(filePath));
            var source = new FileInfo(filePath);
            if (!source.Exists)
                throw new FileNotFoundException("Файл не найден.", filePath);
            var info = blobInfo ?? new CachedBlobInfo(Path.GetFileNameWithoutExtension(source.Name), source.Extension.TrimStart('.'), source.CreationTimeUtc, source.LastWriteTimeUtc);
            if (!makeCopy)
                return new FileScape(info, source, false).CreateReference(this.domainName);
            var copy = NewTemporaryFile();
            source.CopyTo(copy.FullName, true);
            return new FileScape(info, copy, true).CreateReference(this.domainName);
        }

        public CachedTemporaryFileInfo CopyToTemporaryFile(CachedBlob blob, CachedBlobInfo blobInfo = null)
        {
            if (blob == null)
                throw new ArgumentNullException(nameof(blob));
            var file = NewTemporaryFile();
            using (var source = blob.OpenRead())
            using (var target = file.Create())
                source.CopyTo(target);
            file.Refresh();
            return new CachedTemporaryFileInfo(new TemporaryFileScape(blobInfo ?? blob.BlobInfo, file, this.domainName));
        }

        public CachedTemporaryFileInfo CopyToTemporaryFile(FileInfo fileInfo, CachedBlobInfo blobInfo = null)
        {
            if (fileInfo == null)
                throw new ArgumentNullException(nameof(fileInfo));
            var file = NewTemporaryFile();
            fileInfo.CopyTo(file.FullName, true);
            file.Refresh();
            var info = blobInfo ?? new CachedBlobInfo(Path.GetFileNameWithoutExtension(fileInfo.Name), fileInfo.Extension.TrimStart('.'), fileInfo.CreationTimeUtc, fileInfo.LastWriteTimeUtc);
            return new CachedTemporaryFileInfo(new TemporaryFileScape(info, file, this.domainName));
        }

        public CachedBlobBuilder CreateBuilder(CachedBlobInfo blobInfo = null)
        {
            return new CachedBlobBuilder(new BuilderScape(this, blobInfo ?? DefaultInfo()));
        }

        private static CachedBlobInfo DefaultInfo()
        {
            var now = DateTime.UtcNow;
            return new CachedBlobInfo(null, null, now, now);
        }

        private FileInfo NewTemporaryFile()
        {
            Directory.CreateDirectory(this.temporaryDirectory);
            return new FileInfo(Path.Combine(this.temporaryDirectory, Guid.NewGuid().ToString("N") + ".blob"));
        }

        private static bool TryCopyFile(Func<Stream> open, string destinationFilePath, bool overwrite, out Exception exception)
        {
            try
            {
                using (var source = open())
                using (var target = new FileStream(destinationFilePath, overwrite ? FileMode.Create : FileMode.CreateNew, FileAccess.Write))
                    source.CopyTo(target);
                exception = null;
                return true;
            }
            catch (IOException ex)
            {
                exception = ex;
                return false;
            }
            catch (UnauthorizedAccessException ex)
            {
                exception = ex;
                return false;
            }
        }

        private static void TryDelete(FileInfo file)
        {
            try
            {
                file.Refresh();
                if (file.Exists)
                    file.Delete();
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Данные в памяти.
        /// </summary>
        private sealed class MemoryScape : CachedBlob.Scape
        {
            private byte[] data;

            public MemoryScape(CachedBlobInfo blobInfo, byte[] data)
                : base(blobInfo)
            {
                this.data = data;
            }

            public override Stream OpenRead()
            {
                var tmp = this.data ?? throw new ObjectDisposedException(nameof(CachedBlob));
                return new MemoryStream(tmp, false);
            }

            public override long GetLength()
            {
                var tmp = this.data ?? throw new ObjectDisposedException(nameof(CachedBlob));
                return tmp.LongLength;
            }

            public override bool TrySaveToFile(string destinationFilePath, bool overwrite, out Exception exception)
            {
                return TryCopyFile(this.OpenRead, destinationFilePath, overwrite, out exception);
            }

            protected override void Dispose(bool disposing)
            {
                this.data = null;
            }
        }

        /// <summary>
        /// Данные в файле; собственный временный файл удаляется при разрушении.
        /// </summary>
        private sealed class FileScape : CachedBlob.Scape
        {
            private readonly FileInfo file;

            private readonly bool ownsFile;

            public FileScape(CachedBlobInfo blobInfo, FileInfo file, bool ownsFile)
                : base(blobInfo)
            {
                this.file = file;
                this.ownsFile = ownsFile;
            }

            public override Stream OpenRead()
            {
                return new FileStream(this.file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read);
            }

            public override long GetLength()
            {
                this.file.Refresh();
                return this.file.Length;
            }

            public override bool TrySaveToFile(string destinationFilePath, bool overwrite, out Exception exception)
            {
                return TryCopyFile(this.OpenRead, destinationFilePath, overwrite, out exception);
            }

            protected override void Dispose(bool disposing)
            {
                if (this.ownsFile)
                    TryDelete(this.file);
            }
        }

        /// <summary>
        /// Временный файл, из которого можно сделать сегмент данных.
        /// </summary>
        private sealed class TemporaryFileScape : CachedTemporaryFileInfo.Scape
        {
            private readonly FileInfo file;

            private readonly string domainName;

            private bool disposed;

            private bool handedOver;

            public TemporaryFileScape(CachedBlobInfo blobInfo, FileInfo file, string domainName)
                : base(blobInfo)
            {
                this.file = file;
                this.domainName = domainName;
            }

            public override bool IsDisposed => this.disposed;

            public override FileInfo TempFileInfo => this.file;

            public override CachedBlob MakeCachedBlob()
            {
                // Файл переходит во владение сегмента данных и удаляется вместе с ним.
                this.handedOver = true;
                return new FileScape(this.BlobInfo, this.file, true).CreateReference(this.domainName);
            }

            protected override void Dispose(bool disposing)
            {
                if (this.disposed)
                    return;
                this.disposed = true;
                if (!this.handedOver)
                    TryDelete(this.file);
            }
        }

        /// <summary>
        /// Построитель: пишет в память или во временный файл, затем отдает сегмент только для чтения.
        /// </summary>
        private sealed class BuilderScape : CachedBlobBuilder.Scape
        {
            private readonly CachedBlobService owner;

            private MemoryStream memory;

            private FileInfo file;

            private bool disposed;

            private bool handedOver;

            public BuilderScape(CachedBlobService owner, CachedBlobInfo blobInfo)
                : base(blobInfo)
            {
                this.owner = owner;
            }

            public override bool IsDisposed => this.disposed;

            public override Stream OpenWrite(CachedBlobBuildMode mode = CachedBlobBuildMode.Default, long anticipatedLength = -1L, bool synchronized = true)
            {
                if (this.memory != null || this.file != null)
                    throw new InvalidOperationException("Поток записи уже был открыт.");
                var useMemory = mode == CachedBlobBuildMode.PreferMemory
                    || (mode == CachedBlobBuildMode.Default && anticipatedLength >= 0 && anticipatedLength <= MemoryLimit);
                Stream stream;
                if (useMemory)
                {
                    this.memory = anticipatedLength > 0 ? new MemoryStream((int)anticipatedLength) : new MemoryStream();
                    stream = new NonClosingStream(this.memory);
                }
                else
                {
                    this.file = this.owner.NewTemporaryFile();
                    stream = this.file.Create();
                }
                return synchronized ? Stream.Synchronized(stream) : stream;
            }

            public override CachedBlob MakeReadOnlyCachedBlob()
            {
                CachedBlob.Scape scape;
                if (this.memory != null)
                    scape = new MemoryScape(this.BlobInfo, this.memory.ToArray());
                else if (this.file != null)
                {
                    this.file.Refresh();
                    scape = new FileScape(this.BlobInfo, this.file, true);
                    this.handedOver = true;
                }
                else
                    scape = new MemoryScape(this.BlobInfo, new byte[0]);
                return scape.CreateReference(this.owner.domainName);
            }

            protected override void Dispose(bool disposing)
            {
                if (this.disposed)
                    return;
                this.disposed = true;
                this.memory = null;
                if (this.file != null && !this.handedOver)
                    TryDelete(this.file);
            }
        }

        /// <summary>
        /// Оболочка потока в памяти, закрытие которой не освобождает буфер построителя.
        /// </summary>
        private sealed class NonClosingStream : Stream
        {
            private readonly Stream inner;

            public NonClosingStream(Stream inner)
            {
                this.inner = inner;
            }

            public override bool CanRead => this.inner.CanRead;

            public override bool CanSeek => this.inner.CanSeek;

            public override bool CanWrite => this.inner.CanWrite;

            public override long Length => this.inner.Length;

            public override long Position
            {
                get => this.inner.Position;
                set => this.inner.Position = value;
            }

            public override void Flush() => this.inner.Flush();

            public override int Read(byte[] buffer, int offset, int count) => this.inner.Read(buffer, offset, count);

            public override long Seek(long offset, SeekOrigin origin) => this.inner.Seek(offset, origin);

            public override void SetLength(long value) => this.inner.SetLength(value);

            public override void Write(byte[] buffer, int offset, int count) => this.inner.Write(buffer, offset, count);
        }
    }
}
